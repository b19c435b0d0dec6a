/*
 * Runs one boss enemy. On start it takes its energy and reward from Id_MonsterManager, fills its
 * health bar and moves itself left across the field. Hero hits lower its energy through
 * MonReduceEnergy. A kill adds to NinjaInfoManager's count and reward, while finishing the walk
 * ends the game.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Id_BossControl : MonoBehaviour {

	public tk2dUIProgressBar			monEnergybar;

	private tk2dSpriteAnimator			anim;

	public int							monObjectNum;

	public string						moveType;

	public string						moveCondition;

	// bossStat
	private int							bossLevel;

	private long						bossAttack;

	private long						bossEnergy;

	private long						bossNowEnergy;

	private float						bossSpeedNum;

	private	long						bossReward;

	private string						monClearCheck;

	private string						killCheck;

	private string						criticalCheck;

	private Id_MonsterManager			monsterManagerScript;

	private InfiniteDefManager			infiniteDefManagerScript;




	/// <summary>
	/// Finds both managers by object name, so the scene needs objects named exactly
	/// "Id_MonsterManager" and "InfiniteDefManager".
	/// </summary>
	void Awake () {

		monsterManagerScript = GameObject.Find ("Id_MonsterManager").GetComponent<Id_MonsterManager>();

		infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager>();

		moveCondition = "stop";

		monClearCheck = "no";

		killCheck = "no";
	}



	// Use this for initialization
	void Start () {

		monEnergybar.Value = 1.0f;

		StatSetting ();
	}



	void StatSetting () {

		long[]  result = new long[2];

		// Element 0 is the starting energy and element 1 the reward.
		result = monsterManagerScript.BossStatSetting();

		bossEnergy = result[0];

		bossReward = result[1];

		bossNowEnergy = bossEnergy;

			
		MonsterMoving();
	}



	void MonsterMoving () {

		moveCondition = "move";

		float moveGo = Random.Range (26f, 34f);

		// Moves 8.4 units left of the current local position at constant speed over 26 to 34
		// seconds. The "MonMove" id lets HideMonsters pause every tween tagged with it.
		transform.DOLocalMove (new Vector3 (-8.4f, 0, 0), moveGo).SetEase (Ease.Linear).SetId ("MonMove").SetRelative (true).OnComplete(FailDefensePlay);
	}



	void MonReduceEnergy (long attackNum) {	// 미니언 에너지 감축
		bossNowEnergy = bossNowEnergy - attackNum;

		// Unity's Destroy is deferred, so the bar update below still runs on the killing hit. For
		// example, 1000 energy hit for 250 leaves the bar at 0.75.
		if(bossNowEnergy <= 0) {
			monClearCheck = "yes";
			MonDestroy();
		}

		float reduceEnergyNum = (float)bossNowEnergy / (float)bossEnergy;

		monEnergybar.Value = reduceEnergyNum;
	}



	void FailDefensePlay () {

		monsterManagerScript.GameOver ();

		MonDestroy ();
	}



	void MonDestroy() {

		// Only a death from damage during play counts, and killCheck keeps a second call from
		// counting the same boss again.
		if(monClearCheck == "yes" && infiniteDefManagerScript.defenseCondition == "play" && killCheck == "no") {

			NinjaInfoManager.Instance.iDefMonsterKillAmount += 1;

			infiniteDefManagerScript.monsterAmountNum -= 1;

			killCheck = "yes";

			NinjaInfoManager.Instance.iDefReward +=  (int)bossReward;

			// Killing the last counted monster asks the manager for the next wave.
			if(infiniteDefManagerScript.monsterAmountNum <= 0) {

				monsterManagerScript.WaveStarter();
			}

		}

		Destroy (gameObject);
	}



	void HideMonsters () {

		DOTween.Pause ("MonMove");
		
		StartCoroutine(HideMonsterAction());

	}



	IEnumerator HideMonsterAction () {

		float randomTime = Random.Range (0.5f, 1.5f);

		yield return new WaitForSeconds(randomTime);


		float randomPositionX = (gameObject.transform.position.x);
		float randomPositionY = (gameObject.transform.position.y);

		Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY - 0.2f, 0f);

		Instantiate(monsterManagerScript.monsterDamageEffect, effectPosition, Quaternion.identity);

		yield return new WaitForSeconds(0.2f);


        MonDestroy ();
	}



	void CriticalDamageCheck (string critical) {

		if(critical == "yes") {

			float randomPositionX = (gameObject.transform.position.x);
			float randomPositionY = (gameObject.transform.position.y + 0.3f);

			Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY, 0f);
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Copies y into z so the sprite's depth follows its height while walking.
		if (moveType == "walk") {
			tk2dSprite mySprite = gameObject.GetComponent<tk2dSprite>();
			Vector3 downVector = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.y);
			mySprite.transform.position = downVector;	
		}
	}

}
