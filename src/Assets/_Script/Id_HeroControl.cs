/*
 * Runs one placed hero. It reads its stats from NinjaInfoManager and then fires a projectile every
 * attackSpeed seconds. Each shot rolls for a critical hit, which doubles its power, and the result
 * goes into the spawned Id_HeroAttack. Monster attacks reach it through HeroReduceEnergy, which
 * may dodge, lower energy, update the bar and destroy the hero at zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Id_HeroControl : MonoBehaviour {

	public	int						heroIdNum;

	public	string					heroType;

	private tk2dSprite				heroSprite;

	private tk2dSprite				mySprite;

	public	tk2dUIProgressBar		heroEnergybar;

	private	float					attackSpeed;

	private	long					heroPower;

	private int						heroLevel;

	private long					heroEnergy;

	private long					heroNowEnergy;

	private long					heroSkill;

	private long					criticalNum;

	private long					avoidNum;

	private GameObject				nowAttackObject;

	private GameObject				nowSkillObject;

	private GameObject				monGroup;

	private InfiniteDefManager		infiniteDefManagerScript;


	void Awake () {

		infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager>();

		heroEnergybar.gameObject.SetActive(true);

	}


	// Use this for initialization
	void Start () {

		heroSprite = GetComponent<tk2dSprite> ();

		heroEnergybar.Value = 1.0f;

		StatSetting ();

		heroNowEnergy = heroEnergy;

		// Must come after StatSetting, since the repeat interval is read once here. A stat of 15
		// gives a shot every 1.5 seconds, with the first at 0.3 seconds.
		InvokeRepeating ("AttackPlay", 0.3f, attackSpeed);

		HideEffect ();
	}



	void StatSetting () {

		long[]  result = new long[6];

		result = NinjaInfoManager.Instance.HeroStatSetting(heroIdNum);

		// Result order is power, attack speed in tenths of a second, energy, skill, critical
		// chance and avoid chance, indexes 0 to 5.
		heroPower = result[0];

		heroEnergy = result[2];

		attackSpeed = result[1] * 0.1f;

		heroSkill = result[3];

		criticalNum = result[4];

		avoidNum = result[5];
	}



	void AttackPlay () {

		StartCoroutine (HeroAttackPlay ());
	}



	IEnumerator HeroAttackPlay () {

		if(infiniteDefManagerScript.defenseCondition == "play") {

			if(heroType == "angel") {
			
				float myPositionX = (gameObject.transform.position.x);
				float myPositionY = (gameObject.transform.position.y);

				Vector3 effectPosition = new Vector3(myPositionX, myPositionY - 0.1f, 0f);

				nowAttackObject = Instantiate(infiniteDefManagerScript.heroAttackObject[0], effectPosition, Quaternion.identity);
			}

			// Shiro fires two projectiles 0.1 seconds apart from slightly different offsets. The
			// first is set up here; the second is set up by the shared code below.
			if(heroType == "shiro") {
				
				float attackPositionX = (gameObject.transform.position.x + 0.1f);
				float attackPositionY = (gameObject.transform.position.y + 0.1f);
				
				Vector3 attackPosition = new Vector3(attackPositionX, attackPositionY, 0f);
				
				nowAttackObject = Instantiate(infiniteDefManagerScript.heroAttackObject[1], attackPosition, Quaternion.identity);

				Id_HeroAttack heroAttackScript1 = nowAttackObject.GetComponent<Id_HeroAttack>();
				
				heroAttackScript1.heroName = heroType;
				
				int criticalRandomNum1 = Random.Range (0, 101);
				
				// Random.Range with ints excludes the upper bound, so the roll is 0 to 100. A
				// criticalNum of 30 means 30 of 101 values double the power.
				if(criticalRandomNum1 < criticalNum) {
					
					heroAttackScript1.attackPower = heroPower * 2;
					
					heroAttackScript1.criticalCheck = "yes";
				} else {
					
					heroAttackScript1.attackPower = heroPower;
					
					heroAttackScript1.criticalCheck = "no";
				}

				yield return new WaitForSeconds (0.1f);

				attackPositionX = (gameObject.transform.position.x - 0.2f);
				attackPositionY = (gameObject.transform.position.y + 0.1f);
				
				attackPosition = new Vector3(attackPositionX, attackPositionY, 0f);

				nowAttackObject = Instantiate(infiniteDefManagerScript.heroAttackObject[1], attackPosition, Quaternion.identity);


				

			}
			
			
			if(heroType == "dgirl") {

				float myPositionX = (gameObject.transform.position.x);
				float myPositionY = (gameObject.transform.position.y);
				
				Vector3 effectPosition = new Vector3(myPositionX, myPositionY - 0.1f, 0f);
				
				nowAttackObject = Instantiate(infiniteDefManagerScript.heroAttackObject[2], effectPosition, Quaternion.identity);
			}
			
			
			if(heroType == "kaname") {

				float myPositionX = (gameObject.transform.position.x);
				float myPositionY = (gameObject.transform.position.y);
				
				Vector3 effectPosition = new Vector3(myPositionX, myPositionY - 0.1f, 0f);
				
				nowAttackObject = Instantiate(infiniteDefManagerScript.heroAttackObject[3], effectPosition, Quaternion.identity);
			}
			
			
			Id_HeroAttack heroAttackScript = nowAttackObject.GetComponent<Id_HeroAttack>();
			
			
			heroAttackScript.heroName = heroType;
			
			int criticalRandomNum = Random.Range (0, 101);
			
			if(criticalRandomNum < criticalNum) {
				
				heroAttackScript.attackPower = heroPower * 2;
				
				heroAttackScript.criticalCheck = "yes";
			} else {
				
				heroAttackScript.attackPower = heroPower;
				
				heroAttackScript.criticalCheck = "no";
			}


			// Shows the "_1" attack frame for 0.2 seconds and then restores the base sprite.
			heroSprite.SetSprite("hero" + heroIdNum.ToString() + "_1");

            SoundManager.Instance.PlaySound(SoundManager.Instance.ninjaAttack);

            yield return new WaitForSeconds (0.2f);
			
			heroSprite.SetSprite("hero" + heroIdNum.ToString());
		}
	}



	void HeroReduceEnergy (long attackNum) {

		int	avoidRandomNum = Random.Range (0, 101);

		// Uses the same 0 to 100 roll as the critical check. A dodge only spawns the miss icon and
		// leaves energy untouched.
		if(avoidRandomNum < avoidNum) {
			
			float myPositionX = (gameObject.transform.position.x);
			float myPositionY = (gameObject.transform.position.y + 0.3f);
			
			Vector3 effectPosition = new Vector3(myPositionX, myPositionY, 0f);
			
			Instantiate(infiniteDefManagerScript.missEffectIcon, effectPosition, Quaternion.identity);
			
		} else {

			HideEffect();

			heroNowEnergy = heroNowEnergy - attackNum;

			
			if(heroNowEnergy <= 0) {

				// Destruction is deferred, so the bar is still set, to zero or below, on the fatal
				// hit.
				HeroDestroy();

			}


			float reduceEnergyNum = (float)heroNowEnergy / (float)heroEnergy;

			heroEnergybar.Value = reduceEnergyNum;

		}

	}



	void HeroDestroy() {

		Destroy (gameObject);
	}



	void HideEffect () {

		float myPositionX = (gameObject.transform.position.x);
		float myPositionY = (gameObject.transform.position.y);
		
		Vector3 effectPosition = new Vector3(myPositionX, myPositionY - 0.2f, 0f);

		Instantiate(infiniteDefManagerScript.ninjaAttackEffect[0], effectPosition, Quaternion.identity);

	}



	void HideHero () {
		
		StartCoroutine(HideHeroAction());
		
	}



	IEnumerator HideHeroAction () {

		// Waits 0.4 to 0.7 seconds, then spawns the hide effect and removes the hero.
		float randomTime = Random.Range (0.4f, 0.7f);

		yield return new WaitForSeconds(randomTime);


		HideEffect ();

		Destroy(this.gameObject);
	}



	public void FlipHero(string monPosition) {

		// Strings other than "right" and "left" leave the scale unchanged.
		if(monPosition == "right") {
			Vector3 scale = transform.localScale;
			scale.x = 1;
			transform.localScale = scale;
		} else if (monPosition == "left") {

			Vector3 scale = transform.localScale;
			scale.x = -1;
			transform.localScale = scale;
		}
	}


	void Update () {
		
		mySprite = gameObject.GetComponent<tk2dSprite>();
		// Copies y into z so depth follows vertical position.
		Vector3 downVector = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.y);
		mySprite.transform.position = downVector;
		
	}
}
