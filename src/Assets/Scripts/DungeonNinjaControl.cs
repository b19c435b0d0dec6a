/*
 * Runs the enemy ninja in the dungeon fight as the counterpart of the hero. Its number comes from
 * the manager's evoNinjaNum and its stats from NinjaInfoManager's dungeon tables, and it fires
 * projectiles at the hero in a repeating coroutine. NinjaReduceEnergy is reached through
 * SendMessage from the hero's attacks, lowers the ninja's energy and reports a win when it runs
 * out. Setting up the ninja also publishes its reward to the manager's dungeonReward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DungeonNinjaControl : MonoBehaviour {

	int nowPlayNinjaNum;
	int ninjaInfoNumCsv;
	tk2dSprite ninjaSprite;
	public tk2dUIProgressBar ninjaEnergybar;
	GameObject nowAttackObject;

	long ninjaPower;
	float attackSpeed;
	long ninjaEnergy;
	long ninjaNowEnergy;
	int ninjaReward;
	string attackSpriteType;
	
	NinjaDungeonManager ninjaDungeonManagerScript;

	// 닌자 설정 초기화
	void Start () {
		ninjaDungeonManagerScript = GameObject.Find("NinjaDungeonManager").GetComponent<NinjaDungeonManager>();
		// The ninja fought is the one after evoNinjaNum, and the stat tables are indexed from
		// evoNinjaNum - 4. With evoNinjaNum 5 this gives sprite ninja6 and table index 1.
		nowPlayNinjaNum = ninjaDungeonManagerScript.evoNinjaNum + 1;
		ninjaInfoNumCsv = ninjaDungeonManagerScript.evoNinjaNum - 4;
		ninjaSprite = GetComponent<tk2dSprite> ();
		ninjaEnergybar.Value = 1.0f;

		// Past the last ninja in the CSV data, only the previous ninja's sprite is shown. No stats
		// are loaded and no attack loop starts.
		if (nowPlayNinjaNum > CsvLoader.Instance.ninjaData.Count) {
			ninjaSprite.SetSprite ("ninja" + (nowPlayNinjaNum - 1).ToString ());
		} else {
			NinjaChracterSetting();
		}
	}
	
	void NinjaChracterSetting () {
		ninjaSprite.SetSprite ("ninja" + nowPlayNinjaNum.ToString ());
		ninjaPower = NinjaInfoManager.Instance.dungeonNinjaAttack[ninjaInfoNumCsv];
		ninjaEnergy = NinjaInfoManager.Instance.dungeonNinjaEnergy[ninjaInfoNumCsv];
		attackSpeed = NinjaInfoManager.Instance.dungeonNinjaSpeed [ninjaInfoNumCsv];
		ninjaReward = NinjaInfoManager.Instance.dungeonNinjaReward [ninjaInfoNumCsv];
		attackSpriteType = NinjaInfoManager.Instance.dungeonNinjaAttackType [ninjaInfoNumCsv];
		ninjaDungeonManagerScript.dungeonReward = ninjaReward;
		ninjaNowEnergy = ninjaEnergy;

		AttackPlay ();
	}

	// 닌자 공격 루틴
	void AttackPlay () {
		// The coroutine is started by its name, so StopCoroutine with the same name can stop it.
		StartCoroutine ("NinjaAttackPlay");
	}

	IEnumerator NinjaAttackPlay () {
				
		if (ninjaDungeonManagerScript.dungeonCondition == "play") {
			// These six types arc and use the parabola prefab; any other type flies straight with
			// the linear prefab. Both kinds get this ninja's power and type before their Start
			// runs.
			if (attackSpriteType == "bomb" || attackSpriteType == "rocket" || attackSpriteType == "vball" || attackSpriteType == "music" || attackSpriteType == "burger" || attackSpriteType == "bball") {
				float attackPositionX = gameObject.transform.position.x;
				float attackPositionY = gameObject.transform.position.y - 0.2f;
				Vector3 attackPosition = new Vector3 (attackPositionX, attackPositionY, 0);
				nowAttackObject = Instantiate (ninjaDungeonManagerScript.attackObject_Parabola, attackPosition, Quaternion.identity);
				DungeonAttackParabola attackScript = nowAttackObject.GetComponent<DungeonAttackParabola> ();
				attackScript.attackPower = ninjaPower;
				attackScript.attackSpriteType = attackSpriteType;
			} else {
				float attackPositionX = gameObject.transform.position.x;
				float attackPositionY = gameObject.transform.position.y - 0.2f;
				Vector3 attackPosition = new Vector3 (attackPositionX, attackPositionY, 0);
				nowAttackObject = Instantiate (ninjaDungeonManagerScript.attackObject_Linear, attackPosition, Quaternion.identity);
				DungeonAttackLinear attackScript = nowAttackObject.GetComponent<DungeonAttackLinear> ();
				attackScript.attackPower = ninjaPower;
				attackScript.attackSpriteType = attackSpriteType;
			}
			ninjaSprite.SetSprite ("ninja" + nowPlayNinjaNum.ToString () + "_1");
			SoundManager.Instance.PlaySound (SoundManager.Instance.ninjaAttack_pvp);
			yield return new WaitForSeconds(0.2f);
			ninjaSprite.SetSprite ("ninja" + nowPlayNinjaNum.ToString ());
		}

		// The wait runs even when the fight is not in play, so the loop keeps polling at the
		// ninja's attack speed.
		yield return new WaitForSeconds(attackSpeed);

		AttackPlay ();
	}

	/// <summary>
	/// Follows the same steps as the hero side: subtract, end the fight once with a win at 0 or
	/// below, show the remaining fraction, then play one of three damage sounds.
	/// </summary>
	void NinjaReduceEnergy (long attackNum) {
		if (ninjaDungeonManagerScript.dungeonCondition == "play") {
			ninjaNowEnergy = ninjaNowEnergy - attackNum;
			if (ninjaNowEnergy <= 0 && ninjaDungeonManagerScript.dungeonCondition == "play") {
				ninjaDungeonManagerScript.dungeonCondition = "stop";
				ninjaDungeonManagerScript.battleResult = "win";
				ninjaDungeonManagerScript.OpenResultPopUp ();
			}
			float tempEnergyNum = (float)ninjaNowEnergy / (float)ninjaEnergy;
			ninjaEnergybar.Value = tempEnergyNum;
			int randomSoundNum = Random.Range (0, 3);
			SoundManager.Instance.PlaySound (SoundManager.Instance.damageSound_pvp [randomSoundNum]);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
