/*
 * Drives one straight-line projectile that a dungeon ninja fires at the hero. The spawner sets
 * attackPower and attackSpriteType right after Instantiate, while Awake has already run, so Awake
 * only caches the manager and sprite and Start reads those fields. The projectile slides 4 units
 * left over 0.5 s and destroys itself when the tween completes. At 0.48 s, just before that,
 * DemageAction spawns a hit effect and sends HeroReduceEnergy to the object tagged dungeonhero.
 */
using UnityEngine;
using DG.Tweening;

public class DungeonAttackLinear : MonoBehaviour {
	tk2dSprite effectSprite;
	public string attackSpriteType;
	public long attackPower;
	float xPosition;
	float yPosition;
	float addPosition;

	GameObject targetHero;
	NinjaDungeonManager ninjaDungeonManagerScript;
	// Use this for initialization
	void Awake () {
		ninjaDungeonManagerScript = GameObject.Find("NinjaDungeonManager").GetComponent<NinjaDungeonManager>();
		effectSprite = GetComponent<tk2dSprite> (); 
	}

	void Start () {
		yPosition = 0;
		// Negative x scale mirrors the sprite to match its leftward travel toward the hero.
		effectSprite.scale = new Vector3(-2.0f, 2.0f, 1f);
		xPosition = -4f;
		addPosition = -0.4f;
		targetHero = GameObject.FindGameObjectWithTag ("dungeonhero");
		AttackEffectAction ();
		AttackSpriteManager ();
	}

	void AttackSpriteManager () {
		switch (attackSpriteType) {
		case "sword_blue" :
			effectSprite.SetSprite ("sbeem1");
			break;
		case "sword_pink" :
			effectSprite.SetSprite ("sbeem2");
			break;
		case "shuriken" :
			effectSprite.SetSprite ("shuriken");
			break;
		case "circle" :
			// The integer Random.Range excludes its upper bound, so the suffix is 1, 2, 3 or 4.
			int randomNum = Random.Range(1,5);
			effectSprite.SetSprite ("mon_attack_effect" + randomNum.ToString());
			break;
		default :
			break;
		}


	}

	void AttackEffectAction() {
		this.transform.DOLocalMove(new Vector3 (xPosition, yPosition,0), 0.5f,false).SetEase(Ease.Linear).SetRelative().OnComplete(DestroyEffect);
		Invoke ("DemageAction", 0.48f);	
	}

	public void DemageAction() {
		// Circle hits spawn damagaEffect[0] 0.4 left and 0.3 below the projectile; every other
		// type spawns damagaEffect[2] exactly where it is.
		if (attackSpriteType == "circle") {
			float damagePosX = gameObject.transform.position.x + addPosition;
			float damagePosY = gameObject.transform.position.y - 0.3f;
			Vector3 damagePos = new Vector3 (damagePosX, damagePosY, 0);
			Instantiate (ninjaDungeonManagerScript.damagaEffect [0], damagePos, Quaternion.identity);
		} else {
			float damagePosX = gameObject.transform.position.x;
			float damagePosY = gameObject.transform.position.y;
			Vector3 damagePos = new Vector3 (damagePosX, damagePosY, 0);
			Instantiate (ninjaDungeonManagerScript.damagaEffect [2], damagePos, Quaternion.identity);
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
