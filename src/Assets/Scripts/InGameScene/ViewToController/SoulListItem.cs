using UnityEngine;

/// <summary>
/// One slot in the soul list. listItemId is 1-based and maps to soulData[listItemId - 1].
/// </summary>
public class SoulListItem : MonoBehaviour {
	public int listItemId;							//리스트아이템 아이디
	public int uniqueID;							//유니크값
	public int soulNum;								//넘버
	public int soulGradeNum;						//등급수치
	public int soulLevelNum;						//레벨수치
	public int abilityType;							//능력치타입값
	public long abilityNum;							//수치
	public long upgradeNum;							//강화수치
	public int upgradeCost;							//강화코스트
	public int useUnitNum;							//파티표기여부
	public int skillType;							//스킬타입
	public int skillNum;							//스킬수치
	public UISprite soulSprite;						//영혼스프라이트
	public UISprite bgSprite;						//배경
	public UISprite insideBgSprite;					//보조배경
	public UISprite[] gradeStarSprite;				//별표시용 스프라이트
	public UISprite usedCheckSprite;				//파티편성확인
	public UILabel soulLevelNumLabel;				//레벨정보
	
	private SoulInventory soulInventoryScritp;		//영혼제단스크립트
	
	void Start () {
		soulInventoryScritp = GameObject.Find("SoulInventory").GetComponent<SoulInventory>();
		
		// With 3 souls, ids 1 to 3 get data and id 4 onward is drawn as empty. An empty slot keeps
		// uniqueID at its serialized value, and SlotUiRefresh hides it when that is 0 or less.
		if(SoulManager.Instance.soulData.Count >= listItemId) {
			SoulInfoRefresh();						//해당 슬롯에 대한 정보 갱신
		} else {
			SlotUiRefresh();
		}
	}
	
	void OnClick () {
		if(SoulManager.Instance.soulData.Count >= listItemId){
			// These are stored before SlotClickAction, so the handler reads this soul's stats.
			SoulManager.Instance.abilityTypeNumNowSoul = abilityType;		//선택한 영혼의 능력치타입 정보
			SoulManager.Instance.abilityNumNowSoul = abilityNum;			//선택한 영혼의 능력치 정보
			
			soulInventoryScritp.SlotClickAction(listItemId);
		}
	}
	
	public void SoulInfoRefresh () {
		uniqueID = SoulManager.Instance.soulData[listItemId-1].uniqueID;						//영혼정보 갱신
		soulNum = SoulManager.Instance.soulData[listItemId-1].soulNum;
		soulGradeNum = SoulManager.Instance.soulData[listItemId-1].soulGrade;
		soulLevelNum = SoulManager.Instance.soulData[listItemId-1].soulLevel;
		useUnitNum = SoulManager.Instance.soulData[listItemId-1].useUnitNum;
		skillType = SoulManager.Instance.soulData[listItemId-1].skillType;
		skillNum = SoulManager.Instance.soulData[listItemId-1].skillNum;
		
		// soulNum is 1-based, while the CSV arrays are 0-based.
		abilityType = SoulManager.Instance.abilityTypeCsv[soulNum - 1];				//능력치타입 갱신
		upgradeNum = SoulManager.Instance.upgradeNumCsv[soulNum - 1];				//강화수치 갱신
		upgradeCost = SoulManager.Instance.upgradeCostCsv[soulNum - 1];				//강화코스트 갱신
		
		// This call overwrites abilityNumNowSoul, which is read on the next line, so the two must
		// stay in this order.
		SoulManager.Instance.SoulStatNumRefresh(uniqueID);
		abilityNum = SoulManager.Instance.abilityNumNowSoul;
		
		SlotUiRefresh();			//UI정보 갱신
	}
	
	void SelectedSlotCheck () {
		if(SoulManager.Instance.nowSelectedSoulNum == listItemId) {
			bgSprite.spriteName = "bg_soullist_select";					//보더 블루톤으로 변경
		} else {
			bgSprite.spriteName = "bg_soullist";						//보더 원상복귀
		}
	}
	
	void SlotUiRefresh () {
		if(uniqueID > 0) {						//해당슬롯에 영혼이 있는경우
			SelectedSlotCheck();				//현재 선택여부 확인 (보더)
			
			// Requires at least five star sprites. A grade above their count goes past the array.
			for(int i=0; i<5; i++){
				gradeStarSprite[i].gameObject.SetActive(false);				// 별표기 우선 전부 투명으로
			}
			
			for(int i=0; i<soulGradeNum; i++){
				gradeStarSprite[i].gameObject.SetActive(true);				//각 등급수치에 해당하는 용량만큼 보이게 수정
			}
			
			soulSprite.spriteName = "hero" + soulNum.ToString();			//영혼의 넘버번호에 해당하는 이미지로 변경
			
			if(soulGradeNum == 5) {
				insideBgSprite.spriteName = "bg_inside_5s";
			} else if(soulGradeNum == 4) {
				insideBgSprite.spriteName = "bg_inside_4s";
			} else if(soulGradeNum == 3) {
				insideBgSprite.spriteName = "bg_inside_3s";
			} else {
				insideBgSprite.spriteName = "bg_inside";
			}
			
			soulLevelNumLabel.text = soulLevelNum.ToString ();				//레벨수치
			
			// When the soul is in a party, the marker keeps whatever active state it already has.
			if(useUnitNum == 0) {
				usedCheckSprite.gameObject.SetActive(false);				//파티슬롯에 배치되어있지않다면 파티슬롯확인은 숨김
			}
			
		} else {								//해당슬롯이 비어있는경우
			soulSprite.gameObject.SetActive(false);															//모든 정보이미지를 숨김
			insideBgSprite.gameObject.SetActive(false);
			soulLevelNumLabel.gameObject.SetActive(false);
			usedCheckSprite.gameObject.SetActive(false);
			for (int i = 0; i < 5; i++) {
				gradeStarSprite [i].gameObject.SetActive (false);
			}
		}
	}
	
	void Update () {
		
	}
}
