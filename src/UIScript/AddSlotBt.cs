/*
 * Sells extra soul inventory slots: a click spends 100 rubies for 3 more slots, saves the new
 * count in prefs, then rebuilds the inventory grid from SoulManager data.
 */
using UnityEngine;

public class AddSlotBt : MonoBehaviour {
	
	private SoulInventory soulInventoryScript;
	private NavigationManager navigationManagerScript;
	
	void OnEnable() {
		soulInventoryScript=GameObject.Find("SoulInventory").GetComponent<SoulInventory>();
		navigationManagerScript=GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
	}
	
	private void OnClick() {
		int availableSlotNum=StatController.instance.GetPrefsInt("availibleSlotAmount");
		// Buys only below 102 slots with at least 100 rubies; e.g. 99 slots become 102, after
		// which SlotInitialize no longer adds this button.
		if(availableSlotNum<102 && CoinManager.Instance.Rubys>=100) {
			int countNum=availableSlotNum+3;
			StatController.instance.SetPrefs("availibleSlotAmount",countNum);
			CoinManager.Instance.RemoveRubys(100);
			ReloadInventory();
		}
	}
	
	private void ReloadInventory() {
		SoulManager.Instance.ResetList();
		navigationManagerScript.ItemDestroy("slotitem");
		SoulManager.Instance.InventoryDataLoad();
		soulInventoryScript.SlotInitializeAction();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
