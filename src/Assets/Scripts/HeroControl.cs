/*
 * Drives one hero unit in a defense stage. It loads stats from NinjaInfoManager, then runs an
 * endless attack loop that spawns a projectile chosen by heroType and rolls for a critical hit.
 * Attacks pause while the shared DefenseStageManager.heroSkillRun flag is "on"; SpecialSkillCall
 * sets that flag and SpecialSkillRun clears it after skillRunTime real seconds. Incoming damage
 * goes through HeroReduceEnergy, which may dodge, updates the energy bar and, at zero energy,
 * tells NinjaDefenseManager the hero is gone before destroying the object. The skill spawns
 * effects, and for three of the four types it also damages every monsterGroup child after a delay.
 */
using UnityEngine;
using System.Collections;

public class HeroControl : MonoBehaviour
{
    /// <summary>
    /// Used to build sprite names: "hero" plus this number is the idle frame, "_1" is added for the
    /// attack frame and "_2" for the skill pose.
    /// </summary>
    public int heroIdNum;
    /// <summary>
    /// Chooses the attack prefab index (angel 0, shiro 1, dgirl 2, kaname 3) and the branch taken
    /// in HeroSkillEffect.
    /// </summary>
    public string heroType;
    tk2dSprite heroSprite;
    tk2dSprite mySprite;
    public tk2dUIProgressBar heroEnergybar;

    /// <summary>
    /// Seconds between attack loop passes, taken from stat 1 and scaled by 0.1.
    /// </summary>
    float attackSpeed;
    long heroPower;
    int heroLevel;
    long heroEnergy;
    long heroNowEnergy;
    long heroSkill;
    long criticalNum;
    long avoidNum;
    /// <summary>
    /// Skill duration in real seconds, so changes to Time.timeScale do not stretch or shrink it.
    /// </summary>
    public float skillRunTime;
    GameObject nowAttackObject;
    GameObject nowSkillObject;
    GameObject monGroup;

    DefenseStageManager defenseStageManagerScript;
    NinjaDefenseManager ninjaDefenseManagerScript;

    void Awake()
    {
        defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
        ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
        heroEnergybar.gameObject.SetActive(false);
    }
	
	void Start ()
    {
        // Publishes this hero's presence and type to the managers and clears any skill run left in
        // the shared flag, so the first attack pass is not blocked.
        ninjaDefenseManagerScript.heroTeamCondition = "on";
        defenseStageManagerScript.heroSkillRun = "off";
        ninjaDefenseManagerScript.heroTypeForSkill = heroType;
        heroSprite = GetComponent<tk2dSprite>();
        heroEnergybar.Value = 1;
        if (defenseStageManagerScript.stageBattleType != "defense")
        {
            ShowSlider();   
        }
        // Stats must load before heroNowEnergy copies heroEnergy, because heroEnergy would
        // otherwise still be 0.
        StatSetting();
        heroNowEnergy = heroEnergy;
        // The first attack waits one second, and HeroAttackPlay reschedules itself after that.
        Invoke("AttackPlay", 1f);        
        HideEffect();
	}

    /// <summary>
    /// Maps the stat array by index: 0 power, 1 attack speed, 2 energy, 3 skill damage, 4 critical
    /// chance, 5 avoid chance. The returned array replaces the one allocated here, so it must
    /// itself hold at least six values.
    /// </summary>
    void StatSetting()
    {
        long[] heroStat = new long[6];
        heroStat = NinjaInfoManager.Instance.HeroStatSetting(heroIdNum);
        heroPower = heroStat[ 0 ];
        heroEnergy = heroStat[ 2 ];
        // For example, a speed stat of 12 gives 1.2 s between passes, so a larger stat means
        // slower attacks.
        attackSpeed = heroStat[ 1 ] * 0.1f;
        heroSkill = heroStat[ 3 ];
        criticalNum = heroStat[ 4 ];
        avoidNum = heroStat[ 5 ];        
    }



    void ShowSlider()
    {
        heroEnergybar.gameObject.SetActive(true);
    }





    void AttackPlay()
    {        
        StartCoroutine(HeroAttackPlay());        
    }

