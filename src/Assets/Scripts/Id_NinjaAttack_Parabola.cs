/*
 * Throws one ninja projectile in an arc at a randomly chosen monster under monsterGroup, growing
 * and sometimes spinning it on the way. Start launches the jump, scale and rotate tweens, then
 * picks the sprite from attackSpriteType, while timed Invokes apply damage at 0.7 seconds and
 * remove the object at 1 second. DemageAction spawns a hit or blast effect from
 * InfiniteDefManager.ninjaAttackEffect, plays a sound and, during play, sends MonReduceEnergy and
 * CriticalDamageCheck to the target. Id_NinjaControl fills the public fields right after
 * Instantiate, before Start runs.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Id_NinjaAttack_Parabola : MonoBehaviour
{
    float targetPosition;
    GameObject monsterObject;
    public string attackSpriteType;
    tk2dSprite effectSprite;
    public string attackType;
    public long attackPower;
    public string criticalCheck;

    GameObject[] monObject;
    GameObject monGroup;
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
        // Outside play the projectile is removed without attacking.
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
		case "bomb":
			effectSprite.SetSprite ("bomb");
			break;
        case "burger":
            effectSprite.SetSprite ("burger");
            break;
        case "music":
            effectSprite.SetSprite ("music");
            break;
        case "rocket":
            effectSprite.SetSprite ("rocket");
            break;
        case "vball":
            effectSprite.SetSprite ("vball");
            break;
        case "bball":
            effectSprite.SetSprite ("bball");
            break;
        case "circle":
            int ranNum = UnityEngine.Random.Range (1, 5);
            effectSprite.SetSprite ("mon_attack_effect" + ranNum);
            break;
        default:
            break;
        }
    }

    void AttackEffectAction ()
    {
        try {
            monGroup = GameObject.Find ("monsterGroup");
            if (monGroup.transform.childCount <= 0) {
                DestroyEffect ();
                return;
            }

            // Integer Random.Range excludes its upper bound, so any child index can be picked.
            int ranMonNum = UnityEngine.Random.Range (0, monGroup.transform.childCount);  //몬스터 랜덤 지정
            selectedMonObject = monGroup.transform.GetChild (ranMonNum).gameObject;

            float monPositionX = selectedMonObject.transform.position.x;
            float monPositionY = selectedMonObject.transform.position.y;
            float effectPositionX = this.gameObject.transform.position.x;
            float effectPositionY = this.gameObject.transform.position.y;

            // Relative jump with height 1, a single bounce and a 0.8 second duration toward the
            // target's position at launch; the target is not followed if it keeps moving.
            transform.gameObject.transform.DOJump (new Vector3 (monPositionX - (effectPositionX + 0.2f), monPositionY - effectPositionY, 0), 1, 1, 0.8f, false)
                .SetEase (Ease.Linear)
                .SetRelative ();

            // By default the projectile grows by 0.1 to 0.4 with no spin; rockets and the two
            // balls grow more and also spin.
            attackSize = UnityEngine.Random.Range (0.1f, 0.4f);
            attackRotate = UnityEngine.Random.Range (0f, 0f);
            if (attackSpriteType == "rocket") {
                attackSize = UnityEngine.Random.Range (0.2f, 0.5f);
                attackRotate = UnityEngine.Random.Range (-30f, -50f);
            } else if (attackSpriteType == "vball" || attackSpriteType == "bball") {
                attackSize = UnityEngine.Random.Range (0.2f, 0.5f);
                attackRotate = UnityEngine.Random.Range (-200f, -360f);
            }

            // The relative scale adds attackSize on each axis over 0.3 seconds; with a loop count
            // of 1 the tween plays once and is not reversed.
            transform.gameObject.transform.DOScale (new Vector3 (attackSize, attackSize, 0), 0.3f)
                .SetEase (Ease.InOutQuint)
                .SetLoops (1, LoopType.Yoyo)
                .SetRelative ();

            // LocalAxisAdd adds attackRotate degrees around z over the 0.8 second flight.
            transform.gameObject.transform.DORotate (new Vector3 (0, 0, attackRotate), 0.8f, RotateMode.LocalAxisAdd)
                .SetEase (Ease.InOutQuint)
                .SetRelative ();


            // Damage lands at 0.7 seconds, just before the 0.8 second jump ends, and the object is
            // removed at 1 second whether or not the tweens have finished.
            Invoke ("DemageAction", 0.7f);
            Invoke ("DestroyEffect", 1);
        } catch {
            Debug.Log ("예외가 발생하여 오브젝트를 삭제합니다.");
            DestroyEffect ();
        }

    }

    void DemageAction ()
    {
        // Bomb and rocket spawn effect 2 with the bomb sound; every other type spawns effect 0
        // with the sword sound. The effect and sound play even when the target is gone.
        if (attackSpriteType == "bomb" || attackSpriteType == "rocket") {
            //bomb effect
            float effectPositionX = this.gameObject.transform.position.x+0.5f;
            float effectPositionY = this.gameObject.transform.position.y-0.5f;
            Vector3 effectPosition = new Vector3 (effectPositionX, effectPositionY, 0);
            GameObject ninjaAttackHitEffect1 = Instantiate (infiniteDefManagerScript.ninjaAttackEffect [2], effectPosition, Quaternion.identity) as GameObject;
            SoundManager.Instance.PlaySound (SoundManager.Instance.damage_bomb);
        } else {
            //hit effect
            float effectPositionX = this.gameObject.transform.position.x + 0.5f;
            float effectPositionY = this.gameObject.transform.position.y - 0.7f;
            Vector3 effectPosition = new Vector3 (effectPositionX, effectPositionY, 0);
            GameObject ninjaAttackHitEffect2 = Instantiate (infiniteDefManagerScript.ninjaAttackEffect [0], effectPosition, Quaternion.identity) as GameObject;
            SoundManager.Instance.PlaySound (SoundManager.Instance.damage_sword);
        }

        // Destroyed targets compare equal to null in Unity, so damage is skipped if the chosen
        // monster died during the flight.
        if (infiniteDefManagerScript.defenseCondition == "play" && selectedMonObject != null) {
            selectedMonObject.SendMessage ("MonReduceEnergy", attackPower);
            selectedMonObject.SendMessage ("CriticalDamageCheck", criticalCheck);
        }
    }

    void DestroyEffect ()
    {
        Destroy (gameObject);
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
