using UnityEngine;
using System.Collections.Generic; 

/// <summary>
/// Persistent singleton holding the soul inventory and per-type CSV values.
/// </summary>
public class SoulManager : MonoBehaviour {
	public static SoulManager Instance;
	
	public class Data 
	{
		public int uniqueID;
		public int soulNum;
		public int soulGrade;
		public int soulLevel;
		public int useUnitNum;
		public int skillType;
		public int skillNum;
		public int abilityType;
		public int abilityNum;
		public int upgradeNum;
		
		public Data (int _id, int _soulnum, int _soulgrade, int _soullevel, int _useunit, int _skilltype, int _skillnum) {
			uniqueID = _id;
			soulNum = _soulnum;
			soulGrade = _soulgrade;
			soulLevel = _soullevel;
			useUnitNum = _useunit;
			skillType = _skilltype;
			skillNum = _skillnum;
		}
	} 
	
	public List<SoulManager.Data> soulData = new List<SoulManager.Data>();
	//---------------------------------------------------------------
	public int maxSoulDataNum;					//데이터 전송 최대 라인수
	public int soulTypeAmount;					//영혼의 종류 수치 복사용 값
	
	public int nowSoulDataNum;					//현재 영혼의 수량수치 확인
	
	public int nowSelectedSoulNum;				//현재 강화창이 선택하고있는 영혼의 리스트 아이템번호 확인용
	
	//CVS로부터 필요한 데이터 복사
	public int[] maxGradeCsv;					//현재 영혼의 최대 등급
	public int[] abilityTypeCsv;				//영혼 능력치종류
	public long[] abilityNumCsv;				//영혼 능력치수치
	public long[] upgradeNumCsv;				//영혼 강화수치
	public int[] upgradeCostCsv;				//영혼 강화코스트
	
	//유닛유무확인 정보
	public string nowSelectUnitType;			//선택하고있는 유닛무리타입 0은 아군 1은 적군
	public int nowSelectUnitNum;				//선택하고있는 유닛무리번호
	public int nowUnitSoulNum;					//현재 유닛이 장착하고 있는 영혼의 리스트넘버
	
	public string equipBtCondition;				//파티편성으로 넘어가는 버튼이 풀스 여부인가 확인 (풀이 아니라면 유닛선택 여러팝업 사라지고 등록 뜨도록)
	
	//유닛이 장착한 영혼 정보	(강화창 고유데이터와는 다름)
	public int abilityTypeNumNowSoul;			//유닛이 장착한 영혼 능력치정보
	public long abilityNumNowSoul;
	
	//선택한 영혼 정보
	public int uniqueID;							//유니크값
	public int soulNum;								//영혼넘버
	public int soulGradeNum;						//등급정보
	public int soulLevelNum;						//레벨정보
	public int useUnitNum;							//편성정보
	public int abilityType;							//능력치타입
	public long abilityNum;							//능력치의 값
	public long upgradeNum;							//강화수치값
	
	//---------------------------------------------------------------
	//데이터 넘길떄 쓰는 값
	private int uniqueID_t;							//강화창 접속시 테슬러스에서 유니크값을 받을 변수
	private int soulNum_t;							//강화창 접속시 테슬러스에서 영혼넘버를 받을 변수
	private int soulGradeNum_t;						//강화창 접속시 테슬러스에서 등급정보를 받을 변수
	private int soulLevelNum_t;						//강화창 접속시 테슬러스에서 레벨정보를 받을 변수
	private int useUnitNum_t;						//강화창 접속시 테슬러스에서 편성정보를 받을 변수
	private int abilityType_t;						//강화창 접속시 테슬러스에서 능력치타입을 받을 변수
	private long abilityNum_t;						//강화창 접속시 테슬러스에서 능력치의 값을 받을 변수
	private long upgradeNum_t;						//강화창 접속시 테슬러스에서 강화수치값을 받을 변수
	private long soulInfo;							//스탯값 리턴용 변수
	//---------------------------------------------------------------
	//데이터 넘겨줄떄 쓰는 값
	private int uniqueID_n;							//강화창 접속시 테슬러스에서 유니크값을 받을 변수
	private int soulNum_n;							//강화창 접속시 테슬러스에서 영혼넘버를 받을 변수
	private int soulGradeNum_n;						//강화창 접속시 테슬러스에서 등급정보를 받을 변수
	private int soulLevelNum_n;						//강화창 접속시 테슬러스에서 레벨정보를 받을 변수
	private int useUnitNum_n;						//강화창 접속시 테슬러스에서 편성정보를 받을 변수
	private int abilityType_n;						//강화창 접속시 테슬러스에서 능력치타입을 받을 변수
	private long abilityNum_n;						//강화창 접속시 테슬러스에서 능력치의 값을 받을 변수
	private long upgradeNum_n;						//강화창 접속시 테슬러스에서 강화수치값을 받을 변수
	
