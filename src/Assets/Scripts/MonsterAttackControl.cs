/*
 * Controls a monster that attacks from where it spawns. It loads its stats, shows a spawn effect,
 * and after a random 2.5 to 3 s delay starts its attack animation and a repeating projectile loop.
 * Damage lowers its energy and bar; at zero it stops attacking and plays its death clip, and when
 * the clip ends it pays gold and meat and is destroyed. HideMonsters removes it after a short
 * random delay with no reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterAttackControl : MonoBehaviour {
	public tk2dUIProgressBar monEnergybar;
	tk2dSpriteAnimator anim;
	public int monObjectNum;
	int monLevel;
	long monAttack;
	long monEnergy;
	long monNowEnergy;
	float monSpeedNum;
	long monReward;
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
		monEnergybar.Value = 1;
		StatSetting();
		float randomPositionX = gameObject.transform.position.x;
		float randomPositionY = gameObject.transform.position.y;
		Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY, 0);
		Instantiate(monsterManagerScript.monsterDamageEffect[1], effectPosition, Quaternion.identity);

		// The animation and the attack loop use the same delay so that both begin together.
		float motionSpeed = Random.Range(2.5f, 3.0f);
		Invoke("AttackMotion", motionSpeed);
		Invoke("AttackPlay", motionSpeed);
		monClearCheck = "no";
	}

	void StatSetting(){
		long[] monStatInfo = new long[4];

		monStatInfo = monsterManagerScript.MonsterStatSetting("basic");
		monAttack = monStatInfo[0];
		// The attack speed stat is in tenths of a second, so a stat of 20 waits 2 s between shots.
		monSpeedNum = monStatInfo[1] * 0.1f;
		monEnergy = monStatInfo[2];
		monReward = monStatInfo[3];
		monNowEnergy = monEnergy;
	}

	void AttackPlay(){
		StartCoroutine("MonsterAction");
	}

/// <summary>
/// Loops by restarting itself through AttackPlay. It is started by name, so DeadAction can stop it
/// with StopCoroutine and the same string.
/// </summary>
IEnumerator MonsterAction(){
		if ( defenseStageManagerScript.defensePlayMode == "play" ) {
			float randomPositionX = gameObject.transform.position.x;
			float randomPositionY = gameObject.transform.position.y;
			Vector3 effectPosition = new Vector3(randomPositionX, (randomPositionY + 0.2f ), 0);
			nowAttackObject = Instantiate(monsterManagerScript.monsterAttackObject, effectPosition, Quaternion.identity) as GameObject;
			MonsterAttack_Linear monAttackScript = nowAttackObject.GetComponent<MonsterAttack_Linear>();
			monAttackScript.attackPower = monAttack;
		}

		yield return new WaitForSeconds(monSpeedNum);

		AttackPlay();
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

	void AttackMotion(){
		anim.Play("AttackMon" + monObjectNum.ToString());
	}

	void DeadAction(){
		// Cancels the pending AttackMotion and AttackPlay invokes in case death comes before the
		// start delay ends.
		CancelInvoke();
		StopCoroutine("MonsterAction");
		anim.Play("Mon_dead" + monObjectNum.ToString());
		anim.AnimationCompleted = HitCompleteDelegate;
	}

	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		anim.Stop();
		monsterManagerScript.MonsterAmountCheck();
		MonDestroy();
	}

	void MonDestroy(){
		if ( monClearCheck == "yes" ){
			CoinManager.Instance.AddCoins( monReward );

			// meatSeed is 3 to 8. The magic stat adds that percentage, plus one, and the result is
			// truncated: a seed of 4 with a stat of 50 gives 4 + 2 + 1 = 7 meat.
			int meatSeed = Random.Range(3,9);
			int defMeatSeed = (int)( meatSeed + (meatSeed*( NinjaInfoManager.Instance.magicFinalStat[3] * 0.01f ))  + 1 );
			
			CoinManager.Instance.AddMeats( defMeatSeed );
		}
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Only objects tagged "beem" are handled: each is told to remove itself and a hit effect
		// appears. Energy is not changed in this method.
		if (other.gameObject.CompareTag("beem")){
			other.gameObject.SendMessage("DestroyEffect");
			float randomPositionX = gameObject.transform.position.x;
			float randomPositionY = gameObject.transform.position.y;
			Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY, 0);
			Instantiate(monsterManagerScript.monsterDamageEffect[0], effectPosition, Quaternion.identity);
		}
    }

	
	void HideMonsters(){
		StartCoroutine( HideMonsterAction());
	}

	IEnumerator HideMonsterAction(){
		float randomTime = Random.Range(0.5f, 1.5f);

		yield return new WaitForSeconds(randomTime);
		// monClearCheck stays "no" on this path, so MonDestroy pays no reward.
		anim.Stop();

		float randomPositionX = gameObject.transform.position.x;
		float randomPositionY = gameObject.transform.position.y;
		Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY - 0.2f, 0);
		Instantiate(monsterManagerScript.monsterDamageEffect[1], effectPosition, Quaternion.identity);

		yield return new WaitForSeconds(0.2f);

		MonDestroy();
	}

	void Update () {
		// Copies y into z every frame so that depth follows vertical position.
		tk2dSprite ts = gameObject.GetComponent<tk2dSprite>();
        Vector3 tsv3 = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        ts.transform.position = tsv3;
	}
}