    /// <summary>
    /// Each pass ends by starting a new copy of itself, so one chain runs for the hero's whole
    /// life. When the stage is not in "play" or a skill is running, a pass only waits attackSpeed
    /// and tries again. A pass that attacks adds 0.2 s before that wait, or 0.3 s for shiro.
    /// </summary>
    IEnumerator HeroAttackPlay()
    {
        if (defenseStageManagerScript.defensePlayMode == "play")
        {
            if (defenseStageManagerScript.heroSkillRun == "off")
            {
                if (heroType == "angel")
                {
                    float attackPositionX = gameObject.transform.position.x;
                    float attackPositionY = gameObject.transform.position.y - 0.1f;
                    Vector3 attackPosition = new Vector3(attackPositionX, attackPositionY, 0);
                    nowAttackObject = Instantiate<GameObject>(ninjaDefenseManagerScript.heroAttackObject[0], attackPosition, Quaternion.identity);            
                }
                else if (heroType == "shiro")
                {
                    float attackPositionX = gameObject.transform.position.x +0.1f;
                    float attackPositionY = gameObject.transform.position.y +0.1f;
                    Vector3 attackPosition = new Vector3(attackPositionX, attackPositionY, 0);
                    // Shiro fires two shots 0.1 s apart. This first shot gets its own critical
                    // roll here, and the second shot is set up by the shared roll below.
                    nowAttackObject = Instantiate<GameObject>(ninjaDefenseManagerScript.heroAttackObject[1], attackPosition, Quaternion.identity);
                    HeroAttackBasic heroAttackScript1 = nowAttackObject.GetComponent<HeroAttackBasic>();
                    // Random.Range with ints excludes the max, so the roll is 0 to 100. With
                    // criticalNum 25, rolls 0 to 24 crit (25 of 101 outcomes), and the shot
                    // carries double power, so 40 becomes 80.
                    int criticalRandomNum1 = Random.Range(0, 101);
                    if (criticalRandomNum1 < criticalNum)
                    {
                        heroAttackScript1.attackPower = heroPower * 2;
                        heroAttackScript1.criticalCheck = "yes";
                    }
                    else
                    {
                        heroAttackScript1.attackPower = heroPower;
                        heroAttackScript1.criticalCheck = "no";
                    }
                    yield return new WaitForSeconds(0.1f);
                    attackPositionX = gameObject.transform.position.x - 0.2f;
                    attackPositionY = gameObject.transform.position.y + 0.1f;
                    attackPosition = new Vector3(attackPositionX, attackPositionY, 0);
                    nowAttackObject = Instantiate<GameObject>(ninjaDefenseManagerScript.heroAttackObject[1], attackPosition, Quaternion.identity);

                }
                else if (heroType == "dgirl")
                {
                    float attackPositionX = gameObject.transform.position.x;
                    float attackPositionY = gameObject.transform.position.y - 0.1f;
                    Vector3 attackPosition = new Vector3(attackPositionX, attackPositionY, 0);
                    nowAttackObject = Instantiate<GameObject>(ninjaDefenseManagerScript.heroAttackObject[2], attackPosition, Quaternion.identity);
                }
                else if (heroType == "kaname")
                {
                    float attackPositionX = gameObject.transform.position.x;
                    float attackPositionY = gameObject.transform.position.y - 0.1f;
                    Vector3 attackPosition = new Vector3(attackPositionX, attackPositionY, 0);
                    nowAttackObject = Instantiate<GameObject>(ninjaDefenseManagerScript.heroAttackObject[3], attackPosition, Quaternion.identity);
                }


                // Sets up the shot most recently spawned for the matching type, which for shiro is
                // the second shot.
                HeroAttackBasic heroAttackScript = nowAttackObject.GetComponent<HeroAttackBasic>();
                int criticalRandomNum = Random.Range(0, 101);
                if (criticalRandomNum < criticalNum)
                {
                    heroAttackScript.attackPower = heroPower * 2;
                    heroAttackScript.criticalCheck = "yes";
                }
                else
                {
                    heroAttackScript.attackPower = heroPower;
                    heroAttackScript.criticalCheck = "no";
                }

                // Shows the attack frame for 0.2 s, then returns to idle only if no skill started
                // in the meantime, so the skill pose set by SpecialSkillRun is kept.
                heroSprite.SetSprite("hero" + heroIdNum.ToString() + "_1");



                SoundManager.Instance.PlaySound(SoundManager.Instance.ninjaAttack);
                yield return new WaitForSeconds(0.2f);
                if (defenseStageManagerScript.heroSkillRun == "off")
                {
                    heroSprite.SetSprite("hero" + heroIdNum.ToString());
                }
            }
            
        }
        yield return new WaitForSeconds(attackSpeed);
        StartCoroutine(HeroAttackPlay());
    }

