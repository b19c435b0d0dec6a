/*
 * Shows the selected soul's details and performs its actions: equip to or extract from the
 * selected unit, level up for stones, and delete. soulData is read through
 * SoulManager.Instance.nowSelectedSoulNum, a 1-based slot index. Every action rewrites the soul's
 * comma-separated prefs record, then ReloadInventory rebuilds SoulManager's list and the slot grid
 * before SoulInfoSetting redraws this view. Equip and extract also rebuild the open hero or ninja
 * list and close the inventory.
 */
using UnityEngine;
using I2.Loc;

public class SoulInfoView : MonoBehaviour {
	
	public UISprite soulSprite;
	public UILabel soulNameLabel;
	public UILabel soulLevelNumLabel;
	public UILabel soulAbilityLabel;
	public UILabel soulAbilityNumLabel;
	public UILabel soulSkillLabel;
	
	public GameObject attachBtObject;
	public UILabel attachBtLabel;
	public UISprite attachBtSprite;
	
	public GameObject removeSoulPopup;
	
	private int nowUser;
	
	/// <summary>
	/// Copies of the selected soul's record fields, taken just before that record is rewritten; the
	/// fields ending in 2 hold the soul being detached during equip.
	/// </summary>
	public int uniqueID;
	public int soulNum;
	public int soulGradeNum;
	public int soulLevelNum;
	public int useUnitNum;
	public int skillType;
	public int skillNum;
	
	public int uniqueID2;
	public int soulNum2;
	public int soulGradeNum2;
	public int soulLevelNum2;
	public int useUnitNum2;
	public int skillType2;
	public int skillNum2;
	
	public int soulLevelUpCostNum;
	public UILabel soulLevelUpCostLabel;
	public GameObject soulLevelUpBt;
	
	public GameObject soulLevelEffect;
	public GameObject soulLevelEffect2;
	
	private SoulInventory soulInventoryScript;
	private NavigationManager navigationManagerScript;
	
	/// <summary>
	/// SoulInventory.SlotClickAction turns this object off and on, so every new selection reruns
	/// this and redraws the view.
	/// </summary>
	void OnEnable() {
		soulInventoryScript=GameObject.Find("SoulInventory").GetComponent<SoulInventory>();
		navigationManagerScript=GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
		SoulInfoSetting();
	}
	
