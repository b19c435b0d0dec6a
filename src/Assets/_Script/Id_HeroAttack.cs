/*
 * Drives one hero projectile from spawn to impact. Id_HeroControl instantiates it and then sets
 * heroName, attackPower and criticalCheck. Awake runs inside Instantiate but Start runs later, so
 * those values are in place when Start chooses a target. Each hero name picks a target in
 * "monsterGroup" and tweens toward it. DemageAction fires on arrival: it spawns a hit effect,
 * plays a sound, sends the damage to the monster by SendMessage and destroys the projectile.
 */
using UnityEngine;
using DG.Tweening;

public class Id_HeroAttack : MonoBehaviour {

	
	private tk2dSprite			effectSprite;

	private GameObject			heroObject;

	public string 				heroName;

	private GameObject			heroGroup;

	private GameObject			monGroup;

	public long					attackPower;

	private GameObject[]		monObject;

	private	GameObject			selectedMonObject;
	
	private	float[]				monXposition;

	private	float				minXPosition;

	private int					arrayCountNum;

	private int					resultTargetNum;

	public string				criticalCheck;

	private float				attackSize;
	
	private float				attackRotate;

	private float				attackSpeedNum;

	private float				randomPositionX;

	private float				randomPositionY;

	private Vector3				effectPosition;

	private InfiniteDefManager	infiniteDefManagerScript;
	


	void Awake () {

		infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager>();

		// The sprite is flipped through its scale when the target lies to the left.
		effectSprite = GetComponent<tk2dSprite> ();
	}


