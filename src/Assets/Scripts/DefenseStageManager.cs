using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using I2.Loc;

public class DefenseStageManager : MonoBehaviour {

	public string defensePlayMode;
	public int playSpeed;

	public int growthNum;
	public string stageBattleType;
	public string heroSkillRun;

	public int maxStageNum; //최대 스테이지 갯수
	public int stageNumNow;
	public int stageNumRecord;
	public int stageNumNowClear; //현재 스테이지 클리어
	public int finalBossNum; //보스 번호
	public int nowWaveNum; //현재 웨이브
	public int[] waveData;

	private int monAmountNum; //몹의 등장 조건과 수량에 따른 번호 합산 수치

	public GameObject[] ninjaCharacters;	// 캐릭터 오브젝트
	private GameObject heroCharacter;	// 히어로 캐릭터 오브젝트
	public GameObject[] monsterCharacters; // 몬스터 오브젝트
	public tk2dSprite bgSprite;
	private int bgRandomNum;
	private int checkChange;
	public GameObject mentObject;
	public UILabel mentLabel;
	public GameObject stageInfoObject_ko;
	public GameObject stageInfoObject_en;
	public UILabel stageNumLabel;
	public UILabel stageNumLabel_en;
	public UILabel waveNumLabel;
	//선물 몬스터
	public GameObject giftMonPrefabs;
	public string giftMonCondition;//선물 몬스터
	public int giftTypeNum;
	public int giftAmountNum;
	//유니티 애즈 클리어 시 보상 출현
	public string giftForUnityAds;
	//선물 몬스터 동작 확인창
	public GameObject giftCheckPop;
	public UILabel giftCheckLabel;

	public string giftMonReady;

	private GameObject monGroup;
	private GameObject ninjaGroup; //닌자 그룹
	private GameObject heroGroup; //히어로 그룹

	//다른 매니저 호출
	private NinjaDefenseManager ninjaDefenseManagerScript;
	private MonsterManager monsterManagerScript;
	private ServerDataManager serverDataManagerScript;
	private BossmobDefenseManager bossDefenseManagerScript;
	


	/// <summary>
	/// Awake finds four managers by name, so each must already be active in the scene. bgSprite
	/// must also be set.
	/// </summary>
	void Awake(){
		ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
		monsterManagerScript = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();
		serverDataManagerScript = GameObject.Find("ServerDataManager").GetComponent<ServerDataManager>();
		bossDefenseManagerScript = GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();

		//스테이지 배경 셋팅
		bgRandomNum =  UnityEngine.Random.Range(1,8);
		bgSprite.SetSprite("dbg_"+bgRandomNum.ToString());
		checkChange = 0;
		maxStageNum = 5400;
	}

	//스테이지 정보용 코인 표시 코드 
	public string GetCommaText( long number ) {
		return string.Format("{0:#,###}", number);
	}

	// Use this for initialization
	void Start () {
		CsvDataLoad();
		nowWaveNum = 1;
		growthNum = 1;

		giftMonCondition = "off";
		giftForUnityAds = "no";
		giftMonReady = "no";

		StartCoroutine(StageSetting());
	}
	
	//선물 몬스터 활성화
	public void GiftMonInstantiate(){;
		UnityEngine.Vector3 attackPosition = new UnityEngine.Vector3(2f, 5.2f, 0);
		Instantiate(giftMonPrefabs, attackPosition, UnityEngine.Quaternion.identity);
		giftMonCondition = "on";
	}

	//선물몬에 닿았을 때 팝업 체크
	public void GiftCheckPopOpen(){
		giftCheckPop.SetActive(true);

		// Only 2 (ruby) and 3 (stone) set the text; other values keep the old text.
		if(giftTypeNum == 2){
			giftCheckLabel.text = LocalizationManager.GetTermTranslation("giftmon_ruby");
		}else if(giftTypeNum == 3){
			giftCheckLabel.text = LocalizationManager.GetTermTranslation("giftmon_stone");
		}
	}

	//선물몬에 닿았을 때 팝업 닫기
	public void GiftCheckPopClose(){
		giftForUnityAds = "no";
		giftCheckPop.SetActive(false);
	}