	private void SoulInfoSetting() {
		// Runs before abilityType and abilityNumNowSoul are read below.
		SoulManager.Instance.SoulStatNumRefresh(SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].uniqueID);
		soulNameLabel.text=LocalizationManager.GetTermTranslation("SoulName/name"+SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].soulNum.ToString());
		soulSprite.spriteName="hero"+SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].soulNum.ToString()+"_1";
		soulLevelNumLabel.text=SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].soulLevel.ToString();
		// 1=atk, 2=energy, 3=gold, 4=meat, 5=critical, 6=avoid
		switch(SoulManager.Instance.abilityType) {
		case 1:
			soulAbilityLabel.text=LocalizationManager.GetTermTranslation("Soul/soul_stat_attack");
			break;
		case 2:
			soulAbilityLabel.text=LocalizationManager.GetTermTranslation("Soul/soul_stat_energy");
			break;
		case 3:
			soulAbilityLabel.text=LocalizationManager.GetTermTranslation("Soul/soul_stat_gold");
			break;
		case 4:
			soulAbilityLabel.text=LocalizationManager.GetTermTranslation("Soul/soul_stat_meat");
			break;
		case 5:
			soulAbilityLabel.text=LocalizationManager.GetTermTranslation("Soul/soul_stat_critical");
			break;
		case 6:
			soulAbilityLabel.text=LocalizationManager.GetTermTranslation("Soul/soul_stat_avoid");
			break;
		default:
			break;
		}
		soulAbilityNumLabel.text=SoulManager.Instance.abilityNumNowSoul.ToString();
		
		// No selected unit hides the button; otherwise a soul attached to any unit offers extract
		// and an unattached one offers equip, recorded in equipBtCondition for EquipBtClick.
		if(SoulManager.Instance.nowSelectUnitNum > 0 ) {
			if(SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].useUnitNum > 0 ) {
				AttachedSoulUI();
			} else {
				UnAttachedSoulUI();
			}
		} else {
			attachBtObject.gameObject.SetActive(false);
		}
		int selectedUI=SoulManager.Instance.nowSelectedSoulNum;
		// Cost is the soul type's upgrade cost times grade plus level, e.g. cost 10, grade 2,
		// level 5 gives 70 stones.
		soulLevelUpCostNum=(SoulManager.Instance.upgradeCostCsv[SoulManager.Instance.soulData[selectedUI-1].soulNum-1]*SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].soulGrade)+(SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].soulLevel*SoulManager.Instance.upgradeCostCsv[SoulManager.Instance.soulData[selectedUI-1].soulNum-1]);
		soulLevelUpCostLabel.text=soulLevelUpCostNum.ToString();
		soulLevelUpBt.SetActive(true);
		// Level-up is hidden from level 50, and from level 30 when abilityTypeNumNowSoul is 5 or
		// 6.
		if(SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].soulLevel>=50) {
			soulLevelUpBt.SetActive(false);
		}
		if(SoulManager.Instance.abilityTypeNumNowSoul==5 || SoulManager.Instance.abilityTypeNumNowSoul==6) {
			if(SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].soulLevel>=30) {
				soulLevelUpBt.SetActive(false);
			}
		}
	}
	
	private void AttachedSoulUI() {
		SoulManager.Instance.equipBtCondition="extract";
		attachBtObject.gameObject.SetActive(true);
		attachBtLabel.text=LocalizationManager.GetTermTranslation("Soul/soul_bt_extract");
		attachBtSprite.spriteName="bt_equip2";
	}
	
	private void UnAttachedSoulUI() {
		SoulManager.Instance.equipBtCondition="equip";
		attachBtObject.gameObject.SetActive(true);
		attachBtLabel.text=LocalizationManager.GetTermTranslation("Soul/soul_bt_equip");
		attachBtSprite.spriteName="bt_equip";
	}
	
	public void EquipBtClick() {
		int selectedUI=SoulManager.Instance.nowSelectedSoulNum;
		// Snapshot of the record that equip or extract writes back with only the unit field
		// changed.
		uniqueID=SoulManager.Instance.soulData[selectedUI-1].uniqueID;
		soulNum=SoulManager.Instance.soulData[selectedUI-1].soulNum;
		soulGradeNum=SoulManager.Instance.soulData[selectedUI-1].soulGrade;
		soulLevelNum=SoulManager.Instance.soulData[selectedUI-1].soulLevel;
		useUnitNum=SoulManager.Instance.soulData[selectedUI-1].useUnitNum;
		skillType=SoulManager.Instance.soulData[selectedUI-1].skillType;
		skillNum=SoulManager.Instance.soulData[selectedUI-1].skillNum;
		if(SoulManager.Instance.equipBtCondition=="equip") {
			SoulEquipAtction();
		} else {
			SoulExtractAtction();
		}
	}
	
	private void SoulEquipAtction() {
		// Detaches every soul on the selected unit first by saving its record with unit 0, so the
		// unit ends with only the chosen soul; if that soul was already there it is rewritten
		// right after.
		for(int i=0; i < SoulManager.Instance.soulData.Count; i++) {
			if(SoulManager.Instance.soulData[i].useUnitNum==SoulManager.Instance.nowSelectUnitNum) {
				uniqueID2=SoulManager.Instance.soulData[i].uniqueID;
				soulNum2=SoulManager.Instance.soulData[i].soulNum;
				soulGradeNum2=SoulManager.Instance.soulData[i].soulGrade;
				soulLevelNum2=SoulManager.Instance.soulData[i].soulLevel;
				useUnitNum2=SoulManager.Instance.soulData[i].useUnitNum;
				skillType2=SoulManager.Instance.soulData[i].skillType;
				skillNum2=SoulManager.Instance.soulData[i].skillNum;
				// Record layout is uniqueID,soulNum,grade,level,unit,skillType,skillNum under the
				// key soulData plus uniqueID; unit 0 means unattached.
				StatController.instance.SetPrefs("soulData"+uniqueID2.ToString(),uniqueID2.ToString()+","+soulNum2.ToString()+","+soulGradeNum2.ToString()+","+soulLevelNum2.ToString()+",0,"+skillType2.ToString()+","+skillNum2.ToString());
			}
		}
		StatController.instance.SetPrefs("soulData"+uniqueID.ToString(),uniqueID.ToString()+","+soulNum.ToString()+","+soulGradeNum.ToString()+","+soulLevelNum.ToString()+","+SoulManager.Instance.nowSelectUnitNum.ToString()+","+skillType.ToString()+","+skillNum.ToString());
		// Reloads before redrawing so SoulInfoSetting reads the rebuilt soulData.
		ReloadInventory();
		SoulInfoSetting();
		if(SoulManager.Instance.nowSelectUnitType=="hero") {
			RefreshHeroList();
		} else if(SoulManager.Instance.nowSelectUnitType=="ninja") {
			RefreshNinjaList();
		}
		navigationManagerScript.InventoryClose();
	}
	
	private void SoulExtractAtction() {
		// Extract keeps every field but sets the unit to 0.
		StatController.instance.SetPrefs("soulData"+uniqueID.ToString(),uniqueID.ToString()+","+soulNum.ToString()+","+soulGradeNum.ToString()+","+soulLevelNum.ToString()+",0,"+skillType.ToString()+","+skillNum.ToString());
		ReloadInventory();
		SoulInfoSetting();
		if(SoulManager.Instance.nowSelectUnitType=="hero") {
			RefreshHeroList();
		} else if(SoulManager.Instance.nowSelectUnitType=="ninja") {
			RefreshNinjaList();
		}
		navigationManagerScript.InventoryClose();
	}
	
	private void RefreshNinjaList() {
		navigationManagerScript.ItemDestroy("ninjalistitem");
		GameObject ninjaListPopup=GameObject.FindWithTag("ninjalistui");
		// Deactivating and reactivating fires OnDisable and OnEnable on the popup's components, so
		// one that builds its list on enable does so again after the old items are destroyed.
		ninjaListPopup.SetActive(false);
		ninjaListPopup.SetActive(true);
	}
	
	private void RefreshHeroList() {
		navigationManagerScript.ItemDestroy("herolistitem");
		GameObject heroListPopup=GameObject.FindWithTag("herolistui");
		heroListPopup.SetActive(false);
		heroListPopup.SetActive(true);
	}
	
	private void ReloadInventory() {
		SoulManager.Instance.ResetList();
		navigationManagerScript.ItemDestroy("slotitem");
		SoulManager.Instance.InventoryDataLoad();
		soulInventoryScript.SlotInitializeAction();
		// Unlike the reload in AddSlotBt, this also resyncs the info panel visibility and the hero
		// soul slots.
		soulInventoryScript.SoulInfoDetailView();
		NinjaInfoManager.Instance.HeroSoulSlotCheck(NinjaInfoManager.Instance.heroCharacterAmount);
	}
	
	public void SoulLevelUpAction() {
		// soulLevelUpCondition is ready only after SlotInitialize finishes; setting it to stop
		// below blocks repeat taps until the rebuild started by ReloadInventory completes.
		if(soulInventoryScript.soulLevelUpCondition=="ready" && CoinManager.Instance.Stones>=soulLevelUpCostNum && SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].soulLevel<50) {
			SoundManager.Instance.PlaySound(SoundManager.Instance.soulLevelUp);
			soulInventoryScript.soulLevelUpCondition="stop";
			Vector3 positionEffect=new Vector3(-0.3f,0.6f, 0.0f);
			Instantiate(soulLevelEffect,positionEffect,Quaternion.identity);
			Vector3 positionEffect2=new Vector3(-0.3f,0.6f, 0.0f);
			Instantiate(soulLevelEffect2,positionEffect2,Quaternion.identity);
			CoinManager.Instance.RemoveStones(soulLevelUpCostNum);
			int selectedUI=SoulManager.Instance.nowSelectedSoulNum;
			uniqueID=SoulManager.Instance.soulData[selectedUI-1].uniqueID;
			soulNum=SoulManager.Instance.soulData[selectedUI-1].soulNum;
			soulGradeNum=SoulManager.Instance.soulData[selectedUI-1].soulGrade;
			soulLevelNum=SoulManager.Instance.soulData[selectedUI-1].soulLevel;
			useUnitNum=SoulManager.Instance.soulData[selectedUI-1].useUnitNum;
			skillType=SoulManager.Instance.soulData[selectedUI-1].skillType;
			skillNum=SoulManager.Instance.soulData[selectedUI-1].skillNum;
			// Only the level changes; the unit attachment is kept.
			int soulLevelUpped=soulLevelNum+1;
			StatController.instance.SetPrefs("soulData"+uniqueID.ToString(),uniqueID.ToString()+","+soulNum.ToString()+","+soulGradeNum.ToString()+","+soulLevelUpped.ToString()+","+useUnitNum.ToString()+","+skillType.ToString()+","+skillNum.ToString());
			ReloadInventory();
			SoulInfoSetting();
		}
	}
	
	public void RemoveSoulAction() {
		int removeUniqueID=SoulManager.Instance.soulData[SoulManager.Instance.nowSelectedSoulNum-1].uniqueID;
		StatController.instance.DeletePrefs("soulData"+removeUniqueID.ToString());
		// Clearing the selection makes SoulInfoDetailView, called inside ReloadInventory, show the
		// no-selection panel.
		SoulManager.Instance.nowSelectedSoulNum=0;
		ReloadInventory();
		if(SoulManager.Instance.nowSelectUnitType=="hero") {
			RefreshHeroList();
		} else if(SoulManager.Instance.nowSelectUnitType=="ninja") {
			RefreshNinjaList();
		}
		removeSoulPopup.SetActive(false);
	}
	
	public void RemoveSoulPopOpen() {
		removeSoulPopup.SetActive(true);
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}
	
	public void RemoveSoulPopClose() {
		removeSoulPopup.SetActive(false);
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}
}
