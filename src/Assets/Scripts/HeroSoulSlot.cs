/*
 * Passes a click on a soul slot, with its 1-based slotNum, to the HeroListManager on the
 * HeroManage object.
 */
using UnityEngine;

public class HeroSoulSlot : MonoBehaviour {

	public int slotNum;

	private HeroListManager heroListManagerScript;
	
	void OnEnable()
	{
		heroListManagerScript = GameObject.Find("HeroManage").GetComponent<HeroListManager>();
	}

	public void SlotClickAction()
	{
		heroListManagerScript.SoulSlotClick(slotNum);
	}
	
	void Update () {
		
	}
}
