/*
 * Moves one straight-line ninja projectile to the monster under monsterGroup with the smallest
 * world x and damages it on arrival. Id_NinjaControl sets attackPower, criticalCheck,
 * attackSpriteType and ninjaAttackTypeForAttack right after Instantiate, before Start reads them.
 * Start aims and launches the tween, then picks the sprite. DemageAction, scheduled with Invoke
 * for the travel time, sends MonReduceEnergy and CriticalDamageCheck to the target, and tween
 * completion destroys the projectile.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Id_NinjaAttack_Linear : MonoBehaviour
{
    float targetPosition;
    tk2dSprite effectSprite;
    public string attackSpriteType;
    public string ninjaAttackTypeForAttack;
    public long attackPower;

    GameObject[] monObject;
    GameObject monGroup;
    float[] monXposition;
    float minXPosition;
    int arrayCountNum;
    int resultTargetNum;
    float attackSpeedNum;
    public string criticalCheck;
    GameObject selectedMonObject;

    float attackSize;
    float attackRotate;

    InfiniteDefManager infiniteDefManagerScript;

    void Awake ()
    {
        infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager> ();

        effectSprite = GetComponent<tk2dSprite> ();
    }

    void Start ()
    {
        // Outside play the projectile removes itself at once. Destroy takes effect at the end of
        // the frame, so AttackSpriteManager still runs after AttackEffectAction has called
        // DestroyEffect.
        if (infiniteDefManagerScript.defenseCondition == "play") {
            AttackEffectAction ();
            AttackSpriteManager ();
        } else {
            DestroyEffect ();
        }
    }
    void AttackSpriteManager ()
    {
        switch (attackSpriteType) {
        case "sword_blue":
            effectSprite.SetSprite ("sbeem1");
            break;
		case "sword_pink":
			effectSprite.SetSprite ("sbeem2");
			break;
        case "shuriken":
            effectSprite.SetSprite ("shuriken");
            break;
        case "circle":
            // Integer Random.Range excludes its upper bound, so this picks one of
            // mon_attack_effect1 to mon_attack_effect4.
            int ranNum = UnityEngine.Random.Range (1, 5);
            effectSprite.SetSprite ("mon_attack_effect" + ranNum);
            break;
        default:
            break;
        }
    }

    void AttackTypeManager ()
    {
        if (ninjaAttackTypeForAttack == "frontAttack") {
            AttackEffectAction ();
        } else if (ninjaAttackTypeForAttack == "randomAttack") {

        }

    }

    void AttackEffectAction ()
    {
        // Any exception, such as GameObject.Find returning null when monsterGroup is absent, falls
        // to the catch and removes the projectile.
        try {
            monGroup = GameObject.Find ("monsterGroup");
            if (monGroup.transform.childCount <= 0) {
                DestroyEffect ();
                return;
            }
            monXposition = new float[monGroup.transform.childCount];
            for (int i=0; i<monGroup.transform.childCount; i++) {
                monXposition [i] = monGroup.transform.GetChild (i).gameObject.transform.position.x;
            }

            // Targets the monster with the smallest world x, and ties go to the lowest child
            // index; for x values 2.5, 1.8 and 3.0 the target is child 1.
            minXPosition = monXposition [0];
            for (int i=0; i<monGroup.transform.childCount; i++) {
                if (monXposition [i] < minXPosition) {
                    minXPosition = monXposition [i];
                }
            }

            for (int i=0; i<monGroup.transform.childCount; i++) {
                arrayCountNum = i;
                if (minXPosition == monXposition [i]) {
                    resultTargetNum = i;
                    break;
                }
            }

            selectedMonObject = monGroup.transform.GetChild (resultTargetNum).gameObject;

            float monPositionX = monGroup.transform.GetChild (resultTargetNum).gameObject.transform.position.x;
            float monPositionY = monGroup.transform.GetChild (resultTargetNum).gameObject.transform.position.y - 3.9f;
            float effectPositionX = this.gameObject.transform.position.x;
            float effectPositionY = this.gameObject.transform.position.y;
            float distanceNum;

            // Travel time grows with the target's x: a monster at x 2.0 to the right gives 0.2 +
            // 2.0 / 20 = 0.3 seconds. When the target is not to the right, its x is negated and
            // the sprite mirrored.
            if (effectPositionX < monPositionX) {
                distanceNum = monPositionX;
            } else {
                distanceNum = monPositionX * (-1);
                effectSprite.scale = new Vector3 (-1, 1, 1);
            }
            attackSpeedNum = 0.2f + distanceNum / 20;
            
            transform.gameObject.transform.DOLocalMove (new Vector3 (monPositionX - effectPositionX / 1, monPositionY - effectPositionY / 8 + 1, 0), attackSpeedNum)
                .SetEase (Ease.Linear)
                .OnComplete (DestroyEffect)
                .SetRelative ();
            // Damage is scheduled for the moment the tween ends, so it lands on arrival.
            Invoke ("DemageAction", attackSpeedNum);
        } catch {
            Debug.Log ("예외가 발생하여 오브젝트를 삭제합니다.");
            DestroyEffect ();
        }

    }

    void DemageAction ()
    {
        if (ninjaAttackTypeForAttack == "frontAttack") {
            //hit effect
            float effectPositionX = this.gameObject.transform.position.x;
            float effectPositionY = this.gameObject.transform.position.y;
            Vector3 effectPosition = new Vector3 (effectPositionX, effectPositionY, 0);
            GameObject ninjaAttackHitEffect = Instantiate (infiniteDefManagerScript.ninjaAttackEffect [1], effectPosition, Quaternion.identity) as GameObject;
        }

        // A destroyed Unity object compares equal to null, so a target killed during the flight
        // receives no damage.
        if (infiniteDefManagerScript.defenseCondition == "play" && selectedMonObject != null) {
            // Id_MonsterControl handles both messages; attackPower is sent as a long to match
            // MonReduceEnergy.
            selectedMonObject.SendMessage ("MonReduceEnergy", attackPower);
            selectedMonObject.SendMessage ("CriticalDamageCheck", criticalCheck);

            // Shuriken and circle sprites use the normal hit sound; sword sprites and any other
            // type use the sword sound.
            if (attackSpriteType == "shuriken" || attackSpriteType == "circle") {
                SoundManager.Instance.PlaySound (SoundManager.Instance.damage_normal);
            } else {
                SoundManager.Instance.PlaySound (SoundManager.Instance.damage_sword);
            }
        }
    }

    public void DestroyEffect ()
    {
        Destroy (gameObject);
    }


    // Update is called once per frame
    void Update ()
    {

    }
}
