/*
 * Drives one projectile that the hero fires at the ninja, the mirror of the ninja's attacks:
 * positive x scale and +4 x travel aim it right. DungeonHeroControl sets attackPower and heroName
 * after Instantiate, so the tween choice made from Start sees them. Angel, dgirl and kaname slide
 * straight for 0.5 s with damage at 0.48 s; shiro jumps for 0.6 s with damage at 0.58 s. In both
 * cases the hit lands just before DestroyEffect removes the object. DemageAction spawns a hit
 * effect and sends NinjaReduceEnergy to the object tagged dungeonninja.
 */
using UnityEngine;
using DG.Tweening;

public class DungeonHeroAttack : MonoBehaviour {

	tk2dSprite effectSprite;
	GameObject heroObject;
	GameObject targetNinja;
	public long attackPower;
	public string heroName;
	float xPosition;
	float yPosition;
	float addPosition;
	float attackSize;
	float attackRotate;

	NinjaDungeonManager ninjaDungeonManagerScript;
	// Use this for initialization
	void Awake () {
		ninjaDungeonManagerScript = GameObject.Find("NinjaDungeonManager").GetComponent<NinjaDungeonManager>();
		effectSprite = GetComponent<tk2dSprite> (); 
	}

	void Start () {
		yPosition = 0;
		effectSprite.scale = new Vector3(2.0f, 2.0f, 1f);
		xPosition = 4f;
		addPosition = 0.4f;
		targetNinja = GameObject.FindGameObjectWithTag ("dungeonninja");
		AttackEffectAction ();

	}

	void AttackEffectAction() {
		if (heroName == "angel") {
			this.transform.DOLocalMove(new Vector3 (xPosition, yPosition,0), 0.5f,false).SetEase(Ease.Linear).SetRelative().OnComplete(DestroyEffect);
			Invoke ("DemageAction", 0.48f);	
		} else if (heroName == "shiro") {
			attackSize = Random.Range (0.2f, 0.4f);
			// Rolls a value between -50 and -30 degrees, a tilt opposite in sign to the ninja
			// rockets' 30 to 50.
			attackRotate = Random.Range (-30f, -50f);
			this.transform.DOJump(new Vector3 (xPosition, yPosition,0), 1, 1,  0.6f).SetEase(Ease.Linear).SetRelative().OnComplete(DestroyEffect);
			this.transform.DOScale(new Vector3(attackSize,attackSize,0), 0.3f).SetRelative ().SetEase (Ease.InOutQuint).SetLoops (1, LoopType.Yoyo);
			this.transform.DORotate(new Vector3(0,0,attackRotate), 0.8f, RotateMode.LocalAxisAdd).SetRelative().SetEase (Ease.InOutQuint);
			Invoke ("DemageAction", 0.58f);	
		} else if (heroName == "dgirl" || heroName == "kaname") {
			this.transform.DOLocalMove(new Vector3 (xPosition, yPosition,0), 0.5f,false).SetEase(Ease.Linear).SetRelative().OnComplete(DestroyEffect);
			Invoke ("DemageAction", 0.48f);	
		}

	}

	public void DemageAction() {
		// Straight shots spawn damagaEffect[2] 0.6 right and 0.1 down; shiro spawns
		// damagaEffect[4] 0.5 right and 0.6 down.
		if (heroName == "angel") {
			float damagePosX = gameObject.transform.position.x + 0.6f;
			float damagePosY = gameObject.transform.position.y - 0.1f;
			Vector3 damagePos = new Vector3 (damagePosX, damagePosY, 0);
			Instantiate (ninjaDungeonManagerScript.damagaEffect [2], damagePos, Quaternion.identity);
		} else if (heroName == "shiro") {
			float damagePosX = gameObject.transform.position.x + 0.5f;
			float damagePosY = gameObject.transform.position.y - 0.6f;
			Vector3 damagePos = new Vector3 (damagePosX, damagePosY, 0);
			Instantiate (ninjaDungeonManagerScript.damagaEffect [4], damagePos, Quaternion.identity);
		} else if (heroName == "dgirl" || heroName == "kaname") {
			float damagePosX = gameObject.transform.position.x + 0.6f;
			float damagePosY = gameObject.transform.position.y - 0.1f;
			Vector3 damagePos = new Vector3 (damagePosX, damagePosY, 0);
			Instantiate (ninjaDungeonManagerScript.damagaEffect [2], damagePos, Quaternion.identity);
		}
		targetNinja.SendMessage("NinjaReduceEnergy",attackPower);
	}

	public void DestroyEffect () {
		Destroy (gameObject);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
