/*
 * Drives one boss enemy on the defense stage, from its walk-in and timed attack loop to taking
 * damage, dying or breaking through. Start begins a three-second walk tween that ends in
 * BossAttack. StatSetting, delayed two seconds, copies the stats from MonsterManager before that
 * walk ends. Damage arrives through MonReduceEnergy, which lowers the energy bar and plays the
 * death clip when energy runs out. BossDestroy pays a ruby or meat reward only when monClearCheck
 * was set by a kill.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class BossControl : MonoBehaviour {

	public tk2dUIProgressBar bossEnergybar; //에너지 게이지바
	private tk2dSpriteAnimator anim;//애니메이션 재생

	public int bossObjectNum; //몬스터 정보 번호
	public string moveCondition; //몬스터 이동 조건

	//보스몹 수식 테이블 수치(스테이지 별 정해진 수치)
	private int bossLevel;
	/// <summary>
	/// Stats come from MonsterManager in StatSetting; they stay zero for the first two seconds
	/// after Start.
	/// </summary>
	private long bossAttack;
	private long bossEnergy;
	private long bossNowEnergy;
	private float bossSpeedNum;
	private long bossRuby;
	private long bossGold;

	/// <summary>
	/// "yes" only after energy reaches zero in MonReduceEnergy, and it gates the reward in
	/// BossDestroy.
	/// </summary>
	private string monClearCheck;
	
	private GameObject nowAttackObject;
	private DefenseStageManager defenseStageManagerScript;
	private MonsterManager monsterManagerScript;


	void Awake(){
		defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
		monsterManagerScript = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	// Use this for initialization
	void Start () {
		// The bar runs from 1 (full) down to 0 as bossNowEnergy falls against bossEnergy.
		bossEnergybar.Value = 1f;
		// Delayed two seconds so it finishes before the three-second walk in BossWalk, and the
		// first attack already uses the real attack power and interval.
		Invoke("StatSetting", 2f);
		BossWalk();
		monClearCheck = "no";
	}

	/// <summary>
	/// Array order from BossStatSetting is attack, speed, energy, ruby, gold.
	/// </summary>
	private void StatSetting(){
		long[] tempStat = new long[5];

		//공격력, 속도,에너지,루비,골드 보스의 경우도 몬스터 매니저에서 셋팅하도록
		tempStat = monsterManagerScript.BossStatSetting("basic");

		bossAttack = tempStat[0];
		// The speed value is scaled to seconds between attacks; a stored 15 gives 1.5 seconds.
		bossSpeedNum = tempStat[1] * 0.1f;
		bossEnergy = tempStat[2];
		bossRuby = tempStat[3];
		bossGold = tempStat[4];
		
		// Current energy starts full, so the first hit in MonReduceEnergy measures against the
		// whole pool.
		bossNowEnergy = bossEnergy;
	}
	
	private void AttackPlay(){
		StartCoroutine("BossAttackAction");
	}

	/// <summary>
	/// Attack loop: it spawns a projectile only while the stage mode is "play", then waits
	/// bossSpeedNum and restarts itself through AttackPlay. It keeps cycling even while not in play
	/// mode.
	/// </summary>
	IEnumerator BossAttackAction(){
		if(defenseStageManagerScript.defensePlayMode == "play"){
			float attackX = gameObject.transform.position.x;
			float attackY = gameObject.transform.position.y;
			// The projectile appears 0.2 units above the boss's position.
			UnityEngine.Vector3 attackPosition = new UnityEngine.Vector3((attackX), (attackY+0.2f), 0);
			nowAttackObject = Instantiate(monsterManagerScript.monsterAttackObject, attackPosition, UnityEngine.Quaternion.identity) as GameObject;
			MonsterAttack_Linear attackDataScript = nowAttackObject.GetComponent<MonsterAttack_Linear>();
			attackDataScript.attackPower = bossAttack;
		}
		yield return new WaitForSeconds(bossSpeedNum);
		AttackPlay();
	}

	/// <summary>
	/// Called by DefenseStageManager when the stage is lost against a boss: the heroes are cleared
	/// and the boss walks 7.3 units left over five seconds before the fail is reported.
	/// </summary>
	public void BossRun(){
		defenseStageManagerScript.DestroyCharacters();
		anim.Play("BossWalk"+bossObjectNum.ToString());
		gameObject.transform.DOLocalMove(new UnityEngine.Vector3(-7.3f, 0f, 0f), 5f, false).SetRelative().SetEase(Ease.Linear).SetId("BossRun").OnComplete(DefenseFailAction);
	}
	
	private void BossWalk(){
		// Relative, linear 2.4-unit move left over three seconds, after which the boss starts
		// attacking.
		gameObject.transform.DOLocalMove(new UnityEngine.Vector3(-2.4f, 0f, 0f), 3f, false).SetRelative().SetEase(Ease.Linear).SetId("BossWalk").OnComplete(BossAttack);
	}
	
	private void BossAttack(){
		// Setting the shared mode to "play" here is what lets BossAttackAction spawn projectiles.
		defenseStageManagerScript.defensePlayMode = "play";
		AttackPlay();
		anim.Play("BossAttack"+bossObjectNum.ToString());
	}

	private void BossDead(){
		anim.Play("BossDead"+bossObjectNum.ToString());
		// The completion callback runs once the death clip ends, then counts monsters and removes
		// the boss.
		anim.AnimationCompleted = HitCompleteDelegate;
	}
	
	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		anim.Stop();
		monsterManagerScript.MonsterAmountCheck();
		StartCoroutine(BossDeadAction());
	}

	private void DefenseFailAction(){
		defenseStageManagerScript.WaveManage("fail");
		BossDestroy();
	}

	private void BossDestroy(){
		//몹을 깨서 넘기는 경우라면 코인 뿌려주는 것 처리
		if(monClearCheck == "yes"){
			//코인 뿌리는 액션
			int stageClearNum = StatController.instance.GetPrefsInt("ClearStageRecord");
			// Ruby is paid when the stage is at or past the saved clear record. A replay of an
			// older stage pays meat instead, multiplied by growthNum: 500 gold with growthNum 2
			// adds 1000.
			if(stageClearNum <= defenseStageManagerScript.stageNumNow){
				CoinManager.Instance.AddRubys(bossRuby);
				monsterManagerScript.CoinObjectStart("ruby");
			}else{
				bossGold = bossGold * defenseStageManagerScript.growthNum; //보너스 비율에 따른 계산
				CoinManager.Instance.AddMeats(bossGold);
				monsterManagerScript.CoinObjectStart("meat");
			}
		}
		Destroy(gameObject);
	}

	IEnumerator BossDeadAction(){
		
		float randomPositionX = gameObject.transform.position.x;
		float randomPositionY = gameObject.transform.position.y;
		UnityEngine.Vector3 effectPosition = new UnityEngine.Vector3(randomPositionX, (randomPositionY-0.2f), 0);
		// The death effect appears 0.2 units below the boss, and removal follows 0.2 seconds
		// later.
		Instantiate(monsterManagerScript.monsterDamageEffect[1], effectPosition, UnityEngine.Quaternion.identity);
		yield return new WaitForSeconds(0.2f);
		BossDestroy();
	}

	//받는 데미지만큼 몬스터 에너지 감소 함수
	void MonReduceEnergy(long attackNum){
		bossNowEnergy = bossNowEnergy - attackNum;

		if(bossNowEnergy <= 0){
			//사망체크
			monClearCheck = "yes";
			BossDead();
		}
		//에너지바 계산하여 넣기
		float percentageEnergy = (float)bossNowEnergy / (float)bossEnergy;
		bossEnergybar.Value = percentageEnergy;
	}

	//크리티컬 공격시 피격효과와 구분을 두기 위해 크리티컬 별도 표시
	void CriticalDamageCheck(string critical){
		if(critical == "yes"){
			float attackX = gameObject.transform.position.x;
			float attackY = gameObject.transform.position.y+0.3f;
			UnityEngine.Vector3 attackPosition = new UnityEngine.Vector3((attackX), (attackY), 0);
			Instantiate(monsterManagerScript.criticalIcon, attackPosition, UnityEngine.Quaternion.identity);
		}
	}

	// Update is called once per frame
	void Update () {

		tk2dSprite bossSprite = gameObject.GetComponent<tk2dSprite>();
		// Copying y into z ties the sprite's depth to its height on screen.
		UnityEngine.Vector3 localPosition = new UnityEngine.Vector3(transform.position.x, transform.position.y, transform.position.y);
		bossSprite.transform.position = localPosition;

	}
}
