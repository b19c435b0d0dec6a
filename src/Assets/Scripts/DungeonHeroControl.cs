/*
 * Runs the player's hero in the dungeon fight. It chooses the hero from the leader setting, loads
 * its stats, fires attacks at the ninja in a repeating coroutine and takes damage from ninja
 * projectiles. Start has to run first, because it resolves the manager and the hero id and type
 * that HeroAttackPlay branches on. The attack loop and HeroReduceEnergy both check the manager's
 * shared dungeonCondition. HeroReduceEnergy is reached through SendMessage from ninja projectiles,
 * and it is what sets that condition to stop and reports a loss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class DungeonHeroControl : MonoBehaviour {

	tk2dSprite heroSprite;
	public int heroIdNum;
	public string heroType;

	public tk2dUIProgressBar heroEnergybar;
	GameObject nowAttackObject;

	float attackSpeed;

	long heroPower;
	int heroLevel;
	long heroEnergy;
	long heroNowEnergy;
	long heroSkill;
	long criticalNum;
	long avoidNum;
	
	NinjaDungeonManager ninjaDungeonManagerScript;

	// Use this for initialization
	void Start () {

		ninjaDungeonManagerScript = GameObject.Find("NinjaDungeonManager").GetComponent<NinjaDungeonManager>();
		heroSprite = GetComponent<tk2dSprite> ();
		heroEnergybar.Value = 1.0f;
		// A leader number of 0 falls back to hero 1. Only ids 1 to 4 get a heroType, and heroType
		// selects the attack branch in HeroAttackPlay.
		if(NinjaInfoManager.Instance.leaderHeroNum == 0)
		{
			heroIdNum = 1;
		}
		else
		{
			heroIdNum = NinjaInfoManager.Instance.leaderHeroNum;
		}
		if (heroIdNum == 1) {
			heroType = "angel";
		} else if (heroIdNum == 2) {
			heroType = "shiro";
		} else if (heroIdNum == 3) {
			heroType = "dgirl";
		} else if (heroIdNum == 4) {
			heroType = "kaname";
		}

		HeroObjectSetting();
	}


	void HeroObjectSetting () {
		heroSprite.SetSprite ("hero" + heroIdNum.ToString ());
		long[] heroAbilityArr = new long[6];
		heroAbilityArr = NinjaInfoManager.Instance.HeroStatSetting (heroIdNum);
		heroPower = heroAbilityArr [0];
		heroEnergy = heroAbilityArr [2];
		// Stat slot 0 is power and slot 2 is energy. Slot 1 is scaled by 0.1 to give the seconds
		// between attacks, so 15 gives a 1.5 s wait.
		attackSpeed = heroAbilityArr [1] * 0.1f;
		heroNowEnergy = heroEnergy;

		AttackPlay ();
		
	}

	// 영웅 공격 루틴
	void AttackPlay () {
		StartCoroutine (HeroAttackPlay());
	}

	/// <summary>
	/// Each pass fires once if the fight is in play, waits attackSpeed, then starts a fresh copy of
	/// itself and ends. The loop therefore keeps polling while the condition is not play.
	/// </summary>
	IEnumerator HeroAttackPlay () {
		
		if (ninjaDungeonManagerScript.dungeonCondition == "play") {
			if (heroType == "angel") {
				float attackPositionX = gameObject.transform.position.x;
				float attackPositionY = gameObject.transform.position.y - 0.1f;
				Vector3 attackPosition = new Vector3 (attackPositionX, attackPositionY, 0);
				nowAttackObject =Instantiate (ninjaDungeonManagerScript.heroAttackObject[0], attackPosition, Quaternion.identity);
			} else if (heroType == "shiro") {
				float attackPositionX = gameObject.transform.position.x + 0.1f;
				float attackPositionY = gameObject.transform.position.y + 0.1f;
				Vector3 attackPosition = new Vector3 (attackPositionX, attackPositionY, 0);
				nowAttackObject = Instantiate (ninjaDungeonManagerScript.heroAttackObject[1], attackPosition, Quaternion.identity);
				DungeonHeroAttack heroAttackScript1 = nowAttackObject.GetComponent<DungeonHeroAttack> ();
				heroAttackScript1.attackPower = heroPower;
				heroAttackScript1.heroName = heroType;
				yield return new WaitForSeconds(0.1f);
				attackPositionX = gameObject.transform.position.x - 0.2f;
				attackPositionY = gameObject.transform.position.y + 0.1f;
				attackPosition =  new Vector3 (attackPositionX, attackPositionY, 0);
				nowAttackObject =Instantiate (ninjaDungeonManagerScript.heroAttackObject[1], attackPosition, Quaternion.identity);
			} else if (heroType == "dgirl") {
				float attackPositionX = gameObject.transform.position.x;
				float attackPositionY = gameObject.transform.position.y - 0.1f;
				Vector3 attackPosition = new Vector3 (attackPositionX, attackPositionY, 0);
				nowAttackObject =Instantiate (ninjaDungeonManagerScript.heroAttackObject[2], attackPosition, Quaternion.identity);
			} else if (heroType == "kaname") {
				float attackPositionX = gameObject.transform.position.x;
				float attackPositionY = gameObject.transform.position.y - 0.1f;
				Vector3 attackPosition = new Vector3(attackPositionX, attackPositionY,0);
				nowAttackObject =Instantiate (ninjaDungeonManagerScript.heroAttackObject[3], attackPosition, Quaternion.identity);
			}

			DungeonHeroAttack heroAttackScript = nowAttackObject.GetComponent<DungeonHeroAttack> ();
			heroAttackScript.attackPower = heroPower;
			heroAttackScript.heroName = heroType;
			// The _1 sprite is shown for 0.2 s as the attack pose, then the idle sprite returns.
			heroSprite.SetSprite ("hero" + heroIdNum.ToString () + "_1");
			SoundManager.Instance.PlaySound (SoundManager.Instance.ninjaAttack_pvp);
			yield return new WaitForSeconds(0.2f);
			heroSprite.SetSprite ("hero" + heroIdNum.ToString ());
		}

		yield return new WaitForSeconds(attackSpeed);

		StartCoroutine (HeroAttackPlay ());
	}

	/// <summary>
	/// Subtracts the hit and ends the fight as a loss the first time energy reaches 0 or below. It
	/// then sets the bar to the remaining fraction: 100 energy hit for 30 leaves 70 and a bar of
	/// 0.7.
	/// </summary>
	void HeroReduceEnergy (long attackNum) {
		if (ninjaDungeonManagerScript.dungeonCondition == "play") {
			heroNowEnergy = heroNowEnergy - attackNum;
			if (heroNowEnergy <= 0 && ninjaDungeonManagerScript.dungeonCondition == "play") {
				ninjaDungeonManagerScript.dungeonCondition = "stop";
				ninjaDungeonManagerScript.battleResult = "lose";
				ninjaDungeonManagerScript.OpenResultPopUp ();
			}
			float tempEnergyNum = (float)heroNowEnergy / (float)heroEnergy;
			heroEnergybar.Value = tempEnergyNum;
			// The integer range gives 0, 1 or 2, so damageSound_pvp needs at least three clips.
			int randomSoundNum = Random.Range (0, 3);
			SoundManager.Instance.PlaySound (SoundManager.Instance.damageSound_pvp [randomSoundNum]);
		}
	}

	
	// Update is called once per frame
	void Update () {
		
	}
}
