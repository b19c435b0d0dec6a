/*
 * Runs a final boss from arrival to death or escape. On Start it walks left for three seconds and
 * loads its stats two seconds in. When the walk ends it switches the stage to "play" and fires
 * projectiles on a repeating timer. Damage lowers its energy and bar; at zero it plays its death
 * clip, spawns an effect and is destroyed with a ruby or meat reward. BossRun instead clears the
 * characters and sends it running left, which ends the wave as a failure with no reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FinalBossControl : MonoBehaviour {
	public tk2dUIProgressBar bossEnergybar;
	tk2dSpriteAnimator anim;
	public int bossObjectNum;

	int nowSelectedBossNum;
	public string moveCondition;
	int bossLevel;
	long bossAttack;
	long bossEnergy;
	long bossNowEnergy;
	float bossSpeedNum;
	long bossRuby;
	long bossGold;
	string monClearCheck;
	GameObject nowAttackObject;

	DefenseStageManager defenseStageManagerScript;
	MonsterManager monsterManagerScript;

	void Awake () {
		defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
		monsterManagerScript = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	void Start () {
		bossEnergybar.Value = 1;
		// StatSetting runs at 2 s, before the 3 s walk in BossWalk ends and the first attack
		// starts, so the attacks use loaded stats.
		Invoke("StatSetting",2f);
		BossWalk();
		// The flag stays "no" until energy reaches zero, and BossDestroy only pays out on "yes",
		// so the BossRun path gives no reward.
		monClearCheck = "no";
	}

	void StatSetting(){
		long[] bossStatInfo = new long[5];

		//final보스 Lv별 입력.
		if ( defenseStageManagerScript.finalBossNum > 17 && defenseStageManagerScript.finalBossNum <= 35 ){
			nowSelectedBossNum = bossObjectNum + 17;	
		}
		else if ( defenseStageManagerScript.finalBossNum > 35 ){
			nowSelectedBossNum = bossObjectNum + 35;	
		}
		else {
			nowSelectedBossNum = bossObjectNum - 1;
		}
		
		bossStatInfo = monsterManagerScript.FinalBossStatSetting(nowSelectedBossNum);
		bossAttack = bossStatInfo[0];
		// The speed stat is in tenths of a second between attacks, so a stat of 15 gives a 1.5 s
		// wait in BossAttackAction.
		bossSpeedNum = bossStatInfo[1] * 0.1f;
		bossEnergy = bossStatInfo[2];
		bossRuby = bossStatInfo[3];
		bossGold = bossStatInfo[4];
		Debug.Log("bossAttack : "+ bossAttack);
		Debug.Log("bossSpeed : "+ bossSpeedNum);
		Debug.Log("bossEnergy : "+ bossEnergy);
		Debug.Log("bossRuby : "+ bossRuby);
		Debug.Log("bossGold : "+ bossGold);
		bossNowEnergy = bossEnergy;
	}

	void AttackPlay(){
		StartCoroutine("BossAttackAction");
	}

/// <summary>
/// Spawns a projectile 0.2 units above the boss only while the stage is in "play". It then waits
/// bossSpeedNum seconds and restarts itself through AttackPlay, so the loop runs until the object
/// is destroyed.
/// </summary>
IEnumerator BossAttackAction(){
		if ( defenseStageManagerScript.defensePlayMode == "play" ) {
			float randomPositionX = gameObject.transform.position.x;
			float randomPositionY = gameObject.transform.position.y;
			Vector3 effectPosition = new Vector3(randomPositionX, (randomPositionY + 0.2f ), 0);
			nowAttackObject = Instantiate(monsterManagerScript.monsterAttackObject, effectPosition, Quaternion.identity) as GameObject;
			MonsterAttack_Linear monAttackScript = nowAttackObject.GetComponent<MonsterAttack_Linear>();
			monAttackScript.attackPower = bossAttack;
		}

		yield return new WaitForSeconds(bossSpeedNum);

		AttackPlay();
	}


	void BossWalk(){
		// Moves 2.4 units left of the current local position at constant speed; the id lets other
		// code address this tween by name.
		transform.DOLocalMove(new Vector3(-2.4f, 0f ), 3f).SetEase(Ease.Linear).SetRelative().SetId("BossWalk").OnComplete (BossAttack);
	}

	void BossAttack(){
		defenseStageManagerScript.defensePlayMode = "play";
		AttackPlay();
		anim.Play("FinalBossAttack" + bossObjectNum.ToString());
	}

	public void BossRun(){
		defenseStageManagerScript.DestroyCharacters();
		anim.Play("FinalBossWalk" + bossObjectNum.ToString());
		// A longer run of 7.3 units over 6 s; on arrival the wave is reported as failed and the
		// boss is removed.
		transform.DOLocalMove(new Vector3(-7.3f, 0f ), 6f).SetEase(Ease.Linear).SetRelative().SetId("BossRun").OnComplete (DefenseFailAction);
	}

	void BossDead(){
		anim.Play("FinalBossDead" + bossObjectNum.ToString());
		// The handler fires when the death clip ends, so the effect, reward and destroy all wait
		// for the animation.
		anim.AnimationCompleted = HitCompleteDelegate;
	}

	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		anim.Stop();
		monsterManagerScript.MonsterAmountCheck();
		StartCoroutine(BossDeadAction());
	}

	void DefenseFailAction(){
		defenseStageManagerScript.WaveManage("fail");
		BossDestroy();
	}

	void BossDestroy(){
		if ( monClearCheck == "yes" ){
			
			int clearStageRecord = StatController.instance.GetPrefsInt("ClearStageRecord");

			// A ruby reward is paid when the saved ClearStageRecord is not above the current stage
			// number. Otherwise the gold stat is scaled by growthNum and added as meat, so 100
			// gold with growthNum 3 gives 300 meat.
			if ( clearStageRecord <= defenseStageManagerScript.stageNumNow ) {
				CoinManager.Instance.AddRubys( bossRuby );
				monsterManagerScript.CoinObjectStart("ruby");
			}
			else {
				bossGold = bossGold * defenseStageManagerScript.growthNum;
				CoinManager.Instance.AddMeats( bossGold );
				monsterManagerScript.CoinObjectStart("meat");
			}
		}
		Destroy(gameObject);
	}

	IEnumerator BossDeadAction(){
		float randomPositionX = gameObject.transform.position.x;
		float randomPositionY = gameObject.transform.position.y;
		Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY - 0.2f, 0);
		Instantiate(monsterManagerScript.monsterDamageEffect[1], effectPosition, Quaternion.identity);

		yield return new WaitForSeconds(0.2f);

		BossDestroy();
	}

	void MonReduceEnergy(long attackNum){
		// Energy may drop below zero. The bar shows the remaining fraction, so 250 of 1000 sets it
		// to 0.25.
		bossNowEnergy = bossNowEnergy - attackNum;
		if ( bossNowEnergy <= 0 ){
			monClearCheck = "yes";
			BossDead();
		}
		float energyNum = (float)bossNowEnergy/(float)bossEnergy;
		bossEnergybar.Value = energyNum;
	}

	void CriticalDamageCheck(string critical){
		// The critical icon appears 0.3 units above the boss, and only when the flag string is
		// "yes".
		if ( critical == "yes" ){
			float criticalIconPosX = gameObject.transform.position.x;
			float criticalIconPosY = gameObject.transform.position.y + 0.3f;
			Vector3 criticalIconPos = new Vector3(criticalIconPosX , criticalIconPosY , 0 );  
			Instantiate(monsterManagerScript.criticalIcon, criticalIconPos, Quaternion.identity);
		}
	}

	void Update () {
		// Copies y into z every frame so that depth follows vertical position.
		tk2dSprite ts = gameObject.GetComponent<tk2dSprite>();
        Vector3 tsv3 = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        ts.transform.position = tsv3;
	}
}
