/*
 * Controls one monster in the infinite defense mode. Id_MonsterManager supplies its stats, and at
 * a random interval it repeatedly tries to spawn an attack object carrying its attack power while
 * heroes or ninjas remain. Damage arrives through MonReduceEnergy, which updates the energy bar
 * and removes the monster at zero. MonDestroy credits a kill and a reward to NinjaInfoManager only
 * for a monster killed by damage during play, and it asks Id_MonsterManager for the next wave when
 * InfiniteDefManager's remaining count reaches zero.
 */
using UnityEngine;
using System.Collections;

public class Id_AttackMonsterControl : MonoBehaviour
{
    public tk2dUIProgressBar monEnergybar;
    tk2dSpriteAnimator anim;

    public int monObjectNum;
    int monLevel;
    long monAttack;    
    long monEnergy;
    long monNowEnergy;
    float monSpeedNum;
    long monReward;
    string monClearCheck;
    string killCheck;

    GameObject nowAttackObject;
    
    GameObject ninjaGroup;
    GameObject heroGroup;
    GameObject monGroup;

    Id_MonsterManager monsterManagerScript;
    InfiniteDefManager infiniteDefManagerScript;

    void Awake()
    {
        monsterManagerScript = GameObject.Find("Id_MonsterManager").GetComponent<Id_MonsterManager>();
        infiniteDefManagerScript = GameObject.Find("InfiniteDefManager").GetComponent<InfiniteDefManager>();
        anim = GetComponent<tk2dSpriteAnimator>();
        anim = GetComponent<tk2dSpriteAnimator>();
    }
    void Start()
    {
        monEnergybar.Value = 1;
        StatSetting();        
        float monPositionX = gameObject.transform.position.x;
        float monPositionY = gameObject.transform.position.y;
        Vector3 effectPosition = new Vector3(monPositionX, monPositionY, 0);
        Instantiate<GameObject>(monsterManagerScript.monsterDamageEffect, effectPosition, Quaternion.identity);
        // StatSetting must run first, because InvokeRepeating reads monSpeedNum once here as the
        // fixed repeat interval.
        InvokeRepeating("AttackPlay", 0.5f, monSpeedNum);
        Invoke("AttackMotion", 0.5f);
        monClearCheck = "no";
        killCheck = "no";
    }

    /// <summary>
    /// Index 0 is attack power, 1 is energy and 2 is the coin reward. The returned array replaces
    /// the local one, so it must hold at least three values.
    /// </summary>
    void StatSetting()
    {
        long[] monStat = new long[3];
        monStat = monsterManagerScript.MonsterStatSetting();
        monAttack = monStat[0];        
        monEnergy = monStat[1];
        monReward = monStat[2];
        // The attack interval is a random 0.3 to 0.8 s per monster and does not come from the stat
        // array.
        monSpeedNum = Random.Range(0.3f, 0.8f);
        monNowEnergy = monEnergy;
    }

    void AttackPlay()
    {
        // Both groups are looked up again on every tick, and an attack is tried only while at
        // least one of them has a child.
        heroGroup = GameObject.Find("heroGroup");
        ninjaGroup = GameObject.Find("ninjaGroup");
        if (heroGroup.transform.childCount > 0 || ninjaGroup.transform.childCount > 0)
        {
            StartCoroutine("MonsterAction");
        }
    }

    void MonsterAction()
    {
        if(infiniteDefManagerScript.defenseCondition == "play")
        {
            float monPositionX = gameObject.transform.position.x;
            float monPositionY = gameObject.transform.position.y;
            Vector3 monPosition = new Vector3(monPositionX, monPositionY, 0);
            nowAttackObject = Instantiate<GameObject>(monsterManagerScript.monsterAttackObject, monPosition, Quaternion.identity);
            
            Id_MonsterAttack_Linear monAttackScript = nowAttackObject.GetComponent<Id_MonsterAttack_Linear>();
            // The spawned attack object carries this monster's attack power.
            monAttackScript.attackPower = monAttack;

            
        }
        
    }

    void MonReduceEnergy(long attackNum)
    {

        // Example: with energy 100, a hit of 30 leaves 70 and the bar shows 0.7. Any hit that
        // reaches 0 or below marks the monster as cleared and removes it.
        monNowEnergy = monNowEnergy - attackNum;
        if (monNowEnergy <= 0)
        {
            
            monClearCheck = "yes";
            MonDestroy();
        }
        float sliderPos = (float)monNowEnergy / (float)monEnergy;
        monEnergybar.Value = sliderPos;
    }

    void AttackMotion()
    {
        anim.Play("AttackMon" + monObjectNum.ToString()); 
    }

    void MonDestroy()
    { 
        // killCheck makes sure a monster is counted only once. monClearCheck is "yes" only after a
        // lethal hit, so monsters removed by HideMonsterAction earn no kill or reward.
        if (monClearCheck == "yes" && infiniteDefManagerScript.defenseCondition == "play" && killCheck == "no")
        {
            ++NinjaInfoManager.Instance.iDefMonsterKillAmount;
            --infiniteDefManagerScript.monsterAmountNum;
            killCheck = "yes";
            // The long reward is cast to int before being added to the shared total.
            NinjaInfoManager.Instance.iDefReward = NinjaInfoManager.Instance.iDefReward + (int)monReward;

            // Reaching zero remaining monsters starts the next wave.
            if (infiniteDefManagerScript.monsterAmountNum <= 0)
            {
                monsterManagerScript.WaveStarter();
            }
        }
        
        
        Destroy(gameObject);
    }

     void HideMonsters()
    {
        StartCoroutine(HideMonsterAction());
    }

    IEnumerator HideMonsterAction()
    {
        // Waits a random 0.5 to 1.5 s, shows the damage effect 0.2 below, then removes the monster
        // without crediting a kill unless it had already died.
        float randomTime = Random.Range(0.5f, 1.5f);
        yield return new WaitForSeconds(randomTime);
        float randomPositionX = gameObject.transform.position.x;
        float randomPositionY = gameObject.transform.position.y;
        Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY -0.2f, 0);
        Instantiate<GameObject>(monsterManagerScript.monsterDamageEffect, effectPosition, Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        MonDestroy();
        

        
    }

    void CriticalDamageCheck(string critical)
    {
        if(critical == "yes")
        {
            float criticalPositionX = gameObject.transform.position.x;
            float criticalPositionY = gameObject.transform.position.y +0.3f;
            Vector3 criticalPosition = new Vector3(criticalPositionX, criticalPositionY, 0);
        }
    }

    

    void Update()
    {
        tk2dSprite mySprite = gameObject.GetComponent<tk2dSprite>();
        // Copies y into z every frame, so sprite depth follows vertical position.
        Vector3 makeSortOrder = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.y);
        mySprite.transform.position = makeSortOrder;
    }
}
