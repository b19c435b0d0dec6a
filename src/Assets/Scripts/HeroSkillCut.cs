/*
 * Plays a hero cut-in using the sprite "heroskill" plus NinjaDefenseManager.heroNumNow. It slides
 * in 9 units with a sound and slows Time.timeScale to 0.2, drifts 1 more unit over 1.2 s, then
 * sets timeScale to 2 and slides out 8 units. Its tweens use SetUpdate(true), so they run at real
 * speed despite the slowdown. The village menu is turned off in Start and back on just before the
 * object is destroyed.
 */
using UnityEngine;
using DG.Tweening;


public class HeroSkillCut : MonoBehaviour
{

    NavigationManager navigationManagerScript;
    NinjaDefenseManager ninjaDefenseManagerScript;
    tk2dSprite heroSkillSprite;

    void Awake()
    {
        navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
        ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
        heroSkillSprite = GetComponent<tk2dSprite>();
    }

    // Use this for initialization
    void Start () 
    {
        heroSkillSprite.SetSprite("heroskill" + ninjaDefenseManagerScript.heroNumNow.ToString());
        HeroComeIn();
        navigationManagerScript.VillageMenuSetOff();
	}

    /// <summary>
    /// Replays the entrance, which also plays the sound again and reapplies the 0.2 timeScale.
    /// </summary>
    public void TweenAction()
    {
        HeroComeIn();
    }

    void HeroComeIn()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.heroSkillCut);
        gameObject.transform.DOMove(new Vector3(-9f, 0, 0), 0.3f).SetEase(Ease.OutCirc).OnComplete(HeroIdle).SetUpdate(true).SetRelative(true);
        Time.timeScale = 0.2f;
    }



    void HeroIdle()
    {
        gameObject.transform.DOMove(new Vector3(-1, 0, 0), 1.2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(HeroComeOut).SetRelative(true);
    }

    void HeroComeOut()
    {
        // Leaves Time.timeScale at 2 once the cut-in ends.
        Time.timeScale = 2f;
        gameObject.transform.DOMove(new Vector3(-8, 0, 0), 0.3f).SetEase(Ease.OutFlash).OnComplete(DestroyAction).SetUpdate(true).SetRelative(true);
    }

    void DestroyAction()
    {
        navigationManagerScript.VillageMenuSetOn();
        Destroy(gameObject);
    }
    

    

    
	
	// Update is called once per frame
	void Update () 
    {
        
	}
}
