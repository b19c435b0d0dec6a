using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the soul summon popup, random roll, save and result display.
/// </summary>
public class SoulSummonManager : MonoBehaviour {
	public GameObject checkPopUp;						//ui 팝업
	public GameObject resultPopUp;						//ui 팝업
	public GameObject summonEffect;						//ui 팝업
	public UISprite soulSprite;							//ui 소울
	public UISprite gradeSprite;						//ui 등급
	public UILabel soulNameLabel;						//ui 스킬이름
	public UISprite closeBtSprite;						//ui 종료버튼
	
	public int uniqueID;								//채생성 유니크아이디
	public int soulNum;									//생성된 번호
	public int soulGrade;								//생성된 등급
	
	private int idCheckNum;								//체크값
	private int randomIdNum;							//생성용 값
	private int maxGradeNum;							//최대 등급값
	
	private int summonHistoryNum;						//예물주머니 제작한 내역 갱신
	private int soulGroup;								//강음 뽑기에 사용하는 5레벨 단위값
	private int gradeRandomNum;							//등급 뽑기에 사용하는 수치
	
	private int checkLabelNum;							//체크용 변수
	
	private SoulInventory soulInventoryScript;
	private NavigationManager navigationManagerScript;
	
	void OnEnable () {
		soulInventoryScript = GameObject.Find ("SoulInventory").GetComponent<SoulInventory>();
		navigationManagerScript = GameObject.Find ("NavigationManager").GetComponent<NavigationManager>();
		
		UiInitialize();
	}
	
	//처음 소환창에 들어갈때 소환버튼과 결과창 스프라이트 초기화
	public void UiInitialize () {
		checkLabelNum = 0;
		
		checkPopUp.SetActive (true);
		resultPopUp.SetActive (false);
		soulSprite.gameObject.SetActive (false);
		gradeSprite.gameObject.SetActive (false);
		soulNameLabel.gameObject.SetActive (false);
		closeBtSprite.gameObject.SetActive (false);
	}
	
	//소환버튼터질때 소환시작에 들어가는 부분
	public void ClickSummonButton () {
		// The 200 rubies are deducted before the summon starts.
		if(CoinManager.Instance.Rubys >= 200) {			//현재 소지중인 루비가 200개 이상일떄 가능
			CoinManager.Instance.RemoveRubys(200);		//소지중인 루비 차감
			
			StartCoroutine(SummonSoulAction());
			checkPopUp.SetActive(false);
			resultPopUp.SetActive(true);
			SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
		} else {
			navigationManagerScript.GuideMentCall("Magic/magic_noruby");
		}
	}
	//소환연출 순서 진행
	IEnumerator SummonSoulAction () {
		// Draws ids 1 to 120 (the int max is exclusive) until one is unused. The yield spreads
		// retries over frames. With all 120 in use, retries continue every frame.
		do{
			idCheckNum = 0;									//체크값 초기화
			randomIdNum = Random.Range(1,121);				//최대슬롯칸 만큼의 숫자중 하나뽑기
		
			for(int i=0;i<SoulManager.Instance.soulData.Count;i++){
				if(SoulManager.Instance.soulData[i].uniqueID == randomIdNum){
					idCheckNum += 1;						//현재 동일한 아이디의 영혼이 존재한다는 의미
				}
			}
		
			yield return null;
		}while(idCheckNum == 1);						//고유아이디 new와 이전_체크아이디가 상이할떄까지는 반복 연산
		
		uniqueID = randomIdNum;							//중첩되지 않는 uniqueID가 설정되었으므로 데이터값에 입력
		
		// The counter only grows and is not read anywhere else here.
		summonHistoryNum = StatController.instance.GetPrefsInt ("soulCountNum");			//예물주머니 생성회수 불러오기
		StatController.instance.SetPrefs ("soulCountNum", summonHistoryNum + 1);	//예물주머니 생성회수 갈무리하기. 소모용도 아니지만 갯수 세는 용도, 세부설정값이 늘어남에 따라 다른 형식으로 대체할 수 있겠음
		
		SoulGroupGenerateBasic();
	}
	
	//영혼 그룹정도를 뽑아주는 함수
	void SoulGroupGenerateBasic() {
		// Range 1 to 1000 gives group 5 at 10%, 4 at 10%, 3 at 15%, 2 at 25% and 1 at 40%.
		int soulGroupRandomNum = Random.Range(1, 1001);						//randomnum으로 앞쪽은 최소치, 뒤쪽은 최대치. 앞쪽 값은 0으로 하지 않는게 좋다. 0개가 될 확률이 존재하므로
		
		if(soulGroupRandomNum > 900) {					//900초과수치일때
			soulGroup = 5;
		} else if(soulGroupRandomNum  > 800 && soulGroupRandomNum <= 900) {			//900~800수치일때
			soulGroup = 4;
		} else if(soulGroupRandomNum  > 650 && soulGroupRandomNum <= 800) {			//800~650수치일때
			soulGroup = 3;
		} else if(soulGroupRandomNum  > 400 && soulGroupRandomNum <= 650) {			//650~400수치일때
			soulGroup = 2;
		} else if(soulGroupRandomNum  > 0 && soulGroupRandomNum <= 400) {			//400~1수치일때
			soulGroup = 1;
		}
		
		SoulNumGenerateBasic(soulGroup);						//산출된 소울그룹 값으로 세부 산출작업 들어감
	}
	