	// Use this for initialization
	void Start () {
	
		if (infiniteDefManagerScript.defenseCondition == "play") {
			AttackEffectAction();
		} else {
			DestroyEffect();
		}

	}

	
	void AttackEffectAction () {

		monGroup = GameObject.Find ("monsterGroup");

		// An empty group schedules destruction, but Unity destroys at frame end, so the method
		// keeps running. Each branch below rechecks the child count before indexing.
		if(monGroup.transform.childCount <= 0) {
			DestroyEffect();
		}

		// The angel branch hits a random monster in the group.
		if (heroName == "angel") {

			if(monGroup.transform.childCount > 0 ) {

				int randomNum = Random.Range (0, monGroup.transform.childCount);
				
				selectedMonObject = monGroup.transform.GetChild(randomNum).gameObject;

				
				float targetPositionX = (selectedMonObject.transform.position.x);
				float targetPositionY = (selectedMonObject.transform.position.y - 3.9f);
				
				float myPositionX = (gameObject.transform.position.x);
				float myPositionY = (gameObject.transform.position.y);
				
				float distanceNum;
				
				
				// distanceNum is the target's x, negated when the target is to the left. It sets
				// the flight time: a target at x = 4 to the right gives 0.2 + 4/20 = 0.4 seconds.
				if(myPositionX < targetPositionX) {
					
					distanceNum = targetPositionX;
					
				} else {
					
					distanceNum = targetPositionX * -1;
					
					effectSprite.scale = new Vector3(-1,1,1);
				}
				
				attackSpeedNum = 0.2f + distanceNum/20;
				
				
				// A relative move whose end point also shifts by a fraction of the current y.
				// Damage is invoked with the same delay as the tween's duration, so it lands at
				// arrival.
				transform.DOLocalMove(new Vector3 ((targetPositionX - myPositionX/1), (targetPositionY - myPositionY/8 + 0.8f), 0), attackSpeedNum).SetEase (Ease.Linear).SetRelative (true).OnComplete(DestroyEffect);


				Invoke("DemageAction", attackSpeedNum);
				

			} else {
				DestroyEffect();
			}
		}



		if (heroName == "shiro") {
			
			if(monGroup.transform.childCount > 0 ) {
				
				int randomNum = Random.Range (0, monGroup.transform.childCount);
				
				selectedMonObject = monGroup.transform.GetChild(randomNum).gameObject;
				
				
				float targetPositionX = (selectedMonObject.transform.position.x);
				float targetPositionY = (selectedMonObject.transform.position.y);
				
				float myPositionX = (gameObject.transform.position.x);
				float myPositionY = (gameObject.transform.position.y);
				
				float plusNum;
				
				
				// Shiro's projectile spins 30 to 50 degrees, clockwise or counterclockwise
				// depending on the target's side, and starts its arc from a side-dependent x
				// offset.
				if(myPositionX > targetPositionX) {

					effectSprite.scale = new Vector3(-1,1,1);

					attackRotate = Random.Range(30f, 50f);

					plusNum = myPositionX + 0.9f;
				} else {

					attackRotate = Random.Range(-30f, -50f);

					plusNum = myPositionX - 1.5f;
					
				}
				
				// Jumps once with height 1 over 0.8 seconds. Damage is invoked at 0.5 seconds, and
				// DemageAction destroys the object, so the arc never finishes.
				transform.DOJump(new Vector3 ((targetPositionX - plusNum), (targetPositionY - (myPositionY + 0.7f)), 0), 1 , 1, 0.8f, false).SetEase(Ease.Linear).SetRelative(true);
				
				attackSize = Random.Range(0.2f, 0.5f);
				
				// Adds a random 0.2 to 0.5 to the scale over 0.3 seconds with a single yoyo loop.
				transform.DOScale(new Vector3(attackSize, attackSize, 0), 0.3f).SetEase(Ease.InOutQuint).SetLoops(1, LoopType.Yoyo).SetRelative(true);
				
				transform.DORotate(new Vector3(0, 0, attackRotate), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetRelative(true);
				
				Invoke("DemageAction", 0.5f);
				
			} else {
				DestroyEffect();
			}
		}
		
		
		
		// dgirl and kaname hit the leftmost monster, the one with the smallest x. On a tie, the
		// lowest child index wins because the loop breaks at the first match.
		if (heroName == "dgirl" || heroName == "kaname") {
			
			if(monGroup.transform.childCount > 0 ) {
				
				
				int randomNum = Random.Range (0, monGroup.transform.childCount);
				
				
				monXposition = new float[monGroup.transform.childCount];
				
				
				for(int i = 0; i < monGroup.transform.childCount; i++) {
					
					monXposition[i] = monGroup.transform.GetChild(i).gameObject.transform.position.x;
					
				}
				
				
				minXPosition = monXposition[0];
				
				
				for(int i = 0; i < monGroup.transform.childCount; i++) {
					
					if(monXposition[i] < minXPosition ) {
						
						minXPosition = monXposition[i];
						
					}
				}
				
				
				for(int i = 0; i < monGroup.transform.childCount; i++) {
					
					
					arrayCountNum = i;
					
					
					if(minXPosition == monXposition[i]) {
						
						resultTargetNum = i;
						
						break;
					}
					
				}
				
				
				selectedMonObject = monGroup.transform.GetChild(resultTargetNum).gameObject;
				
				
				float targetPositionX = selectedMonObject.transform.position.x;
				float targetPositionY = selectedMonObject.transform.position.y - 3.9f;
				
				float myPositionX = (gameObject.transform.position.x);
				float myPositionY = (gameObject.transform.position.y);
				
				
				float distanceNum;
				
				
				if(myPositionX < targetPositionX) {
					
					distanceNum = targetPositionX;
					
				} else {
					
					distanceNum = targetPositionX * -1;
					
					effectSprite.scale = new Vector3(-1,1,1);
				}
				
				attackSpeedNum = 0.2f + distanceNum/20;
				
				
				transform.DOLocalMove(new Vector3 ((targetPositionX - myPositionX/1), (targetPositionY - myPositionY/8 + 0.8f), 0), attackSpeedNum).SetEase (Ease.Linear).SetRelative (true).OnComplete(DestroyEffect);
				
				Invoke("DemageAction", attackSpeedNum);
				
			} else {
				DestroyEffect();
			}
		}
	}



	void DemageAction () {

		if (heroName == "shiro") {
			
			randomPositionX = (gameObject.transform.position.x + 0.2f);
			randomPositionY = (gameObject.transform.position.y - 0.3f);
			effectPosition = new Vector3 (randomPositionX, randomPositionY, 0f);
			
			Instantiate (infiniteDefManagerScript.ninjaAttackEffect[2], effectPosition, Quaternion.identity);

            SoundManager.Instance.PlaySound(SoundManager.Instance.damage_bomb);
        }


		if (heroName == "dgirl" || heroName == "kaname") {

			randomPositionX = (gameObject.transform.position.x + 0.2f);
			randomPositionY = (gameObject.transform.position.y);
			effectPosition = new Vector3 (randomPositionX, randomPositionY, 0f);
			
			Instantiate (infiniteDefManagerScript.ninjaAttackEffect[3], effectPosition, Quaternion.identity);

            SoundManager.Instance.PlaySound(SoundManager.Instance.damage_sword);
        }


		if (heroName == "angel") {

			randomPositionX = (gameObject.transform.position.x + 0.2f);
			randomPositionY = (gameObject.transform.position.y);
			effectPosition = new Vector3 (randomPositionX, randomPositionY, 0f);

            Instantiate(infiniteDefManagerScript.ninjaAttackEffect[4], effectPosition, Quaternion.identity);

            SoundManager.Instance.PlaySound(SoundManager.Instance.damage_normal);
		}



		// Unity's null check also catches a monster destroyed during the flight, so a projectile
		// whose target died deals no damage.
		if (infiniteDefManagerScript.defenseCondition == "play" && selectedMonObject != null) {

			selectedMonObject.SendMessage ("MonReduceEnergy", attackPower);

			// The monster receives the critical flag as a string, "yes" or "no".
			selectedMonObject.SendMessage ("CriticalDamageCheck", criticalCheck);
		}

		DestroyEffect ();
	}



	void DestroyEffect () {

		Destroy (gameObject);
	}


}
