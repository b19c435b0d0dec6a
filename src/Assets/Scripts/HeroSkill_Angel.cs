/*
 * Damages every child of monsterGroup once with attackPower, 0.7 s in scaled time after Start,
 * then plays the angel skill sound. HeroControl assigns attackPower right after spawning, and that
 * happens before Start runs.
 */
using UnityEngine;
using System.Collections;

public class HeroSkill_Angel : MonoBehaviour
{
    public long attackPower;

    GameObject monGroup;
	void Awake () 
    {
		
	}

    void Start()
    {
        StartCoroutine(MonsterAttack());
    }

    IEnumerator MonsterAttack()
    {
        // The group is found before the wait, but its children are counted only after the wait.
        monGroup = GameObject.Find("monsterGroup");
        yield return new WaitForSeconds(0.7f);
        for (int i = 0; i < monGroup.transform.childCount; i++)
        {
            monGroup.transform.GetChild(i).gameObject.SendMessage("MonReduceEnergy", attackPower);
        }
        SoundManager.Instance.PlaySound(SoundManager.Instance.angelSkillSound);
        yield return new WaitForSeconds(3.0f);

    }
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
}
