/*
 * Moves one monster projectile toward a hero in "heroGroup" or a unit in "ninjaGroup". It tweens
 * there with a random sprite, size and spin, then sends the damage by SendMessage to
 * HeroReduceEnergy or NinjaReduceEnergy. The move tween's completion destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class Id_MonsterAttack_Linear : MonoBehaviour {

	private tk2dSprite				mySprite;

	public string					attackType;

	public long						attackPower;

	private string					targetType;

	private GameObject	 			heroObject;
	
	private GameObject[]			ninjaObject;
	
	private GameObject				heroGroup;
	
	private GameObject				ninjaGroup;
	
	private GameObject				selectedNinjaObject;

	private float					attackSpeedNum;

	private InfiniteDefManager		infiniteDefManagerScript;



	void Awake () {
		
		infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager>();

		mySprite = GetComponent<tk2dSprite> ();

	}



	// Use this for initialization
	void Start () {
	
		// The upper bound is exclusive, so one of sprites 1 to 4 is picked.
		int randomNum = Random.Range (1, 5);
		
		mySprite.SetSprite("mon_attack_effect" + randomNum.ToString());

		heroGroup = GameObject.Find ("heroGroup");
		
		ninjaGroup = GameObject.Find ("ninjaGroup");
		
		// With both groups empty, destruction is scheduled and none of the target branches below
		// match.
		if(heroGroup.transform.childCount <= 0 && ninjaGroup.transform.childCount <= 0) {
			DestroyEffect();
		}

		if (ninjaGroup.transform.childCount > 0) {
			
			int randomNum1 = Random.Range (0, ninjaGroup.transform.childCount);
			
			selectedNinjaObject = ninjaGroup.transform.GetChild(randomNum1).gameObject;
		}

		
		if(heroGroup.transform.childCount > 0 && ninjaGroup.transform.childCount > 0) {
			
			// When both groups have members, rolls of 7 to 9 target a ninja, 3 chances in 10;
			// otherwise a hero is targeted.
			int randomAttackTarget = Random.Range (0, 10);
			
			if (randomAttackTarget > 6) {
				
				NinjaAttackAction();
				
				targetType = "ninja";
				
			} else {
				
				HeroAttackAction();

				// targetType is set after the attack starts, but DemageAction runs later through
				// Invoke, so it reads the final value.
				targetType = "hero";

			}
			
		} else if (heroGroup.transform.childCount <= 0 && ninjaGroup.transform.childCount > 0) {
			
			NinjaAttackAction();
			
			targetType = "ninja";
			
		} else if (heroGroup.transform.childCount > 0 && ninjaGroup.transform.childCount <= 0) {
			
			HeroAttackAction();
			
			targetType = "hero";
			
		}

	}



	void HeroAttackAction () {
		
		int randomNum = Random.Range (0, heroGroup.transform.childCount);
		
		heroObject = heroGroup.transform.GetChild(randomNum).gameObject;
		
		if (heroObject != null) {
			
			// The hero is stored in selectedNinjaObject, so later steps handle heroes and ninjas
			// the same way.
			selectedNinjaObject = heroObject;
			
			AttackEffectAction();
			
		} else {
			DestroyEffect();
		}

	}



	void NinjaAttackAction () {

		if(selectedNinjaObject == null) {
			DestroyEffect();
		} else {
			AttackEffectAction();
		}
		
	}



	void AttackEffectAction () {
		
		if(selectedNinjaObject == null) {
			DestroyEffect();
		}
		
		float targetPositionX = selectedNinjaObject.transform.position.x;
		float targetPositionY = selectedNinjaObject.transform.position.y - 3.4f;
		
		float myPositionX = (gameObject.transform.position.x);
		float myPositionY = (gameObject.transform.position.y);
		
		
		float distanceNum;
		
		
		if(myPositionX < targetPositionX) {
			
			distanceNum = targetPositionX;
			
		} else {
			
			distanceNum = targetPositionX * -1;
			
		}
		
		// Divides by 24 here: a target at x = 4.8 to the right gives 0.2 + 4.8/24 = 0.4 seconds.
		attackSpeedNum = 0.2f + distanceNum/24;
		
		
		transform.DOLocalMove(new Vector3 ((targetPositionX - myPositionX/1), (targetPositionY - myPositionY/8 + 0.6f), 0), attackSpeedNum).SetEase (Ease.Linear).SetRelative (true).OnComplete(DestroyEffect);
		
		
		// The scale pulse is random between -0.3 and 0.6, so the projectile can briefly shrink
		// instead of grow.
		float attackSize = Random.Range(-0.3f, 0.6f);
		
		transform.DOScale(new Vector3(attackSize, attackSize, 0), 0.3f).SetEase(Ease.InOutQuint).SetLoops(1, LoopType.Yoyo).SetRelative(true);
		
		
		float attackRotate = Random.Range(-30f, -65f);

		transform.DORotate(new Vector3(0, 0, attackRotate), 0.6f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetRelative(true);
		
		
		Invoke("DemageAction", attackSpeedNum);
	}



	void DemageAction () {
		
		

		// Skips damage outside play or when the target has been destroyed. This method does not
		// destroy the projectile itself.
		if (infiniteDefManagerScript.defenseCondition == "play" && selectedNinjaObject != null) {
			
			if(targetType == "hero") {
				
				selectedNinjaObject.SendMessage("HeroReduceEnergy", attackPower);
				
			} else {
				
				selectedNinjaObject.SendMessage("NinjaReduceEnergy", attackPower);
			}
			
		}
		
	}



	public void DestroyEffect () {
		
		Destroy (gameObject);
		
	}



	// Update is called once per frame
	void Update () {
	
	}
}