	/// <summary>
	/// Saves stage 1 before reloading Village, so the reload starts there.
	/// </summary>
	public void StageResetAction(){
		StatController.instance.SetPrefs("PlayingStage", 1);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Village");
	}

	//웨이브 정보 가져오기 :CSV 가져오기
	
	public void CsvDataLoad(){
		waveData = new int[CsvLoader.Instance.waveData.Count];
		for (var i = 0; i < CsvLoader.Instance.waveData.Count; i++) {
			// The (int) unbox throws unless CsvLoader parsed the Wave cell as an int.
			waveData[i] = (int)CsvLoader.Instance.waveData[i]["Wave"];
		}
	}
		
	//스테이지 셋팅
	IEnumerator StageSetting(){
		//스테이지 번호 번수에 불러오기
		stageNumNow = StatController.instance.GetPrefsInt("PlayingStage");

		// A gift spawned on a wave-1 win sets giftMonReady, so the very next setup keeps it. A
		// later setup with giftMonCondition "on" destroys it.
		if(giftMonReady == "yes"){
			giftMonReady = "no";
		}else if(giftMonCondition == "on"){
			GameObject giftMonForDestory = GameObject.FindGameObjectWithTag("gift");
			Destroy(giftMonForDestory);
		}
		//구매 보너스 셋팅
		int growthNumCheck = StatController.instance.GetPrefsInt("SpecialPack3");
		if(growthNumCheck == 1){
			growthNum = 2;
		}

		//무한의 탑 모드 스테이지 번호 초과시
		if(stageNumNow > maxStageNum){
			StageResetAction();
		}
		
		//현재 플레이 중인 스테이지가 어떤 종류인지 체크 : 일반모드, 배틀모드, 보스몹
		if(stageNumNow % 100 == 0){ // 최종 보스 스테이지 라면
			stageBattleType = "finalboss";
			waveNumLabel.text = "1 /1";
			finalBossNum = (stageNumNow/100) - 1;
		}else if(stageNumNow%10 == 0){
			stageBattleType = "boss";
			waveNumLabel.text = "1 /1";
		}else if(stageNumNow % 10 == 5){
			stageBattleType = "battle";
			waveNumLabel.text = "1 /1";
			monAmountNum = 10;
		}else{
			stageBattleType = "defense";
			waveNumLabel.text = nowWaveNum.ToString()+" /3";
			//웨이브에 따른 몹 수량 체크하여 넣어 주기
			int stageNumDigit = stageNumNow / 100;
			if(nowWaveNum == 1){
				monAmountNum = waveData[stageNumDigit];
			}else if(nowWaveNum == 2){
				monAmountNum = waveData[stageNumDigit];
			}else if(nowWaveNum == 3){
				monAmountNum = waveData[stageNumDigit];
			}
		}
		

		// WaitForSeconds follows Time.timeScale, unlike MentHide's realtime wait.
		yield return new WaitForSeconds(3f); //실제 시간 						

		//스테이지 표시창에 숫자표시 하기 : 천단위 구분기호 
		stageNumLabel.text = GetCommaText(stageNumNow);

		//배경 이미지 랜덤수로 체인지
		if(checkChange != 0){
			bgRandomNum =  UnityEngine.Random.Range(1,8);
			bgSprite.SetSprite("dbg_"+bgRandomNum.ToString());
			checkChange = 0;
		}

		//닌잡 캐릭터 셋팅 : 배틀시마다 최대치 수량에 따라 소환
		if(nowWaveNum == 1){
			//특성 확인은 한번만 -> 조건을 더 추가 하여 웨이브 1번째에 소환되는 경우만 셋팅
			ninjaDefenseManagerScript.TeamStatusCheck(); //닌자 스텟 체크하기

			ninjaDefenseManagerScript.NinajaInstantiate();
			//히어로 소환은 있을때만
			if(ninjaDefenseManagerScript.heroAmount > 0){
				ninjaDefenseManagerScript.HeroInstantiate();
			}
		}
		NinjaInfoManager.Instance.HeroSoulSlotCheck(NinjaInfoManager.Instance.heroCharacterAmount); //닌자 고유 보물 타입 합산 체크
		
		//몬스터 보상수치 계산
		monsterManagerScript.SoulRewardCheck();

		//기본 전투
		if(stageBattleType == "defense"){
			//일반성장 기본 몹
			monsterManagerScript.BasicMonsterInstantiate(monAmountNum);
		//공격형 전투
		}else if(stageBattleType == "battle"){
			monsterManagerScript.AttackMonsterInstantiate(monAmountNum);
		//보스몹 전투	
		}else if(stageBattleType == "boss"){
			monsterManagerScript.BossInstantiate(1);
		//스토리 모드 보스 몬스터 전투	
		}else if(stageBattleType == "finalboss"){
			monsterManagerScript.BossInstantiate(1);
		}

		//몬스터 집합 시간
		yield return new WaitForSeconds(2.5f); //실제 시간 	
		// Play starts only after both waits, 5.5 s at time scale 1. StageClearCheck sets "stop".
		defensePlayMode = "play";
	}

