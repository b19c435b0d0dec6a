/*
 * Runs the wave loop. Awake copies per-wave columns from CsvLoader into arrays; Start opens wave
 * 1, and each later wave is opened by WaveStarter when Id_MonsterControl reports that the last
 * kill brought InfiniteDefManager.monsterAmountNum to zero. Every wave spawns one boss at once and
 * a staggered stream of regular monsters under monsterGroup. Monsters fetch their stats through
 * MonsterStatSetting, indexed by the wave number mirrored on InfiniteDefManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Id_MonsterManager : MonoBehaviour
{
	public GameObject[] monsterUnit_basic;
	public GameObject[] monsterUnit_attack;
	public GameObject[] monsterUnit_boss;

	public GameObject monsterAttackObject;
	public GameObject monsterDamageEffect;

	public long[] idMonAttack;
	public long[] idMonEnergy;
	public long[] idBossEnergy;
	public int[] idMonReward;

	public int[] waveData;


	IEnumerator waveCououtine;
	IEnumerator monsterCououtine;
	int nowWaveNum;
	public GameObject monsterGroup;
	InfiniteDefManager infiniteDefManagerScript;

	void Awake ()
	{
		infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager> ();
		// The tables are filled in Awake so they exist before any monster's Start asks for stats.
		CSVDataLoad ();
	}

	void Start ()
	{
		nowWaveNum = 0;
		WaveStarter ();
	}

	public void WaveStarter ()
	{
		nowWaveNum++;
		// The wave number is 1-based and mirrored onto InfiniteDefManager, where
		// MonsterStatSetting and BossStatSetting read it back.
		infiniteDefManagerScript.nowWaveNum = nowWaveNum;

		// Going past maxWaveNum ends the run through GameOver instead of spawning.
		if (nowWaveNum > infiniteDefManagerScript.maxWaveNum) {
			GameOver ();
			return;
		}

		infiniteDefManagerScript.NowWaveLabelRefresh ();

		// Wave 3 reads waveData[2]; the count also seeds monsterAmountNum, which monster kills
		// count down.
		int monAmount = waveData[nowWaveNum - 1];
		infiniteDefManagerScript.monsterAmountNum = monAmount;

		monsterCououtine = MonsterWaveSetting (monAmount);
		StartCoroutine (monsterCououtine);
		// The boss spawns immediately, alongside the staggered regular monsters.
		BossInstantiate ();
	}

	void BossInstantiate ()
	{
		int ranMon = UnityEngine.Random.Range (0, monsterUnit_boss.Length);

		float monPositionX = UnityEngine.Random.Range (4.2f, 4.3f);
		float monPositionY = UnityEngine.Random.Range (3.0f, 3.3f);
		Vector3 monPosition = new Vector3 (monPositionX, monPositionY, 0);

		GameObject spawnMonster = Instantiate (monsterUnit_boss [ranMon]);
		spawnMonster.transform.parent = monsterGroup.transform;
		spawnMonster.transform.localPosition = monPosition;
		// A negative x scale mirrors the sprite horizontally.
		spawnMonster.transform.localScale = new Vector3 (-1, 1, 0);
	}

	IEnumerator MonsterWaveSetting (int monAmount)
	{
		int count = 0;
		// The do-while spawns at least one monster even when monAmount is zero or less.
		do {
			int ranMon = UnityEngine.Random.Range (0, 10);

			// Random.Range(0, 10) returns 0 to 9, so 8 spawns in 10 are basic units at the far
			// edge and 2 in 10 are attack units placed closer, at x 1.2 to 3.1.
			if (ranMon >= 2) {
				int ranMon_basic = UnityEngine.Random.Range (0, monsterUnit_basic.Length);

				float monPositionX = UnityEngine.Random.Range (4.2f, 4.3f);
				float monPositionY = UnityEngine.Random.Range (2.5f, 3.0f);
				Vector3 monPosition = new Vector3 (monPositionX, monPositionY, 0);

				GameObject spawnMonster = Instantiate (monsterUnit_basic [ranMon_basic]);
				spawnMonster.transform.parent = monsterGroup.transform;
				spawnMonster.transform.localPosition = monPosition;
				spawnMonster.transform.localScale = new Vector3 (-1, 1, 0);
			} else {
				int ranMon_attack = UnityEngine.Random.Range (0, monsterUnit_attack.Length);

				float monPositionX = UnityEngine.Random.Range (1.2f, 3.1f);
				float monPositionY = UnityEngine.Random.Range (2.5f, 3.0f);
				Vector3 monPosition = new Vector3 (monPositionX, monPositionY, 0);

				GameObject spawnMonster = Instantiate (monsterUnit_attack [ranMon_attack]);
				spawnMonster.transform.parent = monsterGroup.transform;
				spawnMonster.transform.localPosition = monPosition;
				spawnMonster.transform.localScale = new Vector3 (-1, 1, 0);
			}

			count++;
			// Waits 0.2 to 1 second between spawns.
			float randomTime = UnityEngine.Random.Range (0.2f, 1f);
			yield return new WaitForSeconds (randomTime);
		} while (count < monAmount);
	}

	public long[] MonsterStatSetting ()
	{

		long[] monStat = new long[3];

		int nowWaveNum = infiniteDefManagerScript.nowWaveNum;
		// Slots are 0 attack, 1 energy and 2 reward, each taken from the row for the current wave.
		monStat [0] = idMonAttack [nowWaveNum - 1];
		monStat [1] = idMonEnergy [nowWaveNum - 1];
		monStat [2] = idMonReward [nowWaveNum - 1];

		return monStat;
	}

	public long[] BossStatSetting ()
	{

		long[] bossStat = new long[3];

		int nowWaveNum = infiniteDefManagerScript.nowWaveNum;

		bossStat [0] = idBossEnergy [nowWaveNum - 1];
		// The boss reward is double the wave reward, e.g. 50 becomes 100; slot 2 stays 0.
		bossStat [1] = idMonReward [nowWaveNum - 1] * 2;

		return bossStat;
	}

	public void GameOver ()
	{
        // Reached both when the waves run out and when a monster completes its walk.
        infiniteDefManagerScript.DefenseResultAction ();
	}

	void CSVDataLoad ()
	{
		int maxDataCount = CsvLoader.Instance.idmoninfoData.Count;

		idMonAttack = new long[maxDataCount];
		for (int i=0; i<maxDataCount; i++) {
			idMonAttack [i] = long.Parse (CsvLoader.Instance.idmoninfoData [i] ["MonPower"].ToString ());
		}

		idMonEnergy = new long[maxDataCount];
		for (int i=0; i<maxDataCount; i++) {
			idMonEnergy [i] = long.Parse (CsvLoader.Instance.idmoninfoData [i] ["MonEnergy"].ToString ());
		}

		idBossEnergy = new long[maxDataCount];
		for (int i=0; i<maxDataCount; i++) {
			idBossEnergy [i] = long.Parse (CsvLoader.Instance.idmoninfoData [i] ["BossEnergy"].ToString ());
		}

		idMonReward = new int[maxDataCount];
		for (int i=0; i<maxDataCount; i++) {
			// MonReward and WaveData are unboxed with a direct int cast, so the loader must
			// already store them as int, unlike the columns above, which are parsed from strings.
			idMonReward [i] = (int)CsvLoader.Instance.idmoninfoData [i] ["MonReward"];
		}

		waveData = new int[maxDataCount];
		for (int i=0; i<maxDataCount; i++) {
			waveData [i] = (int)CsvLoader.Instance.idmoninfoData [i] ["WaveData"];
		}
	}
	// Update is called once per frame
	void Update ()
	{

	}
}
