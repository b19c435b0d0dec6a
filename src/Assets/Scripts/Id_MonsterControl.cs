/*
 * Controls one spawned monster. Start rolls a travel time from monsterStatType, takes energy and
 * reward for the current wave from Id_MonsterManager and tweens the monster left, while
 * projectiles cut its energy through the MonReduceEnergy message. Running out of energy during
 * play credits the kill to NinjaInfoManager and counts it down on InfiniteDefManager, starting the
 * next wave on the last kill; finishing the walk calls GameOver instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class Id_MonsterControl : MonoBehaviour
{
	public tk2dUIProgressBar monEnergybar;
	tk2dSpriteAnimator anim;
	public int monObjectNum;
	public string monsterStatType;

	public string moveType;
	public string moveCondition;

	int monLevel;
	long monEnergy;
	long monNowEnergy;

	float monSpeedNum;

	long monReward;
	string monClearCheck;
	string killCheck;
	string criticalCheck;
	Id_MonsterManager monsterManagerScript;
	InfiniteDefManager infiniteDefManagerScript;

	void Awake ()
	{
		monsterManagerScript = GameObject.Find ("Id_MonsterManager").GetComponent<Id_MonsterManager> ();
		infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager> ();
		moveCondition = "stop";
		// monClearCheck marks a death by damage, and killCheck stops that kill from being credited
		// twice.
		monClearCheck = "no";
		killCheck = "no";
	}

	void Start ()
	{
		monEnergybar.Value = 1;
		StatSetting ();
	}

	//몬스터 스탯설정
	void StatSetting ()
	{
		// monSpeedNum is the tween duration in seconds, so a larger value is slower: fast rolls 22
		// to 25, slow 27 to 31, anything else 24 to 28.
		if (monsterStatType == "fast") {
			monSpeedNum = UnityEngine.Random.Range (22f, 25f);
		} else if (monsterStatType == "slow") {
			monSpeedNum = UnityEngine.Random.Range (27f, 31f);
		} else {
			monSpeedNum = UnityEngine.Random.Range (24f, 28f);
		}

		long[] monStat = new long[3];
		monStat = monsterManagerScript.MonsterStatSetting ();
		// Index 1 holds energy and index 2 the reward, as MonsterStatSetting fills them.
		monEnergy = monStat [1];
		monReward = monStat [2];
		monNowEnergy = monEnergy;

		MonsterMoving ();
	}

	//몬스터 단순이동 명령
	void MonsterMoving ()
	{
		moveCondition = "move";
		// Moves 8 units left, relative to the spawn point, at constant speed; FailDefensePlay runs
		// once the full duration has elapsed.
		transform.gameObject.transform.DOLocalMove (new Vector3 (-8, 0, 0), monSpeedNum)
			.SetEase (Ease.Linear)
			.SetId ("MonMove")
			.OnComplete (FailDefensePlay)
			.SetRelative ();
	}

	void MonReduceEnergy (long attackNum)
	{
		monNowEnergy = monNowEnergy - attackNum;
		if (monNowEnergy <= 0) {
			monClearCheck = "yes";
			MonDestroy ();
		}
		// The bar shows the remaining fraction, e.g. 100 energy hit for 30 leaves 70 and a value
		// of 0.7.
		float energyNum = (float)monNowEnergy / (float)monEnergy;
		monEnergybar.Value = energyNum;
	}

	void FailDefensePlay ()
	{
        monsterManagerScript.GameOver ();
		MonDestroy ();
	}

	void MonDestroy ()
	{
		// A reward is credited only for a damage kill during play, and at most once per monster; a
		// monster that finishes its walk is destroyed without credit.
		if (monClearCheck == "yes" && infiniteDefManagerScript.defenseCondition == "play" && killCheck == "no") {
			NinjaInfoManager.Instance.iDefMonsterKillAmount++;
			infiniteDefManagerScript.monsterAmountNum = infiniteDefManagerScript.monsterAmountNum - 1;
			killCheck = "yes";
			NinjaInfoManager.Instance.iDefReward = NinjaInfoManager.Instance.iDefReward + (int)monReward;
			// The wave ends when the remaining count reaches zero, which starts the next wave.
			if (infiniteDefManagerScript.monsterAmountNum <= 0) {
				monsterManagerScript.WaveStarter ();
			}
		}
		Destroy (gameObject);
	}

	void HideMonsters ()
	{
		// DOTween.Pause by id pauses every tween tagged MonMove, which is the movement of all
		// monsters, not only this one.
		DOTween.Pause ("MonMove");
		StartCoroutine (HideMonsterAction ());
	}

	IEnumerator HideMonsterAction ()
	{
		float randomTime = UnityEngine.Random.Range (0.5f, 1.5f);
		yield return new WaitForSeconds (randomTime);

		float randomPositionX = gameObject.transform.position.x;
		float randomPositionY = gameObject.transform.position.y;
		Vector3 effectPosition = new Vector3 (randomPositionX, randomPositionY - 0.2f, 0);

		Instantiate (monsterManagerScript.monsterDamageEffect, effectPosition, Quaternion.identity);
		yield return new WaitForSeconds (0.2f);
		MonDestroy ();
	}

	void CriticalDamageCheck (string critical)
	{
		if (critical == "yes") {
			float positionX = gameObject.transform.position.x;
			float positionY = gameObject.transform.position.y + 0.3f;
			Vector3 effectPosition = new Vector3 (positionX, positionY, 0);
		}
	}
	// Update is called once per frame
	void Update ()
	{
        // Copies y into z each frame, so depth follows vertical position.
        if (moveType == "walk") {
			tk2dSprite mySprite = gameObject.GetComponent<tk2dSprite> ();
			Vector3 position = new Vector3 (transform.position.x, transform.position.y, transform.position.y);
			mySprite.transform.position = position;
		}
	}
}