	public void StageClearCheck(string result){
		defensePlayMode = "stop";
		if(result == "clear"){
			WaveManage("win");
		}else{
			if(stageBattleType == "boss"){
				// A lost boss fight makes the boss run instead of failing here. The boss is the
				// "mon"-tagged object; if none exists, GetComponent on null throws.
				GameObject bossObject = GameObject.FindGameObjectWithTag("mon");
				BossControl bossControlScript = bossObject.GetComponent<BossControl>();
				bossControlScript.BossRun();
			}else if(stageBattleType == "finalboss"){
				GameObject bossObject = GameObject.FindGameObjectWithTag("mon");
				FinalBossControl bossControlScript = bossObject.GetComponent<FinalBossControl>();
				bossControlScript.BossRun();
			}else{
				WaveManage("fail");
			}
		}
	}

	public void WaveManage(string result){
		if(result == "win"){

			if(nowWaveNum >= 3){
				// Range(0, 10) gives 0..9, so "win" shows 40% of the time and "wave" 60%.
				int mentCheck = UnityEngine.Random.Range(0,10);
				if(mentCheck < 4){
					MentShow("win");
				}else{
					MentShow("wave");
				}
				nowWaveNum = 1;
				HighRecordStage(); //최고기록값 기록
				stageNumNow++;
				checkChange = 1;
				StatController.instance.SetPrefs("PlayingStage", stageNumNow);
				//서버 비교자료
				int recordCheck = StatController.instance.GetPrefsInt("ClearStageRecord");
				// Saves and uploads only when the new stage beats the stored record.
				if(recordCheck < stageNumNow){
					StatController.instance.SetPrefs("ClearStageRecord", stageNumNow);
					serverDataManagerScript.ClearStageUpload();
				}
				DestroyCharacters();
			}else if(nowWaveNum < 3 && stageBattleType == "defense"){
				//일정 비율로 스테이지 셋팅 맨트 
				int mentCheck = UnityEngine.Random.Range(0,10);
				// Values 5..9 give a wave ment half the time.
				if(mentCheck > 4){
					MentShow("wave");
				}
				
				//길드 보너스가 있는 경우 1,2 웨이브 시작점에 2: 루비, 3: 파우더
				int giftMonCheck = StatController.instance.GetPrefsInt("SpecialPack5");
				// A gift monster comes only after a wave-1 win with SpecialPack5 set, 8 times in
				// 10 (values 2..9).
				if(giftMonCheck != 0 && nowWaveNum == 1){
					int giftMonRandomCheck = UnityEngine.Random.Range(0,10);
					if(giftMonRandomCheck > 1){
						GiftMonInstantiate();
						giftMonReady = "yes";
					}
				}


				nowWaveNum++;
			}else if(nowWaveNum == 1 && stageBattleType != "defense"){
				MentShow("win");
				nowWaveNum = 1;
				HighRecordStage(); //최고기록값 기록
				stageNumNow++;
				checkChange = 1;
				StatController.instance.SetPrefs("PlayingStage", stageNumNow);
				//서버 비교자료
				int recordCheck = StatController.instance.GetPrefsInt("ClearStageRecord");
				if(recordCheck < stageNumNow){
					StatController.instance.SetPrefs("ClearStageRecord", stageNumNow);
					serverDataManagerScript.ClearStageUpload();
				}
				DestroyCharacters();

StatController.instance.SaveAllPrefs();
			}
			
			StartCoroutine(StageSetting());
	    //웨이브 실패
	    }else{
			nowWaveNum = 1;
			
			int mentCheck = UnityEngine.Random.Range(0,10);
			if(mentCheck < 4){
				MentShow("fail");
			}else{
				MentShow("wave");
			}

			checkChange = 1;
			//타운으로 보내지 않는다.
			if(stageBattleType != "boss" && stageBattleType != "finalboss"){
				monGroup = GameObject.Find("monsterGroup");
				
				if(monGroup.transform.childCount > 0){
					for(int i = 0;i<monGroup.transform.childCount;i++){
						monGroup.transform.GetChild(i).gameObject.SendMessage("HideMonsters");
					}
				}
			}

			//닌자 캐릭터 pool
			DestroyCharacters();

			if(stageNumNow == 1){
				stageNumNow = 1;
			}else{
				//레벨 하락 처리
				if(stageBattleType == "boss" || stageBattleType == "finalboss" || stageBattleType == "battle"){
					stageNumNow = stageNumNow - 4;
				}else{
					stageNumNow = stageNumNow - 1;
				}

				StatController.instance.SetPrefs("PlayingStage", stageNumNow);

			}

			StartCoroutine(StageSetting());
	    }
		
	}

