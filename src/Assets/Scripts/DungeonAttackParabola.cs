/*
 * Drives one arcing projectile that a dungeon ninja fires at the hero, set up like the
 * straight-line one: the spawner fills attackPower and attackSpriteType before Start runs. Start
 * rolls a size and spin for some types. AttackEffectAction then runs three tweens together: a 0.6
 * s relative jump 4 units left with one hop of height 1, a scale tween and a rotation tween.
 * DemageAction fires at 0.58 s, just before the jump completes and DestroyEffect removes the
 * object, and sends HeroReduceEnergy to the hero.
 */
using UnityEngine;
using DG.Tweening;

public class DungeonAttackParabola : MonoBehaviour {
	tk2dSprite effectSprite;
	public string attackSpriteType;

	public long attackPower;
	float xPosition;
	float yPosition;
	float addPosition;
	float attackSize;
	float attackRotate;

	GameObject targetHero;
	NinjaDungeonManager ninjaDungeonManagerScript;
	// Use this for initialization

	void Awake () {
		ninjaDungeonManagerScript = GameObject.Find("NinjaDungeonManager").GetComponent<NinjaDungeonManager>();
		effectSprite = GetComponent<tk2dSprite> (); 
	}

	void Start () {
		yPosition = 0;
		effectSprite.scale = new Vector3(-2.0f, 2.0f, 1f);
		xPosition = -4f;
		addPosition = -0.4f;

		// A rocket gets a small size gain and a 30 to 50 degree tilt, and the two balls get a 200
		// to 360 degree spin. Any other type leaves both fields at 0, so its scale and rotation
		// tweens change nothing.
		if (attackSpriteType == "rocket") {
			attackSize = Random.Range (0.2f, 0.4f);
			attackRotate = Random.Range (30f, 50f);
		} else if (attackSpriteType == "vball" || attackSpriteType == "bball") {
			attackSize = Random.Range (0.2f, 0.3f);
			attackRotate = Random.Range (200f, 360f);
		}

		targetHero = GameObject.FindGameObjectWithTag ("dungeonhero");
		AttackEffectAction ();
		AttackSpriteManager ();
	}

	void AttackSpriteManager () {
		switch (attackSpriteType) {
		case "bomb" :
			effectSprite.SetSprite ("bomb");
			break;
		case "rocket" :
			effectSprite.SetSprite ("rocket");
			break;
		case "vball" :
			effectSprite.SetSprite ("vball");
			break;
		case "bball" :
			effectSprite.SetSprite ("bball");
			break;
		case "burger" :
			effectSprite.SetSprite ("burger");
			break;
		case "music" :
			effectSprite.SetSprite ("music");
			break;

		default :
			break;
		}

	
	}

	void AttackEffectAction() {
		this.transform.DOJump(new Vector3 (xPosition, yPosition,0), 1, 1,  0.6f).SetEase(Ease.Linear).SetRelative().OnComplete(DestroyEffect);
		// The scale is relative, so attackSize is added to each axis of the current scale: a roll
		// of 0.3 grows each axis by 0.3 over 0.3 s.
		this.transform.DOScale(new Vector3(attackSize,attackSize,0), 0.3f).SetRelative ().SetEase (Ease.InOutQuint).SetLoops (1, LoopType.Yoyo);
		this.transform.DORotate(new Vector3(0,0,attackRotate), 0.8f, RotateMode.LocalAxisAdd).SetRelative().SetEase (Ease.InOutQuint);
		Invoke ("DemageAction", 0.58f);	
	}

	public void DemageAction() {
		// Bombs and rockets spawn damagaEffect[4] where the projectile is; every other type spawns
		// damagaEffect[0] 0.4 left and 0.3 down.
		if (attackSpriteType == "bomb" || attackSpriteType == "rocket") {
			float damagePosX = gameObject.transform.position.x;
			float damagePosY = gameObject.transform.position.y;
			Vector3 damagePos = new Vector3 (damagePosX, damagePosY, 0);
			Instantiate (ninjaDungeonManagerScript.damagaEffect [4], damagePos, Quaternion.identity);
		} else {
			float damagePosX = gameObject.transform.position.x + addPosition;
			float damagePosY = gameObject.transform.position.y - 0.3f;
			Vector3 damagePos = new Vector3 (damagePosX, damagePosY, 0);
			Instantiate (ninjaDungeonManagerScript.damagaEffect [0], damagePos, Quaternion.identity);
		}
		targetHero.SendMessage("HeroReduceEnergy",attackPower);
	}

	public void DestroyEffect () {
		Destroy (gameObject);
	}

	// Update is called once per frame
	void Update () {

	}
}
