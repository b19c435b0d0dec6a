/*
 * Builds the soul inventory grid and tracks the selection: the saved slot count decides how many
 * SoulListItem slots are created, one per frame, followed by an add-slot button while under 102.
 * Selecting a slot stores it in SoulManager and reactivates the info view so it redraws. Ruby and
 * stone totals are relabelled every frame.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class SoulInventory : MonoBehaviour {

	public GameObject noSelectSoulView;
	public GameObject soulInfoView;
	public GameObject soulItemListSet;
	public GameObject soulMenuSet;
	
	public int availibleSlotAmount;
	
	public UIGrid gridObject;
	public GameObject soulSlotItem;
	public GameObject addSlotBt;
	
	private GameObject[] target;
	
	public UILabel rubyLabel;
	public UILabel stoneLabel;
	
	public string soulLevelUpCondition;
	
	private NavigationManager navigationManagerScript;
	
	void OnEnable() {
		navigationManagerScript=GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
		SlotInitializeAction();
		// If slot array more than 0 (already selected), soul information view will showed automatic
		SoulInfoDetailView();
	}
	
	public void SoulInfoDetailView() {
		if(SoulManager.Instance.nowSelectedSoulNum==0) {
			noSelectSoulView.SetActive(true);
			soulInfoView.SetActive(false);
			soulMenuSet.SetActive(false);
		} else {
			noSelectSoulView.SetActive(false);
			soulInfoView.SetActive(true);
			soulMenuSet.SetActive(true);
		}
	}
	
	public void SlotInitializeAction() {
		availibleSlotAmount=StatController.instance.GetPrefsInt("availibleSlotAmount");
		navigationManagerScript.soulSlotAmount=availibleSlotAmount;
		// Cancels any half-built grid before restarting; callers destroy the old slotitem objects
		// first.
		StopAllCoroutines();
		StartCoroutine(SlotInitialize());
	}
	
	private IEnumerator SlotInitialize() {
		int count=0;
		// The do-while builds at least one slot even when the saved count is 0; listItemId is
		// 1-based to match nowSelectedSoulNum.
		do {
			GameObject slotItem=Instantiate(soulSlotItem) as GameObject;
			slotItem.transform.parent=gridObject.transform;
			slotItem.transform.localScale=Vector3.one;
			SoulListItem soulListItemScript=slotItem.GetComponent<SoulListItem>();
			soulListItemScript.listItemId=count+1;
			count++;
			// One slot per frame, so 30 slots take 30 frames to appear.
			yield return null;
		} while(count<availibleSlotAmount);
		if(availibleSlotAmount<102) {
			GameObject addSlot=Instantiate(addSlotBt) as GameObject;
			addSlot.transform.parent=gridObject.transform;
			addSlot.transform.localScale=Vector3.one;
		}
		gridObject.Reposition();
		// Marks the grid complete, which allows SoulInfoView.SoulLevelUpAction again.
		soulLevelUpCondition="ready";
	}
	
	public void SlotClickAction(int slotNum) {
		SoulManager.Instance.nowSelectedSoulNum=slotNum;
		noSelectSoulView.SetActive(false);
		// Off then on reruns SoulInfoView.OnEnable, redrawing it for the new slot.
		soulInfoView.SetActive(false);
		soulInfoView.SetActive(true);
		soulMenuSet.SetActive(true);
		target=GameObject.FindGameObjectsWithTag("slotitem");
		foreach(GameObject slot in target) {
			// Each slot checks itself against the new selection; objects without the handler are
			// skipped without error.
			slot.SendMessage("SelectedSlotCheck",null,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void RefreshPointLabel() {
		// Ruby part
		long rubyNum=CoinManager.Instance.Rubys;
		// The #,### format would print nothing for zero, so zero and negatives use plain ToString;
		// 1234567 becomes 1,234,567.
		if(rubyNum<=0) {
			rubyLabel.text=rubyNum.ToString();
		} else {
			rubyLabel.text=GetCommaText(rubyNum);
		}
		// Stone part
		long stoneNum=CoinManager.Instance.Stones;
		if(stoneNum<=0) {
			stoneLabel.text=stoneNum.ToString();
		} else {
			stoneLabel.text=GetCommaText(stoneNum);
		}
	}
	
	public string GetCommaText(long number) {
		return string.Format("{0:#,###}", number);
	}
	
	// Update is called once per frame
	void Update () {
		RefreshPointLabel();
	}
}