    void HeroReduceEnergy(long attackNum)
    {
        // Uses the same 0 to 100 roll as criticals. With avoidNum 10 the hit is dodged on rolls 0
        // to 9, and only a miss icon spawns above the hero.
        int avoidRandomNum = Random.Range(0, 101);
        if (avoidRandomNum < avoidNum)
        {
            float effectPositionX = gameObject.transform.position.x;
            float effectPositionY = gameObject.transform.position.y +0.3f;
            Vector3 effectPosition = new Vector3(effectPositionX, effectPositionY, 0);
            Instantiate<GameObject>(ninjaDefenseManagerScript.missEffectIcon, effectPosition, Quaternion.identity);
        }
        else
        {
            HideEffect();

            // Example: with max 1000 and 700 left, a hit of 400 leaves 300 and the bar shows 0.3.
            // A hit of 700 or more reaches zero and triggers HeroDestroy.
            heroNowEnergy = heroNowEnergy - attackNum;
            if (heroNowEnergy <= 0)
            {
                HeroDestroy();
            }
            float sliderPos = (float)heroNowEnergy / (float)heroEnergy;
            heroEnergybar.Value = sliderPos;
        }
    }



    void HeroDestroy()
    {
        // Resets the hero count on NinjaDefenseManager, lets it recount, and switches
        // heroTeamCondition back from the "on" set in Start.
        ninjaDefenseManagerScript.heroAmount = 0;
        ninjaDefenseManagerScript.NinjaAmountCount();
        ninjaDefenseManagerScript.heroTeamCondition = "off";
        Destroy(gameObject);
    }

    /// <summary>
    /// Spawns the first ninjaAttackEffect 0.2 below the hero. It runs on spawn, on every hit that
    /// lands, and just before HideHeroAction removes the hero.
    /// </summary>
    void HideEffect()
    {
        float effectPositionX = gameObject.transform.position.x;
        float effectPositionY = gameObject.transform.position.y - 0.2f;
        Vector3 effectPosition = new Vector3(effectPositionX, effectPositionY, 0);
        Instantiate<GameObject>(ninjaDefenseManagerScript.ninjaAttackEffect[0], effectPosition, Quaternion.identity);
    }

    void HideHero()
    {
        StartCoroutine(HideHeroAction());
    }

    IEnumerator HideHeroAction()
    {
        // Waits a random 0.4 to 0.7 s in scaled time, so heroes hidden together vanish at
        // different moments.
        float randomTime = Random.Range(0.4f, 0.7f);
        yield return new WaitForSeconds(randomTime);
        HideEffect();
        Destroy(gameObject);
    }
    
    /// <summary>
    /// Only "right" and "left" act: x scale is forced to exactly 1 or -1 to mirror the sprite, and
    /// any other string leaves it unchanged.
    /// </summary>
    public void FlipHero(string monPosition)
    {
        if (monPosition == "right")
        {
            Vector3 theScale = transform.localScale;
            theScale.x = 1;
            transform.localScale = theScale;
        }
        else if (monPosition == "left")
        {
            Vector3 theScale = transform.localScale;
            theScale.x = -1;
            transform.localScale = theScale;
        }
    }

    //hero skill
    public void SpecialSkillCall()
    {
        // Setting the shared flag first stops HeroAttackPlay from spawning normal shots during the
        // skill.
        defenseStageManagerScript.heroSkillRun = "on";
        StartCoroutine(SpecialSkillRun());
    }

    IEnumerator SpecialSkillRun()
    {
        heroSprite.SetSprite("hero" + heroIdNum.ToString() + "_2");
        HeroSkillEffect();
        // Waits in real time, and the flag and the idle sprite are restored together when the wait
        // ends.
        yield return new WaitForSecondsRealtime(skillRunTime);
        defenseStageManagerScript.heroSkillRun = "off";
        heroSprite.SetSprite("hero" + heroIdNum.ToString());
    }

