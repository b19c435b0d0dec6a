/*
 * Displays one team slot from ninjaTeamPositionData, where 0 means empty, 100 means locked and any
 * other value is a ninja number. It also publishes that ninja's stats into NinjaInfoManager's
 * per-slot arrays. Clicking a filled slot removes the ninja unless it is the only member, and
 * clicking an empty slot opens the ninja list. After a removal, TeamManager.NinjaSlotRefresh
 * repacks and saves the slots.
 */
using UnityEngine;

public class NinjaTeamUnit : MonoBehaviour {

	public int ninjaSlotNum;

    public UISprite iconSprite;

	public UISprite ninjaSprite;

	int slotCondition;

	float attackSpeed;
	long ninjaPower;
	int ninjaLevel;
	long ninjaEnergy;
	long ninjaNowEnergy;

	long criticalNum;
	long avoidNum;

	TeamManager teamManagerScript;

	DefenseStageManager defenStageManagerScript;


	void OnEnable ()
	{
		teamManagerScript = GameObject.Find("TeamManager").GetComponent<TeamManager>();
		defenStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();


		ReloadSlotInfo ();
	}

	void ReloadSlotInfo()
	{ 
		// Both sprites are hidden first, so only the one matching the slot state is shown.
		iconSprite.gameObject.SetActive (false);
		ninjaSprite.gameObject.SetActive (false);

		slotCondition = NinjaInfoManager.Instance.ninjaTeamPositionData [ninjaSlotNum-1];

		if (slotCondition == 0) { 
		
			iconSprite.gameObject.SetActive (true);
			iconSprite.spriteName = "team_icon_add_ninja";
		
		} 

		else if (slotCondition == 100) { 
		
			iconSprite.gameObject.SetActive (true);
			iconSprite.spriteName = "team_icon_lock";

		} 

		else { 

			ninjaSprite.gameObject.SetActive (true);
			ninjaSprite.spriteName = "ninja" + slotCondition;

			StatSetting (slotCondition);
			
		}
	}

	void StatSetting(int ninjanum)
	{ 
	
		// Stat order is [0] power, [1] attack interval in tenths of a second (20 becomes 2.0), [2]
		// energy, [3] critical and [4] avoid.
		long[] ninjaStats = new long[5];
		ninjaStats = NinjaInfoManager.Instance.NinjaStatSetting (ninjanum);

		ninjaPower = ninjaStats [0];
		attackSpeed = ninjaStats [1] * 0.1f;

		ninjaEnergy = ninjaStats [2];

		criticalNum = ninjaStats [3];
		avoidNum = ninjaStats [4];

		// Slot numbers are 1-based, so slot 1 writes entry 0 of each array.
		NinjaInfoManager.Instance.myNinjaAttack [ninjaSlotNum-1] = ninjaPower;
		NinjaInfoManager.Instance.myNinjaEnergy [ninjaSlotNum-1] = ninjaEnergy;
		NinjaInfoManager.Instance.myNinjaSpeed [ninjaSlotNum-1] = attackSpeed;
		NinjaInfoManager.Instance.myNinjaCritical [ninjaSlotNum-1] = criticalNum;
		NinjaInfoManager.Instance.myNinjaAvoid [ninjaSlotNum-1] = avoidNum;


		}

	public void PositionClickAction()
	{
	
		// slotCondition is the value read at the last OnEnable. A team with one member keeps that
		// member.
		if (slotCondition != 0 && NinjaInfoManager.Instance.ninjaMemberAmount <= 1) 
		{

			defenStageManagerScript.MentShow ("onlyone");		
		}

		else if (slotCondition != 0 && slotCondition != 100){
		
			NinjaInfoManager.Instance.ninjaTeamPositionData [ninjaSlotNum-1] = 0;

			teamManagerScript.NinjaSlotRefresh ();

		
		}

		// Only an empty slot opens the ninja list.
		if (slotCondition == 0) {

			teamManagerScript.ListUiOpen();

		}


	}
				


	// Update is called once per frame
	void Update ()
	{
		
	}
}
