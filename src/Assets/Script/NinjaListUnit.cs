/*
 * One entry in the list of ninjas not on the team. Clicking it puts that ninja into the first free
 * team slot, or shows "noblank" when no slot is free.
 */
using UnityEngine;

public class NinjaListUnit : MonoBehaviour {

	public int remainNinjaNum;

	public UISprite ninjaSprite; 

	TeamManager teamManagerScript;

	DefenseStageManager defenStageManagerScript;

	void OnEnable ()
	{
		teamManagerScript = GameObject.Find("TeamManager").GetComponent<TeamManager>();
		defenStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();

		NinjaSpriteCheck ();
	}

	void NinjaSpriteCheck()
	{
		// remainNinjaNum is a 1-based index into TeamManager.remainNinjaNum, which
		// CheckRemainNinja fills before activating this entry.
		ninjaSprite.spriteName = "ninja" + teamManagerScript.remainNinjaNum[remainNinjaNum-1];
	}

	public void MemberChageAction()
	{

		if (NinjaInfoManager.Instance.blankSlotAmount >= 1) 
		{
			// Index ninjaMemberAmount is the slot right after the members, because
			// NinjaSlotRefresh packs members to the front. The refresh then repacks and saves.
			NinjaInfoManager.Instance.ninjaTeamPositionData[
				NinjaInfoManager.Instance.ninjaMemberAmount] = teamManagerScript.remainNinjaNum[remainNinjaNum-1];

			teamManagerScript.NinjaSlotRefresh ();
		} 
		else 
		{

			defenStageManagerScript.MentShow ("noblank");

		}
	}


}
