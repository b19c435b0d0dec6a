/*
 * Moves an attack effect in a straight line toward the other team, picks its sprite from
 * attackSpriteType, and just before the move ends spawns a hit effect and sends damage and
 * critical messages to the target. Start uses genNinja to set the direction, the hit offset and
 * the target tag, then starts the tween and sets the sprite. DemageAction fires by Invoke at
 * 0.48s, just ahead of the 0.5s tween, whose completion destroys the object. Whoever spawns this
 * must set the public fields before Start reads them.
 */
using UnityEngine;
using DG.Tweening;

public class BattleAttackLinear : MonoBehaviour {

	private tk2dSprite effectSprite;

	public string genNinja;
	public string attackSpriteType;

	public long attackPower;
	public string criticalCheck;

	private float xPosition;
	private float yPosition;
	private float addPosition;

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
			// The opponent's shot travels left, so its sprite is mirrored on x while keeping the
			// doubled size.
			effectSprite.scale = new Vector3(-2f,2f,1f);

			xPosition = -4f;
			addPosition = -0.4f;

			targetNinja = GameObject.FindGameObjectWithTag ("myteam");
		} else {
			xPosition = 4f;
			addPosition = 0.4f;

			targetNinja = GameObject.FindGameObjectWithTag ("oppteam");
		}

		AttackEffectAction ();
		AttackSpriteManager ();
	}

	void AttackSpriteManager(){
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
			// The integer overload of Random.Range excludes its upper bound, so the suffix is 1,
			// 2, 3 or 4.
			int ranEffect = Random.Range (1, 5);
			effectSprite.SetSprite ("mon_attack_effect"+ranEffect);
			break;
		}
	}

	#region AttackEffectAction
	void AttackEffectAction()
	{
		// SetRelative turns (xPosition, 0) into an offset, so the effect slides 4 units left or
		// right of where it spawned.
		this.gameObject.transform.DOLocalMove (new Vector3 (xPosition, yPosition, 0f), 0.5f).SetEase(Ease.Linear).OnComplete(DestroyEffect).SetRelative(true);
		// Invoke finds the method by its string name, so renaming DemageAction stops damage
		// without a compile error.
		Invoke ("DemageAction", 0.48f);
	}

	public void DemageAction(){
		if (attackSpriteType == "circle") {
			// Circle hits spawn 0.4 units further along the travel direction and 0.3 units lower
			// than the effect's current spot.
			float effectPosX = this.gameObject.transform.position.x + addPosition;
			float effectPosY = this.gameObject.transform.position.y - 0.3f;
			Vector3 testEffectPosition = new Vector3 (effectPosX, effectPosY, 0f);
			GameObject testEffect = Instantiate (battleManagerScript.damagaEffect [0], testEffectPosition, Quaternion.identity);
		} else {
			float effectPosX = this.gameObject.transform.position.x;
			float effectPosY = this.gameObject.transform.position.y;
			Vector3 testEffectPosition = new Vector3 (effectPosX, effectPosY, 0f);
			GameObject testEffect = Instantiate (battleManagerScript.damagaEffect [2], testEffectPosition, Quaternion.identity);
		}
		// Damage and the critical flag reach the target only by message name, so the receiving
		// component must have methods with exactly these names.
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
