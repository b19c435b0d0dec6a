/*
 * Runs the team screen. It switches between the ninja and hero lists, shows the chosen hero stored
 * in the "heroTeamPosition" pref, and lists cleared ninjas that are not on the team.
 * NinjaSlotRefresh rewrites NinjaInfoManager's slot data as members first, then empty slots, then
 * locked ones, then closes the lists and saves. NinjaListUnit and NinjaTeamUnit call it after
 * changing slot data, and HeroListUnit calls AddHeroAction after a hero is chosen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeamManager : MonoBehaviour {

	int allSlotAmount;
	int nowNinjaSlotAmount;
	int blankSlot;
	int lockedSlot;

	public GameObject ninjaTeamList;

	public GameObject ninjaRemainListView;

	public GameObject heroRemainListView;

	public GameObject bt_addHero;

	public GameObject bt_nowHero;

	public UISprite nowHeroSprite;

	int nowPlayedHeroNum;

	public UISprite btSpriteNinjaList;

	public UISprite btSpriteHeroList;

	public GameObject[] remainNinjaObject;

	/// <summary>
	/// Ninja numbers not on the team, filled by CheckRemainNinja. NinjaListUnit entries index this
	/// array from 1.
	/// </summary>
	public int[] remainNinjaNum;  

	public GameObject[] remainHeroObject;

	/// <summary>
	/// Scratch copy of the packed slot layout built by NinjaSlotRefresh.
	/// </summary>
	public int[] ninjaTeamNumber;

	int nowNinjaSlotCount;
	public int heroTeamNumber;

	void Start () 
	{
	}

	public void HeroListOpen()
	{
		ninjaRemainListView.SetActive(false);

		//영웅 목록 열고 ..
		heroRemainListView.SetActive(true);

		btSpriteNinjaList.spriteName = "bt_gray";
		btSpriteHeroList.spriteName = "bt_green";

		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);

	}
	public void RemoveHero()
	{

		// Shows the add button and stores 0, which ListUiOpen reads as no hero.
		bt_nowHero.SetActive (false);
		bt_addHero.SetActive (true);

		StatController.instance.SetPrefs ("heroTeamPosition", 0);


	}

	public void AddHeroAction(int heronum)
	{

		bt_nowHero.SetActive (true);
		bt_addHero.SetActive (false);

		nowHeroSprite.spriteName = "hero" + heronum;

	}

	void MemberSlotAmount()
	{
		allSlotAmount = NinjaInfoManager.Instance.ninjaTeamSlotNum;
	}

	void TeamMemberInitialize()
	{
	}

	public void ListUiClose()
	{
		// Hides every list entry, so stale ones from an earlier CheckRemainNinja stay off.
		for (int i=0;i<remainNinjaObject.Length;i++) 
		{
			remainNinjaObject[i].SetActive (false);
		}
			ninjaTeamList.SetActive (false);
			ninjaRemainListView.SetActive (false);
	}

	public void ListUiOpen()
	{

		ninjaTeamList.SetActive (true);
		ninjaRemainListView.SetActive (true);
		heroRemainListView.SetActive(false);

		// Runs on each open, so the list reflects the current team.
		CheckRemainNinja ();

		// A stored value above 0 is the hero number shown on the current-hero button.
		nowPlayedHeroNum = StatController.instance.GetPrefsInt ("heroTeamPosition");

		if (nowPlayedHeroNum > 0) {

			bt_nowHero.SetActive (true);
			bt_addHero.SetActive (false);

			nowHeroSprite.spriteName = "hero" + nowPlayedHeroNum;

		}
		else
		{

			bt_nowHero.SetActive (false);
			bt_addHero.SetActive (true);
		}
		btSpriteNinjaList.spriteName = "bt_green";
		btSpriteHeroList.spriteName = "bt_gray";

		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);
	}


	/// <summary>
	/// Packs the slot data. For example, 5 slots holding [0, 4, 0, 2, 100] with lockedSlotAmount 1
	/// give members [4, 2] and blank = 5 - 2 - 1 = 2, so the result is [4, 2, 0, 0, 100]. Locked
	/// positions are rebuilt from lockedSlotAmount, not from where 100 stood.
	/// </summary>
	public void NinjaSlotRefresh()
	{

		allSlotAmount = NinjaInfoManager.Instance.ninjaTeamSlotNum;

		ninjaTeamNumber = new int[allSlotAmount];

		nowNinjaSlotCount = 0;

		for (int i=0; i<NinjaInfoManager.Instance.ninjaTeamSlotNum;i++) 
		{

			if(NinjaInfoManager.Instance.ninjaTeamPositionData[i] != 0 && NinjaInfoManager.Instance.ninjaTeamPositionData[i] != 100)
			{
				ninjaTeamNumber [nowNinjaSlotCount] = NinjaInfoManager.Instance.ninjaTeamPositionData [i];
				nowNinjaSlotCount++;
			}
		}

		lockedSlot = NinjaInfoManager.Instance.lockedSlotAmount;
		blankSlot = allSlotAmount - nowNinjaSlotCount - lockedSlot;
	

		for (int i=0; i<blankSlot; i++) 
		{
			ninjaTeamNumber [nowNinjaSlotCount] = 0;
			nowNinjaSlotCount++;
		}


		for (int i=0; i<lockedSlot; i++) 
		{
			ninjaTeamNumber [nowNinjaSlotCount] = 100;
			nowNinjaSlotCount++;
		}

		for (int i=0; i<allSlotAmount; i++) 
		{
			NinjaInfoManager.Instance.ninjaTeamPositionData[i] = ninjaTeamNumber[i];
		}

		ListUiClose ();



		NinjaInfoManager.Instance.NinjaTeamPositionSave ();
	}

	/// <summary>
	/// Lists ninjas 1 to clearNinjaLevelNum that are missing from the first ninjaMemberAmount
	/// slots, which hold the members after packing. For example, 5 cleared with team [4, 2] gives 3
	/// remaining, [1, 3, 5], and entries 0–2 are shown. The loop stops once remainNinjaAmount
	/// ninjas are found.
	/// </summary>
	public void CheckRemainNinja()
	{
		
		//현재 남은 갯수 구해놓고 .. 
		int nowClearedNinja = NinjaInfoManager.Instance.clearNinjaLevelNum;
		int remainNinjaAmount = nowClearedNinja - NinjaInfoManager.Instance.ninjaMemberAmount;
		int nowAmountCheck = 0;
		remainNinjaNum = new int[remainNinjaAmount];

		//체크 ..해서 .. 
		for (int i=0; i<nowClearedNinja; i++) 
		{


			if (nowAmountCheck >= remainNinjaAmount) 
			{
				break;
			}

			int teamSlotFlag = NinjaInfoManager.Instance.ninjaMemberAmount;
			int ninjaNumFlag = 0;
			int checkNinjaNumFlag = 0;
		
			ninjaNumFlag = i+1;

			for (int j=0;j<teamSlotFlag;j++) 
			{
				if (ninjaNumFlag == NinjaInfoManager.Instance.ninjaTeamPositionData [j]) {
					checkNinjaNumFlag++;
				}
			}

			if (checkNinjaNumFlag == 0) 
			{
				remainNinjaNum [nowAmountCheck] = ninjaNumFlag;
				remainNinjaObject [nowAmountCheck].SetActive (true);
				nowAmountCheck++;

			}
		}
	}


	// Update is called once per frame
	void Update ()
	{
        
    }
}