	/// <summary>
	/// Hides the pooled characters rather than destroying them, so each child needs HideNinja or
	/// HideHero.
	/// </summary>
	public void DestroyCharacters(){
		//닌자 캐릭터 pool
		ninjaGroup = GameObject.Find("ninjaGroup");
		
		if(ninjaGroup.transform.childCount > 0){
			for(int i = 0;i<ninjaGroup.transform.childCount;i++){
				ninjaGroup.transform.GetChild(i).gameObject.SendMessage("HideNinja");	
			}
		}
		
		//히어로 캐릭터 pool
		heroGroup = GameObject.Find("heroGroup");
		
		if(heroGroup.transform.childCount > 0){
			for(int i = 0;i<heroGroup.transform.childCount;i++){
				heroGroup.transform.GetChild(i).gameObject.SendMessage("HideHero");	
			}
		}
	}

	private void HighRecordStage(){
		stageNumRecord = StatController.instance.GetPrefsInt("ClearStageRecord");
		// Writes only a positive stageNumNowClear that is above the stored record.
		if(stageNumNowClear > stageNumRecord && stageNumNowClear > 0){
			StatController.instance.SetPrefs("ClearStageRecord", stageNumNowClear);
		}
	}

	public void NoHeroMent(){
		MentShow("nohero");
	}

	//화면 하단 맨트 셋팅하기
	public void MentShow(string result){
		// Shows nothing while a boss call runs. An unknown result still shows the panel with the
		// previous text.
		if(bossDefenseManagerScript.bossCallCondition == "no"){
			mentObject.SetActive(true);
			switch(result){
				case "win":
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_defense_win");
				break;
				case "fail":
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_defense_fail");
				break;
				case "wave":
				// Range(1, 25) picks ment 1..24.
				int mentNum = UnityEngine.Random.Range(1,25);
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_defense_wave"+mentNum); //배틀 모드에 따른 멘트 
				break;
				case "amountfull":
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_maxamount"); //적립통 최대치 도달
				break;
				case "finalninja":
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_finalninja"); //최종보상닌자
				break;
				case "noblank":
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_team_noblank"); //특수 스킬 하나 이상 셋팅 필요
				break;
				case "onlyone":
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_team_onlyone"); //특수 조합은 한개만 셋팅 필요
				break;
				case "offmode":
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_team_offmode"); //혼돈의 시간에는 사용 불가
				break;
				case "nohero":
				mentLabel.text = LocalizationManager.GetTermTranslation("Ment/ment_nohero"); //히어로가 없다
				break;
				case "lockninja":
				mentLabel.text = LocalizationManager.GetTermTranslation("lockninjament"); //잠금 슬롯 터치!
				break;
				default:
				break;
				
			}
			StartCoroutine(MentHide());
		}
	}

	IEnumerator MentHide(){
		yield return new WaitForSecondsRealtime(3f); //게임 타임 스케일 상관 없이 3초 딜레이
		mentObject.SetActive(false);//맨트 숨기기
	}


	
	void Update(){
	}


	

}