	//영혼그룹을 넘겨주면 그에따른 넘버를 뽑아 알맞는 함수 호출해주는 함수
	void SoulNumGenerateBasic (int soulgroup) {
		// Group 5 maps to numbers 41 to 45, group 4 to 31 to 40, and down to 1 to 10 for group 1.
		if(soulgroup == 5) {
			soulNum = Random.Range(41, 46);
		} else if(soulgroup == 4) {
			soulNum = Random.Range(31, 41);
		} else if(soulgroup == 3) {
			soulNum = Random.Range(21, 31);
		} else if(soulgroup == 2) {
			soulNum = Random.Range(11, 21);
		} else {
			soulNum = Random.Range(1, 11);
		}
		
		SoulGradeGenerateBasic(soulNum);
	}
	
	//영혼의 넘버번호를 통해 등급뽑기 함수로 이동
	void SoulGradeGenerateBasic (int soulnum) {
		gradeRandomNum = Random.Range(1, 1001);						//randomnum으로 앞쪽은 최소치, 뒤쪽은 최대치. 앞쪽 값은 0으로 하지 않는게 좋다. 0개가 될 확률이 존재하므로
		
		// This reads the soulGroup field, not the parameter. Group 1 gets grades 1 to 4 evenly,
		// and other groups get 5/4/3 at 10% each, 2 at 30% and 1 at 40%.
		if(soulGroup == 1) {
			soulGrade = Random.Range(1,5);								//최하위는 1~4등급으로만 생성
		} else if(gradeRandomNum > 900) {					//900초과수치일때
			soulGrade = 5;
		} else if(gradeRandomNum > 800 && gradeRandomNum <= 900) {			//900~800수치일때
			soulGrade = 4;
		} else if(gradeRandomNum > 700 && gradeRandomNum <= 800) {			//800~700수치일때
			soulGrade = 3;
		} else if(gradeRandomNum > 400 && gradeRandomNum <= 700) {			//700~400수치일때
			soulGrade = 2;
		} else if(gradeRandomNum > 0 && gradeRandomNum <= 400) {			//400~1수치일때
			soulGrade = 1;
		}
		
		StartCoroutine(SummonResultUiAction());
	}
	
	//예물주머니의 결과를 텍스트로 저장 (enter 문자를 껴주어서 줄바꿈 방식의 텍스트로 저장)
	//강음의 정보구성은 (고유아이디값(인벤에서 제거시 고유아이디값을 통해 리스트에서 해당 부분 찾아서 강음정보 수정), 강음번호(고유능력치타입값이 존재하고 이를 통해 필요한 효과값을 설정한다), 강음 세부 단계값(각 강음별 별도의 최대단계가 존재한다), 강음의 현재 레벨(결투중에 세부 단계값에 결합할 능력치이다), 편성정보값(결투 출전 여부를 판단한다))로 구성
	void SaveNewSoulData () {
		// Saves seven fields in Data constructor order: level 1, no party, skill 0. The key suffix
		// is uniqueID, so each id owns one record.
		StatController.instance.SetPrefs ("soulData"+uniqueID.ToString(), uniqueID.ToString()+","+soulNum.ToString()+","+soulGrade.ToString()+",1,0,0,0");
	}
	
	//뽑기 성공시 결과창 ui 작업 진행
	IEnumerator SummonResultUiAction () {
		// Saving before the reload is what puts the new soul into the rebuilt list.
		SaveNewSoulData();
		
		ReloadInventory();							//뽑기 완료후 인벤토리 재정렬해줌
		
		Vector3 effectPosition;
		effectPosition = new Vector3 (0f,0f,0f);
		Instantiate(summonEffect, effectPosition, Quaternion.identity);	//생성 이펙트 출력
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.soulSummon);
		// A realtime wait still finishes when timeScale is 0.
		yield return new WaitForSecondsRealtime(1.0f);
		
		soulSprite.spriteName = "hero" + soulNum.ToString();						//영혼 이미지 출력
		gradeSprite.spriteName = "icon_grade" + soulGrade.ToString();		//등급 이미지 출력
		
		// The name label is filled in Update on the next frame through this flag.
		checkLabelNum = 1;
		
		soulSprite.gameObject.SetActive (true);
		gradeSprite.gameObject.SetActive (true);
		soulNameLabel.gameObject.SetActive (true);
		closeBtSprite.gameObject.SetActive (true);
	}
	
	//전체 강음 리스트 재설정 (뽑기 완료후, 결투결과에 따른 강음 사망, 강음      병합)
	void ReloadInventory () {
		// Order matters: clear data, remove old slots, reload from prefs, then rebuild slots from
		// the new list.
		SoulManager.Instance.ResetList();			//리스트 리셋		
		navigationManagerScript.ItemDestroy ("slotitem");				//소환하는 강음이 생겼으니 리스트 슬롯 전부 삭제
	    SoulManager.Instance.InventoryDataLoad();	//인벤정보 리프레시
			
		soulInventoryScript.SlotInitializeAction();				//각 슬롯 별로 강음의 sprite작업 시작					
	}
		
	void Update () {
		if(checkLabelNum == 1) {
			soulNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("SoulName/name" + soulNum.ToString());				//스킬이름
			checkLabelNum = 0;
		}
	}
}
