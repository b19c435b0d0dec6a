/*
 * Controls a monster that walks across the lane toward the defenders. Start rolls its walking time
 * by type, loads its stats with extra stage-based energy, and tweens it 8 units left. If it
 * arrives, the stage is told of a failure. If its energy reaches zero, it plays its death clip
 * and, once that ends, pays coins and meat scaled by growthNum. HideMonsters pauses the walk and
 * removes the monster without reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MonsterControl : MonoBehaviour {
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
	long monMeat;
	string monClearCheck;
	string criticalCheck;
	
	DefenseStageManager defenseStageManagerScript;
	MonsterManager monsterManagerScript;

	void Awake () {
		defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
		monsterManagerScript = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();
		anim = GetComponent<tk2dSpriteAnimator>();
		// Both flags are set in Awake so they hold before Start runs or any damage arrives.
		moveCondition = "stop";
		monClearCheck = "no";
	}


	void Start () {
		monEnergybar.Value = 1;
		StatSetting();
	}


	void StatSetting(){
		
		// monSpeedNum is the number of seconds the full walk takes, so a larger value is slower.
		// "fast" takes 17 to 21 s, "slow" 26 to 31 s, and any other type 22 to 27 s.
		if ( monsterStatType == "fast" ){
			monSpeedNum = Random.Range(17.0f, 21.0f);
		}
		else if ( monsterStatType == "slow" ){
			monSpeedNum = Random.Range(26.0f, 31.0f);			
		}
		else {
			monSpeedNum = Random.Range(22.0f, 27.0f);
		}

		long[] monStatInfo = new long[4];

		monStatInfo = monsterManagerScript.MonsterStatSetting("basic");
		long baseEnergy = monStatInfo[2];
		
		//몬스터마다 추가 에너지 생성
		int addEnergy = 0;
		int energySeed = defenseStageManagerScript.stageNumNow;        
        // Extra energy grows with the stage number: stage 50 adds 0 to 99, stage 300 adds 100 to
        // 999, stage 600 adds 1000 to 9999, and stage 10 or lower adds none.
        if ( energySeed > 10 && energySeed <= 100 ){
			addEnergy = Random.Range(0, 100);
		}
		else if ( energySeed > 100 && energySeed <= 500 ){
			addEnergy = Random.Range(100, 1000);
		}
		else if ( energySeed > 500 ){
			addEnergy = Random.Range(1000, 10000);
		}
		monEnergy = baseEnergy + addEnergy;
		
		monReward = monStatInfo[3];
		monMeat = monStatInfo[4];
		monNowEnergy = monEnergy;

		MonsterMoving();
	}

	void MonsterMoving(){
		moveCondition = "move";
		// A relative move from the current local position at constant speed. The shared id lets
		// HideMonsters pause these tweens by name.
		transform.DOLocalMove(new Vector3(-8, 0f ), monSpeedNum).SetEase(Ease.Linear).SetRelative().SetId("MonMove").OnComplete(FailDefensePlay);
	}

	void MonReduceEnergy(long attackNum){
		monNowEnergy = monNowEnergy - attackNum;
		// The "no" check makes the death path run once, even if more hits arrive while the death
		// clip plays.
		if ( monNowEnergy <= 0 && monClearCheck == "no" ){
			monClearCheck = "yes";
			DeadAction();
		}
		float energyNum = (float)monNowEnergy/(float)monEnergy;
		monEnergybar.Value = energyNum;
	}

	void CriticalDamageCheck(string critical){
		if ( critical == "yes" ){
			float criticalIconPosX = gameObject.transform.position.x;
			float criticalIconPosY = gameObject.transform.position.y + 0.3f;
			Vector3 criticalIconPos = new Vector3(criticalIconPosX , criticalIconPosY , 0 );  
			Instantiate(monsterManagerScript.criticalIcon, criticalIconPos, Quaternion.identity);
		}
	}

	void DeadAction(){
		anim.Play("Mon_dead" + monObjectNum.ToString());
		anim.AnimationCompleted = HitCompleteDelegate;
	}

	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		anim.Stop();
		monsterManagerScript.MonsterAmountCheck();
		MonDestroy();
	}

	void FailDefensePlay(){
		// monClearCheck is still "no" here, so MonDestroy removes the monster without paying
		// anything.
		defenseStageManagerScript.StageClearCheck("fail");
		MonDestroy();
	}

	void HideMonsters(){
		// DOTween.Pause by id pauses every tween with that id, not only this monster's.
		DOTween.Pause("MonMove");
		StartCoroutine( HideMonsterAction());
	}

	IEnumerator HideMonsterAction(){
		float randomTime = Random.Range(0.5f, 1.5f);

		yield return new WaitForSeconds(randomTime);

		float randomPositionX = gameObject.transform.position.x;
		float randomPositionY = gameObject.transform.position.y;
		Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY - 0.2f, 0);
		Instantiate(monsterManagerScript.monsterDamageEffect[1], effectPosition, Quaternion.identity);

		yield return new WaitForSeconds(0.2f);

		MonDestroy();
	}

	void MonDestroy(){
		if ( monClearCheck == "yes" ){
			// Rewards are multiplied by growthNum only at payout, so 20 coins with growthNum 2
			// gives 40.
			monReward = monReward * defenseStageManagerScript.growthNum;
			monMeat = monMeat * defenseStageManagerScript.growthNum;
			CoinManager.Instance.AddCoins( monReward );
			CoinManager.Instance.AddMeats( monMeat );
		}
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag("beem")){
			other.gameObject.SendMessage("DestroyEffect");
			float randomPositionX = gameObject.transform.position.x;
			float randomPositionY = gameObject.transform.position.y;
			Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY, 0);
			Instantiate(monsterManagerScript.monsterDamageEffect[0], effectPosition, Quaternion.identity);
		}
    }

	void Update () {
		// Only walking monsters get the depth update that copies y into z.
		if ( moveType == "walk" ){
			tk2dSprite ts = gameObject.GetComponent<tk2dSprite>();
        	Vector3 tsv3 = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        	ts.transform.position = tsv3;	
		}
	}
}
