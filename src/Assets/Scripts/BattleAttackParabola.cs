/*
 * Throws an attack effect in an arc toward the other team, with optional random growth and spin,
 * then on landing spawns a hit effect and sends damage and critical messages to the target. Start
 * uses genNinja to set the direction, hit offset, spin sign and target. For rocket, vball and
 * bball it also draws a random size and rotation. AttackEffectAction starts the jump, scale and
 * rotate tweens, and it schedules DemageAction for 0.58s, just before the 0.6s jump lands.
 * Finishing the jump destroys the object. The spawner must set the public fields before Start.
 */
using UnityEngine;
using DG.Tweening;

public class BattleAttackParabola : MonoBehaviour {

	private tk2dSprite effectSprite;

	public string genNinja;
	public string attackSpriteType;
	
	public long attackPower;
	public string criticalCheck;
	
	private float xPosition;
	private float yPosition;
	private float addPosition;
	private float attackSize;
	private float attackRotate;

	private GameObject targetNinja;

	private BattleManager battleManagerScript;

	void Awake(){
		
		battleManagerScript = GameObject.Find ("BattleManager").GetComponent<BattleManager> ();
		effectSprite = GetComponent<tk2dSprite> ();
	}
	
	// Use this for initialization
	void Start () {
		yPosition = 0;
		
		if (genNinja == "opp") {
			effectSprite.scale = new Vector3(-2f,2f,1f);
			
			xPosition = -4f;
			addPosition = -0.4f;

			// Only rocket, vball and bball get a size and spin. The other types leave attackSize
			// and attackRotate at 0, so their relative scale and rotate tweens add nothing.
			if(attackSpriteType == "rocket"){
				attackSize = Random.Range (0.2f, 0.4f);
				attackRotate = Random.Range (30f, 50f);
			}else if(attackSpriteType == "vball" || attackSpriteType == "bball"){
				attackSize = Random.Range (0.2f, 0.3f);
				attackRotate = Random.Range (200f, 360f);
			}
			
			targetNinja = GameObject.FindGameObjectWithTag ("myteam");
		} else {
			xPosition = 4f;
			addPosition = 0.4f;

			// These are the same ranges as the opponent branch with the sign flipped, so the
			// player's projectiles spin the other way.
			if(attackSpriteType == "rocket"){
				attackSize = Random.Range (0.2f, 0.4f);
				attackRotate = Random.Range (-30f, -50f);
			}else if(attackSpriteType == "vball" || attackSpriteType == "bball"){
				attackSize = Random.Range (0.2f, 0.3f);
				attackRotate = Random.Range (-200f, -360f);
			}

			targetNinja = GameObject.FindGameObjectWithTag ("oppteam");
		}
		
		AttackEffectAction ();
		AttackSpriteManager ();
	}
	
	void AttackSpriteManager(){
		switch (attackSpriteType) {
		case "bomb":
			effectSprite.SetSprite ("bomb");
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
		case "burger":
			effectSprite.SetSprite ("burger");
			break;
		case "music":
			effectSprite.SetSprite ("music");
			break;
		}
	}
	
	#region AttackEffectAction
	void AttackEffectAction()
	{
		// The target is relative, so the effect lands 4 units sideways from its spawn at the same
		// height. The arc rises by 1 unit, with one jump, over 0.6s.
		this.gameObject.transform.DOJump (new Vector3 (xPosition, yPosition, 0f), 1f, 1, 0.6f).SetEase(Ease.Linear).OnComplete(DestroyEffect).SetRelative(true);

		// The scale is relative, so attackSize is added to the current x and y scale over 0.3s. A
		// z of 0 leaves depth unchanged.
		this.gameObject.transform.DOScale (new Vector3 (attackSize, attackSize, 0f), 0.3f).SetEase (Ease.InOutQuint).SetLoops (1, LoopType.Yoyo).SetRelative (true);
		// LocalAxisAdd with SetRelative adds attackRotate degrees about z. For example, a vball
		// thrown by the player turns between 200 and 360 degrees clockwise.
		this.gameObject.transform.DORotate (new Vector3 (0f, 0f, attackRotate), 0.8f, RotateMode.LocalAxisAdd).SetEase (Ease.InOutQuint).SetRelative (true);

		// The name string must match DemageAction. 0.58s lands the hit just before the 0.6s jump
		// completes and destroys the object.
		Invoke ("DemageAction", 0.58f);
	}
	
	public void DemageAction(){
		// Bomb and rocket use explosion slot 4 at the projectile's own spot. All other types use
		// slot 0, nudged 0.4 along the travel direction and 0.3 units down.
		if (attackSpriteType == "bomb" || attackSpriteType == "rocket") {
			float effectPosX = this.gameObject.transform.position.x;
			float effectPosY = this.gameObject.transform.position.y;
			Vector3 testEffectPosition = new Vector3 (effectPosX, effectPosY, 0f);
			GameObject testEffect = Instantiate (battleManagerScript.damagaEffect [4], testEffectPosition, Quaternion.identity);
		} else {
			float effectPosX = this.gameObject.transform.position.x + addPosition;
			float effectPosY = this.gameObject.transform.position.y - 0.3f;
			Vector3 testEffectPosition = new Vector3 (effectPosX, effectPosY, 0f);
			GameObject testEffect = Instantiate (battleManagerScript.damagaEffect [0], testEffectPosition, Quaternion.identity);
		}
		targetNinja.SendMessage ("NinjaReduceEnergy", attackPower);
		targetNinja.SendMessage ("CriticalDamageCheck", criticalCheck);
	}
	#endregion
	
	public void DestroyEffect(){
		Destroy (this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
