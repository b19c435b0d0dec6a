/*
 * Runs one placed ninja. Start loads its stats from NinjaInfoManager by ninjaIdNum, shows the
 * spawn effect and sound, and sets up a repeating AttackPlay tick. Each tick with monsters present
 * starts NinjaAttackPlay, which during play instantiates a parabola or linear projectile from
 * InfiniteDefManager.ninjaAttackObject and hands it power, a critical flag and a sprite type; the
 * projectile then finds and damages its own target. Damage arrives through the NinjaReduceEnergy
 * message and can be dodged, and death by damage lowers InfiniteDefManager.nowNinjaAmountNum.
 * Ninjas of type flip turn to face the leftmost monster.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Id_NinjaControl : MonoBehaviour
{
    public int ninjaIdNum;
    public string attackActionType;
    public string attackTargetType;
    public string attackSpriteType;
    public string ninjaType;
    string firstAttack;

    tk2dSprite ninjaSprite;
    tk2dSprite mySprite;
    public tk2dUIProgressBar ninjaEnergybar;

    float attackSpeed;
    long ninjaPower;

    int ninjaLevel;
    long ninjaEnergy;
    long ninjaNowEnergy;

    long criticalNum;
    long avoidNum;
    GameObject[] monObject;
    GameObject monGroup;
    float[] monXposition;
    float minXPosition;
    int arrayCountNum;
    int resultTargetNum;
    float attackSpeedNum;
    GameObject nowAttackObject;

    InfiniteDefManager infiniteDefManagerScript;

    void Awake ()
    {
        infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager> ();
        // ninjaEnergybar must be assigned in the inspector; it is switched on here.
        ninjaEnergybar.gameObject.SetActive (true);
        // firstAttack stays yes until the first shot, so that shot skips the flip targeting.
        firstAttack = "yes";
    }

    void Start ()
    {
        ninjaSprite = GetComponent<tk2dSprite> ();
        // StatSetting must run before InvokeRepeating, which reads attackSpeed, and before
        // ninjaNowEnergy copies ninjaEnergy.
        StatSetting ();
        HideEffect ();
        SoundManager.Instance.PlaySound (SoundManager.Instance.ninja_instantiate);
        // The first tick comes after 0.3 seconds, then one every attackSpeed seconds; a stat of 15
        // gives a 1.5 second interval.
        InvokeRepeating ("AttackPlay", 0.3f, attackSpeed);
        ninjaEnergybar.Value = 1;
        ninjaNowEnergy = ninjaEnergy;
    }

    void HideEffect ()
    {
        float effectPositionX = this.gameObject.transform.position.x;
        float effectPositionY = this.gameObject.transform.position.y;
        Vector3 effectPosition = new Vector3 (effectPositionX, effectPositionY - 0.2f, 0);
        Instantiate (infiniteDefManagerScript.ninjaAttackEffect [0], effectPosition, Quaternion.identity);
    }

    void StatSetting ()
    {
        long[] ninjaStat = new long[5];
        // Slots are 0 power, 1 attack interval in tenths of a second, 2 energy, 3 critical chance
        // and 4 avoid chance.
        ninjaStat = NinjaInfoManager.Instance.NinjaStatSetting (ninjaIdNum);

        ninjaPower = ninjaStat [0];
        attackSpeed = ninjaStat [1] * 0.1f;
        ninjaEnergy = ninjaStat [2];
        criticalNum = ninjaStat [3];
        avoidNum = ninjaStat [4];
    }
    void AttackPlay ()
    {
        monGroup = GameObject.Find ("monsterGroup");
        // With no monsters the tick is skipped, but InvokeRepeating keeps calling, so firing
        // resumes when a wave spawns.
        if ((monGroup.transform.childCount <= 0)) {
            return;
        } else {
            StartCoroutine ("NinjaAttackPlay");
        }

    }


    void MonsterTargetingForFlip ()
    {
        monGroup = GameObject.Find ("monsterGroup");
        if (monGroup.transform.childCount <= 0) {

        } else {
            monXposition = new float[monGroup.transform.childCount];
            for (int i=0; i<monGroup.transform.childCount; i++) {
                monXposition [i] = monGroup.transform.GetChild (i).gameObject.transform.position.x;
            }

            // Finds the monster with the smallest world x, first index on ties, the same search
            // Id_NinjaAttack_Linear uses, and turns the sprite toward it at 1.2 scale.
            minXPosition = monXposition [0];
            for (int i = 0; i < monGroup.transform.childCount; i++) {
                if (monXposition [i] < minXPosition) {
                    minXPosition = monXposition [i];
                }
            }

            for (int i = 0; i < monGroup.transform.childCount; i++) {
                arrayCountNum = i;
                if (minXPosition == monXposition [i]) {
                    resultTargetNum = i;
                    break;
                }
            }
            float ninjaPositionX = this.gameObject.transform.position.x;
            float monPositionX = monGroup.transform.GetChild (resultTargetNum).gameObject.transform.position.x;

            if (ninjaPositionX < monPositionX) {
                ninjaSprite.scale = new Vector3 (1.2f, 1.2f, 1);
            } else {
                ninjaSprite.scale = new Vector3 (-1.2f, 1.2f, 1);
            }
        }
    }

    IEnumerator NinjaAttackPlay ()
    {
        if (infiniteDefManagerScript.defenseCondition == "play") {
            // The check reads firstAttack before it is cleared, so the very first shot never turns
            // the ninja.
            if (ninjaType == "flip" && firstAttack == "no") {
                MonsterTargetingForFlip ();
            }

            if (firstAttack == "yes") {
                firstAttack = "no";
            }

            if (attackActionType == "parabola") {
                float ninjaPositionX = this.gameObject.transform.position.x;
                float ninjaPositionY = this.gameObject.transform.position.y;
                Vector3 effectPosition = new Vector3 (ninjaPositionX, ninjaPositionY + 0.2f, 0);

                // Prefab 0 is the parabola projectile and prefab 1 the linear one; the fields set
                // below are in place before the projectile's Start reads them.
                nowAttackObject = Instantiate (infiniteDefManagerScript.ninjaAttackObject [0], effectPosition, Quaternion.identity) as GameObject;
                Id_NinjaAttack_Parabola id_NinjaAttack_Parabola = nowAttackObject.GetComponent<Id_NinjaAttack_Parabola> ();

                // Random.Range(0, 101) yields 0 to 100; with criticalNum 25 the values 0 to 24
                // crit, 25 of 101, and a power of 40 is sent as 80.
                int criNum = UnityEngine.Random.Range (0, 101); //크리티컬 능력
                if (criNum < criticalNum) {
                    id_NinjaAttack_Parabola.attackPower = ninjaPower * 2;
                    id_NinjaAttack_Parabola.criticalCheck = "yes";
                } else {
                    id_NinjaAttack_Parabola.attackPower = ninjaPower;
                    id_NinjaAttack_Parabola.criticalCheck = "no";
                }

                id_NinjaAttack_Parabola.attackSpriteType = attackSpriteType;
            } else if (attackActionType == "linear") {

                float ninjaPositionX = this.gameObject.transform.position.x;
                float ninjaPositionY = this.gameObject.transform.position.y;
                Vector3 effectPosition = new Vector3 (ninjaPositionX, ninjaPositionY - 0.1f, 0);

                nowAttackObject = Instantiate (infiniteDefManagerScript.ninjaAttackObject [1], effectPosition, Quaternion.identity) as GameObject;
                Id_NinjaAttack_Linear id_NinjaAttack_Linear = nowAttackObject.GetComponent<Id_NinjaAttack_Linear> ();

                int criNum = UnityEngine.Random.Range (0, 101); //크리티컬 능력
                if (criNum < criticalNum) {
                    id_NinjaAttack_Linear.attackPower = ninjaPower * 2;
                    id_NinjaAttack_Linear.criticalCheck = "yes";
                } else {
                    id_NinjaAttack_Linear.attackPower = ninjaPower;
                    id_NinjaAttack_Linear.criticalCheck = "no";
                }

                // Only the linear projectile receives the target type, which its DemageAction
                // checks before spawning a hit effect.
                id_NinjaAttack_Linear.ninjaAttackTypeForAttack = attackTargetType;
                id_NinjaAttack_Linear.attackSpriteType = attackSpriteType;
            }


            // Shows the attack frame for 0.2 seconds, e.g. ninja3_1 and then back to ninja3 for id
            // 3.
            ninjaSprite.SetSprite ("ninja" + ninjaIdNum + "_1");
            yield return new WaitForSeconds (0.2f);
            ninjaSprite.SetSprite ("ninja" + ninjaIdNum);

            int ranNum = UnityEngine.Random.Range (0, 10);
            // Values 4 to 9 pass, so the attack sound plays on about 6 shots in 10.
            if (ranNum > 3) {
                SoundManager.Instance.PlaySound (SoundManager.Instance.ninjaAttack);
            }
        }

    }

    void NinjaReduceEnergy (long attackNum)
    {
        // The same 0 to 100 roll as for criticals: avoidNum 10 dodges on 10 of 101 values, showing
        // the miss icon and taking no damage.
        int missNum = UnityEngine.Random.Range (0, 101);
        if (missNum < avoidNum) {
            float ninjaPositionX = this.gameObject.transform.position.x;
            float ninjaPositionY = this.gameObject.transform.position.y + 0.3f;
            Vector3 effectPosition = new Vector3 (ninjaPositionX, ninjaPositionY, 0);
            Instantiate (infiniteDefManagerScript.missEffectIcon, effectPosition, Quaternion.identity);
        } else {
            HideEffect ();
            ninjaNowEnergy = ninjaNowEnergy - attackNum;
            if (ninjaNowEnergy <= 0) {
                NinjaDestroy ();
            }
            // The remaining fraction drives the bar, e.g. 200 energy after a 50 hit shows 0.75.
            float energyNum = (float)ninjaNowEnergy / (float)ninjaEnergy;
            ninjaEnergybar.Value = energyNum;
        }
    }

    void HideNinja ()
    {
        StartCoroutine (HideNinjaAction ());
    }

    IEnumerator HideNinjaAction ()
    {
        float randomTime = UnityEngine.Random.Range (0.5f, 1);
        yield return new WaitForSeconds (randomTime);

        HideEffect ();
        yield return new WaitForSeconds (0.2f);
        // This path destroys the ninja without decrementing nowNinjaAmountNum, unlike
        // NinjaDestroy.
        Destroy (gameObject);
    }

    void NinjaDestroy ()
    {
        // Keeps InfiniteDefManager's ninja count in step when a ninja dies from damage.
        infiniteDefManagerScript.nowNinjaAmountNum--;
        Destroy (gameObject);
    }

    // Update is called once per frame
    void Update ()
    {
        mySprite = gameObject.GetComponent<tk2dSprite>();
        // Copies y into z each frame, so depth follows vertical position.
        Vector3 position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
		mySprite.transform.position = position;    
    }
}