	//---------------------------------------------------------------
	void Awake () {
		// A copy created when a scene loads again is destroyed, so Instance stays the first
		// object.
		if(Instance) {
			DestroyImmediate(gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	void Start () {
		// Each CSV array has one entry per CSV row and is indexed by soulNum - 1.
		soulTypeAmount = CsvLoader.Instance.soulData.Count;				//cvs의 라인수치대로
		CsvDataLoad();													//csv파일 데이터 로드
		
		InventoryDataLoad();					//불러온 파일을 리스트에 전부 정리
		
		nowSelectedSoulNum = 0;
	}
	
	//CsvLoader로부터 필요한 데이터 내용을 복사해옴
	public void CsvDataLoad () {
		maxGradeCsv = new int[soulTypeAmount];									//강화수치 산출에 필요한 영혼의 최대 등급 정보
		for(int i=0;i<soulTypeAmount;i++) {
			// The (int) casts unbox, so these cells must hold boxed ints. AbilityNum and
			// UpgradeNum go through a string so they can be parsed as long.
			maxGradeCsv[i] = (int)CsvLoader.Instance.soulData[i]["MaxGrade"];		
		}
		
		abilityTypeCsv = new int[soulTypeAmount];								//능력치타입 종류
		for(int i=0;i<soulTypeAmount;i++) {
			abilityTypeCsv[i] = (int)CsvLoader.Instance.soulData[i]["AbilityType"];		
		}
		
		abilityNumCsv = new long[soulTypeAmount];								//능력치 강화수치 정보
		for(int i=0;i<soulTypeAmount;i++) {
			abilityNumCsv[i] = long.Parse(CsvLoader.Instance.soulData[i]["AbilityNum"].ToString());		
		}
		
		upgradeNumCsv = new long[soulTypeAmount];								//강화수치 정보
		for(int i=0;i<soulTypeAmount;i++) {
			upgradeNumCsv[i] = long.Parse(CsvLoader.Instance.soulData[i]["UpgradeNum"].ToString());		
		}
		
		upgradeCostCsv = new int[soulTypeAmount];								//강화코스트 정보
		for(int i=0;i<soulTypeAmount;i++) {
			upgradeCostCsv[i] = (int)CsvLoader.Instance.soulData[i]["UpgradeCost"];		
		}
	}
	//리스트 리셋
	public void ResetList() {
		// InventoryDataLoad only appends, so the list must be reset before a reload to avoid
		// duplicates.
		soulData = new List<SoulManager.Data>();
	}
	
	//돌려본 파일을 리스트에 기록
	public void InventoryDataLoad () {
		//로드한 파일을 리스트에 전부 정리
		for(int i=0; i<maxSoulDataNum;i++) {
			// Keys are "soulData1" to "soulDataN", with the same suffix as the uniqueID used when
			// saving.
			int t = i + 1;
			string soulId = "soulData"+t.ToString();				//저장된 데이터를 읽을때 맨앞글자는 고정 soulData이고
			
			string[] soulName = StatController.instance.GetPrefsString(soulId).Split(',');			//불러온 문자열을 하나씩 나누기 작업
			// Records with five or fewer fields are skipped. Field order is id, soulNum, grade,
			// level, useUnit, skillType, skillNum, and int.Parse throws on a non-numeric field.
			if(soulName.Length > 5) {
				int[] soulValue = new int[soulName.Length];
				for (int r=0; r<soulName.Length; r++) {
					soulValue[r] = int.Parse (soulName [r]);
				}
				
				soulData.Add (new SoulManager.Data (soulValue[0], soulValue[1], soulValue[2], soulValue[3], soulValue[4], soulValue[5], soulValue[6]));	//정리한 순서대로 하나씩 리스트저장
			}
		}
		
		//리스트 소팅 작업해주기 (등급이 높은순서대로)
		soulData.Sort(
			delegate(SoulManager.Data A, SoulManager.Data B)  
			{  
				if(A.soulGrade < B.soulGrade) return 1; 
		 		else if(A.soulGrade > B.soulGrade) return -1; 
		 		return 0; 
			} 
		);
		
		// List indices and item ids depend on this sort, so a reload can move a soul to another
		// slot.
		nowSoulDataNum = soulData.Count;							//데이터 총 매수확인
	}
	
	//특정 영혼의 정보를 현재 고유유니크 아이디를 기준으로 찾아옴
	public void SoulStatNumRefresh(int souluid) {
		for(int i=0; i < soulData.Count; i++) {
			if(soulData[i].uniqueID == souluid) {
				uniqueID = soulData[i].uniqueID;
				soulNum = soulData[i].soulNum;
				soulGradeNum = soulData[i].soulGrade;
				soulLevelNum = soulData[i].soulLevel;
				useUnitNum = soulData[i].useUnitNum;
				
				abilityType = abilityTypeCsv[soulNum - 1];				//능력치타입
				upgradeNum = upgradeNumCsv[soulNum - 1];				//강화수치
				
				if(abilityType == 5 || abilityType == 6){
					// For types 5 and 6 the level adds flat: base 10, grade 3, level 4 gives 34.
					abilityNum = (abilityNumCsv[soulNum - 1] * soulGradeNum) + (soulLevelNum);				//강화하면 올라갈수치
				} else {
					// For other types, base 10, grade 3, upgrade 2, level 4 gives 30 + 2*3*4 = 54.
					abilityNum = (abilityNumCsv[soulNum - 1] * soulGradeNum) + (upgradeNum * soulGradeNum * soulLevelNum);				//강화하면 올라갈수치
				}
				
				abilityTypeNumNowSoul = abilityType;					//능력치타입
				abilityNumNowSoul = abilityNum;							//강화하면 올라갈수치
			}
		}
	}
	//특정 영혼의 정보를 현재 고유유니크 아이디를 기준으로 찾아옴
	public long SoulStatReturn(int souluid) {
		// Returns 0 when no uid matches. With repeated uids the last match wins.
		soulInfo = 0;
		for(int i=0; i < soulData.Count; i++) {
			if(soulData[i].uniqueID == souluid) {
				uniqueID_n = soulData[i].uniqueID;
				soulNum_n = soulData[i].soulNum;
				soulGradeNum_n = soulData[i].soulGrade;
				soulLevelNum_n = soulData[i].soulLevel;
				useUnitNum_n = soulData[i].useUnitNum;
				
				abilityType_n = abilityTypeCsv[soulNum_n - 1];				//능력치타입
				upgradeNum_n = upgradeNumCsv[soulNum_n - 1];				//강화수치
				
				if(abilityType_n == 5 || abilityType_n == 6){
					abilityNum_n = (abilityNumCsv[soulNum_n - 1] * soulGradeNum_n) + (soulLevelNum_n);				//강화하면 올라갈수치
				} else {
					abilityNum_n = (abilityNumCsv[soulNum_n - 1] * soulGradeNum_n) + (upgradeNum_n * soulGradeNum_n * soulLevelNum_n);				//강화하면 올라갈수치
				}
				
				soulInfo = abilityNum_n;
			}
		}
		
		return soulInfo;
	}
	
	//영혼 세부정보를 유닛의 영혼슬롯에 넣어주는 함수
	public void SoulStatForTeam (int souluid, int slotNum) {
		for(int i=0; i < soulData.Count; i++) {
			if(soulData[i].uniqueID == souluid) {
				uniqueID_t = soulData[i].uniqueID;
				soulNum_t = soulData[i].soulNum;
				soulGradeNum_t = soulData[i].soulGrade;
				soulLevelNum_t = soulData[i].soulLevel;
				useUnitNum_t = soulData[i].useUnitNum;
				
				abilityType_t = abilityTypeCsv[soulNum_t - 1];				//능력치타입
				upgradeNum_t = upgradeNumCsv[soulNum_t - 1];				//강화수치
				
				if(abilityType_t == 5 || abilityType_t == 6){
					abilityNum_t = (abilityNumCsv[soulNum_t - 1] * soulGradeNum_t) + (soulLevelNum_t);				//강화하면 올라갈수치
				} else {
					abilityNum_t = (abilityNumCsv[soulNum_t - 1] * soulGradeNum_t) + (upgradeNum_t * soulGradeNum_t * soulLevelNum_t);				//강화하면 올라갈수치
				}
				
				
				NinjaInfoManager.Instance.ninjaSoulTypeNum[slotNum] = abilityType_t;
				NinjaInfoManager.Instance.ninjaSoulAbilityNum[slotNum] = abilityNum_t;
			}
		}
	}
	
	void Update () {
		
	}
	
}