    void HeroSkillEffect()
    {
        switch(heroType)
        {
            case "angel":
                // The angel skill spawns at a fixed world point and carries heroSkill as its
                // damage. The new object's Start runs later, after this assignment.
                Vector3 skillPosition = new Vector3(-4f, 4.2f, 0f);
                nowSkillObject = Instantiate<GameObject>(ninjaDefenseManagerScript.heroSkillObject[0], skillPosition, Quaternion.identity);
                HeroSkill_Angel heroSkillAngelScript = nowSkillObject.GetComponent<HeroSkill_Angel>();
                heroSkillAngelScript.attackPower = heroSkill;
                break;

            case "shiro":
                // The other three skills animate in coroutines, and each of those coroutines also
                // starts MonsterSkillAttack.
                StartCoroutine(RocketAttackAni());
                
                break;

            case "dgirl":
                StartCoroutine(FireFallAni());                
                break;

            case "kaname":
                StartCoroutine(WaterFallAni());
                break;

            default:
                break;
        }
        
    }

    

    IEnumerator RocketAttackAni()
    {
        // Damage starts alongside the rockets and lands after 1.5 s. Meanwhile the loop spawns 17
        // rockets (count 0 to 16), 0.1 to 0.3 s apart in scaled time, at random points in a band
        // above the field.
        StartCoroutine(MonsterSkillAttack());
        float randomPositionX;
        float randomPositionY;
        int count = 0;
        do
        {
            randomPositionX = Random.Range(-4.5f, -1.5f);
            randomPositionY = Random.Range(7.2f, 7.9f);
            Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY, 0);
            int randomChoice = Random.Range(0, 2);
            Instantiate<GameObject>(ninjaDefenseManagerScript.rocketSkillObject, effectPosition, Quaternion.identity);
            ++count;
            float randomTime = Random.Range(0.1f, 0.3f);
            yield return new WaitForSeconds(randomTime);

        } while (count < 17);
    }

    IEnumerator FireFallAni()
    {
        StartCoroutine(MonsterSkillAttack());
        // Unlike the rocket run, the effects begin only after a 1.5 s real-time wait. When
        // timeScale is 1, this matches the scaled 1.5 s damage delay.
        yield return new WaitForSecondsRealtime(1.5f);
        float randomPositionX;
        float randomPositionY;
        int count = 0;
        do
        {
            randomPositionX = Random.Range(-3f, 4f);
            randomPositionY = Random.Range(4.8f, 5.8f);
            Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY, 0);
            int randomChoice = Random.Range(0, 2);
            Instantiate<GameObject>(ninjaDefenseManagerScript.FireFallSkillObject, effectPosition, Quaternion.identity);
            ++count;
            float randomTime = Random.Range(0.1f, 0.3f);
            yield return new WaitForSeconds(randomTime);

        } while (count < 17);
    }

    /// <summary>
    /// Follows the same pattern as FireFallAni, but spawns the water prefab.
    /// </summary>
    IEnumerator WaterFallAni()
    {
        StartCoroutine(MonsterSkillAttack());
        yield return new WaitForSecondsRealtime(1.5f);
        float randomPositionX;
        float randomPositionY;
        int count = 0;
        do
        {
            randomPositionX = Random.Range(-3f, 4f);
            randomPositionY = Random.Range(4.8f, 5.8f);
            Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY, 0);
            int randomChoice = Random.Range(0, 2);
            Instantiate<GameObject>(ninjaDefenseManagerScript.WaterFallSkillObject, effectPosition, Quaternion.identity);
            ++count;
            float randomTime = Random.Range(0.1f, 0.3f);
            yield return new WaitForSeconds(randomTime);

        } while (count < 17);
    }

    IEnumerator MonsterSkillAttack()
    {
        yield return new WaitForSeconds(1.5f);
        // Looks up monsterGroup only after the delay ends, so monsters spawned during the delay
        // are hit too. Each child is sent heroSkill through MonReduceEnergy, as handled in
        // Id_AttackMonsterControl.
        monGroup = GameObject.Find("monsterGroup");
        for (int i = 0; i < monGroup.transform.childCount; i++)
        {
            monGroup.transform.GetChild(i).gameObject.SendMessage("MonReduceEnergy", heroSkill);
        }
    }

    void Update()
    {
        mySprite = gameObject.GetComponent<tk2dSprite>();
        // Copies y into z every frame, so the depth order of overlapping sprites follows their
        // height on screen.
        Vector3 makeSortOrder = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.y);
        mySprite.transform.position = makeSortOrder;
    }

    

    
}
