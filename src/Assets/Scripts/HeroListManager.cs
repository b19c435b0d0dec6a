/*
 * Runs the hero roster screen. It fills a grid with one list item per hero type, then shows the
 * selected hero's levels, stats, upgrade prices and equipped souls. It also handles buying,
 * upgrading, resetting and choosing the leader. Heroes are numbered from 1, and NinjaInfoManager
 * arrays are indexed with the number minus 1. Levels persist through StatController prefs keyed
 * LevelHeroAttack, LevelHeroEnergy and LevelHeroSkill plus the hero number. Each action writes
 * these and then calls HeroInfoRefresh, which recomputes the prices the next action charges.
 */
using UnityEngine;
using System.Collections;

public class HeroListManager : MonoBehaviour {

	public int heroTypeAmount;
	public GameObject heroListObject;
	public UIGrid gridObject;
	private GameObject[] target;

	public GameObject bt_beforePurchase;
	public GameObject bt_beforePurchase2;
	public GameObject bt_attackLevelUp;
	public GameObject bt_energyLevelUp;
	
	
	public GameObject pop_purchaseHero;
	public UILabel pop_purchaseMentLabel;
	public UILabel heroPurchasePriceLabel;

	public GameObject pop_leaderHero;

	public UISprite leaderIconSprite;
	public UILabel heroNameLabel;
	public UILabel heroInfoLabel;
	public UISprite heroSprite;
	public UILabel heroLevelNum;
	public UILabel heroAttackNum;
	public UILabel heroEnergyNum;
	public UILabel heroSkillLevelNum;
	public GameObject fullUpMessage;

	public UILabel heroAttackTypeLabel;
	public UILabel heroSkillTypeLabel;

	/// <summary>
	/// Attack plus energy level; the upgrade actions treat 1500 as the cap.
	/// </summary>
	private int heroLevel;
	private int heroAttackLevel;
	private int heroEnergyLevel;
	private long heroPower;
	private long heroEnergy;
	private float attackSpeed;

	private int heroSkillLevel;
	/// <summary>
	/// Prices from the last HeroInfoRefresh; the upgrade actions charge these rather than
	/// recomputing them.
	/// </summary>
	private long attackLevelUpPriceNum;
	private long energyLevelUpPriceNum;

	public UILabel upgradeAttackPrice;
	public UILabel upgradeEnergyPrice;
	public UILabel upgradeSkillPriceLabel;
	private int upgradeSkillPrice;

	public GameObject heroUpgradeEffect;
	public GameObject skillUpgradeEffect;

	public GameObject[] soulSlot;
	public UISprite[] soulSprite;
	public UISprite[] addSoulSprite;

	/// <summary>
	/// Per-slot data for the four soul slots, index 0 to 3, rebuilt by each HeroInfoRefresh. A
	/// uniqueID of 0 marks an empty slot.
	/// </summary>
	private int[] soulUniqueId;
	private int[] soulTypeNum;
	private int[] soulLevelNum;
	private int[] soulGradeNum;
	private int heroSoulSlotNum;
	/// <summary>
	/// 1-based position in SoulManager.soulData of the soul in each slot, handed to SoulManager on
	/// click.
	/// </summary>
	private int[] soulListCount;

	public GameObject levelReset_Bt;
	public GameObject levelReset_CheckPop;
	public GameObject levelReset_ResultPop;

	private NinjaManager ninjaManagerScript;
	private NavigationManager navigationManagerScript;
	
	/// <summary>
	/// Runs each time the panel is enabled, starting the list rebuild and then hiding both popups.
	/// </summary>
	void OnEnable()
	{
		ninjaManagerScript = GameObject.Find("NinjaManager").GetComponent<NinjaManager>();
		navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
		heroTypeAmount = NinjaInfoManager.Instance.heroCharacterAmount;
		HeroListInitializeAction();
		pop_purchaseHero.SetActive(false);
		pop_leaderHero.SetActive(false);

	}

	public void HeroListInitializeAction()
	{
		StartCoroutine(HeroListInitialize());
	}
	
	/// <summary>
	/// Creates one item per frame, with ids 1 to heroTypeAmount. Being a do-while, it creates one
	/// item even when the amount is 0. The grid is laid out, and the selected hero shown, only
	/// after all items exist.
	/// </summary>
	IEnumerator HeroListInitialize()
	{
		int count = 0;
		do
		{
			GameObject listItem = (GameObject)Instantiate(heroListObject);
			listItem.transform.parent =  gridObject.transform;
			listItem.transform.localScale = Vector3.one;
			HeroListItem heroListItemScript = listItem.GetComponent<HeroListItem>();
			heroListItemScript.heroIdNum = count + 1;
			count++;
			yield return null;
		}while(count < heroTypeAmount);
		gridObject.Reposition();
		HeroInfoRefresh(ninjaManagerScript.nowSelectedHeroList);
	}

	public void HeroInfoRefresh(int heronum)
	{
		// Stores the shown hero as the selection that every other action here reads.
		ninjaManagerScript.nowSelectedHeroList = heronum;
		heroSkillLevel = StatController.instance.GetPrefsInt("LevelHeroSkill" + heronum.ToString()); 
		
		// Owned heroes get the upgrade buttons; unowned ones get the purchase button and their
		// ruby price.
		if(NinjaInfoManager.Instance.heroActivationCheck[heronum - 1] >0)
		{
			bt_beforePurchase.SetActive(false);
			bt_beforePurchase2.SetActive(false);
			bt_attackLevelUp.SetActive(true);
			bt_energyLevelUp.SetActive(true);
		}else
		{
			bt_beforePurchase.SetActive(true);
			bt_beforePurchase2.SetActive(false);
			bt_attackLevelUp.SetActive(false);
			bt_energyLevelUp.SetActive(false);
			fullUpMessage.SetActive(false);
			heroPurchasePriceLabel.text = NinjaInfoManager.Instance.heroPriceNum[heronum - 1].ToString();
		}
		
		heroAttackLevel = StatController.instance.GetPrefsInt("LevelHeroAttack" + heronum.ToString());
		heroEnergyLevel = StatController.instance.GetPrefsInt("LevelHeroEnergy" + heronum.ToString()); 
		heroSkillLevel = StatController.instance.GetPrefsInt("LevelHeroSkill" + heronum.ToString()); 
		
		// Example: attack level 7 and energy level 5 give hero level 12.
		heroLevel = heroAttackLevel + heroEnergyLevel;
		
		HeroStatLoad(heronum);

		if(heronum == NinjaInfoManager.Instance.leaderHeroNum)
		{
			leaderIconSprite.gameObject.SetActive(true);
		}else
		{
			leaderIconSprite.gameObject.SetActive(false);
		}

		heroNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Hero/hero_name" + heronum.ToString());
		heroInfoLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Hero/hero_info" + heronum.ToString());
		heroAttackTypeLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Hero/hero_attack" + heronum.ToString());
		heroSkillTypeLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Hero/hero_skill" + heronum.ToString());
		
		heroSprite.spriteName = "hero" + heronum.ToString();
		heroLevelNum.text = heroLevel.ToString();
		heroAttackNum.text = heroPower.ToString();
		heroEnergyNum.text = heroEnergy.ToString();
		heroSkillLevelNum.text = heroSkillLevel.ToString();

		if(NinjaInfoManager.Instance.heroActivationCheck[heronum - 1] >0)
		{
			// At level 1500 both upgrade buttons give way to the full message. A price is basic +
			// add × current level; for example basic 100, add 20 and attack level 5 give 200.
			if(heroLevel < 1500)
			{
				bt_attackLevelUp.SetActive(true);
				bt_energyLevelUp.SetActive(true);
				fullUpMessage.SetActive(false);
				int attackBasic = NinjaInfoManager.Instance.heroAttackLevelUpBasic[heronum - 1];
				int attackAdd = NinjaInfoManager.Instance.heroAttackLevelUpAdd[heronum - 1];
				attackLevelUpPriceNum = attackBasic + attackAdd * heroAttackLevel;
				upgradeAttackPrice.text = attackLevelUpPriceNum.ToString();
				
				int energyBasic = NinjaInfoManager.Instance.heroEnergyLevelUpBasic[heronum - 1];
				int energyAdd = NinjaInfoManager.Instance.heroEnergyLevelUpAdd[heronum - 1];
				energyLevelUpPriceNum = energyBasic + energyAdd * heroEnergyLevel;
				upgradeEnergyPrice.text = energyLevelUpPriceNum.ToString();
			}else
			{
				bt_attackLevelUp.SetActive(false);
				bt_energyLevelUp.SetActive(false);
				fullUpMessage.SetActive(true);
			}
		}
		
		// The skill price is computed for every hero, owned or not, by the same basic + add ×
		// level rule.
		int skillBasic = NinjaInfoManager.Instance.heroSkillLevelUpBasic[heronum - 1];
		int skillAdd = NinjaInfoManager.Instance.heroSkillLevelUpAdd[heronum - 1];
		upgradeSkillPrice = skillBasic + skillAdd * heroSkillLevel;
		upgradeSkillPriceLabel.text = upgradeSkillPrice.ToString();
		
		soulUniqueId = new int[4];
		soulTypeNum = new int[4];
		soulLevelNum = new int[4];
		soulGradeNum = new int[4];
		soulListCount = new int[4];
		
		for(int i= 0; i <4 ; i++)
		{
			
			// Unit numbers encode hero and slot as hero × 100 + slot. Hero 3, slot 2 gives 302,
			// and 302 % 100 - 1 = 1 is the array index. If several souls carry the same number,
			// the last one in soulData wins.
			heroSoulSlotNum = heronum * 100 + i+1;
		
			for(int j= 0; j < SoulManager.Instance.soulData.Count ; j++)
			{
				if(SoulManager.Instance.soulData[j].useUnitNum == heroSoulSlotNum)
				{
					int slotNum = heroSoulSlotNum % 100 - 1;
					soulUniqueId[slotNum] = SoulManager.Instance.soulData[j].uniqueID;
					soulTypeNum[slotNum] = SoulManager.Instance.soulData[j].soulNum;
					soulLevelNum[slotNum] = SoulManager.Instance.soulData[j].soulLevel;
					soulGradeNum[slotNum] = SoulManager.Instance.soulData[j].soulGrade;
					soulListCount[i] = j + 1; //영혼들의 UI List번호
				}
			}
		}

		// Filled slots show a hero sprite chosen by the soul's type number; empty slots show the
		// add icon.
		for(int i= 0; i <4 ; i++)
		{
			if(soulUniqueId[i] >0)
			{
				soulSprite[i].gameObject.SetActive(true);
				addSoulSprite[i].gameObject.SetActive(false);
				soulSprite[i].spriteName = "hero" + soulTypeNum[i].ToString();
			}else
			{
				soulSprite[i].gameObject.SetActive(false);
				addSoulSprite[i].gameObject.SetActive(true);
			}
		}

		// Tells every tagged list item to re-check its selection; items without a
		// SelectedHeroCheck receiver are skipped without error.
		target = GameObject.FindGameObjectsWithTag("herolistitem");
		
		foreach (GameObject obj in target)
		{
			obj.SendMessage("SelectedHeroCheck", null, SendMessageOptions.DontRequireReceiver);
		}

		// Reset is offered only from hero level 10.
		if(heroLevel >= 10)
		{
			levelReset_Bt.SetActive(true);
		}else
		{
			levelReset_Bt.SetActive(false);
		}
		
		NinjaInfoManager.Instance.HeroTeamInfoForTagMatch();
	}

	public void GoShopForHero()
	{
		navigationManagerScript.SubUiHide();
		navigationManagerScript.ShopManageUiOpen();
	}

	public void OpenLevelResetPopup()
	{
		levelReset_CheckPop.SetActive(true);
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}

	public void CloseLevelResetPopup()
	{
		levelReset_CheckPop.SetActive(false);
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}

	/// <summary>
	/// Costs 50 rubys and zeroes the selected hero's attack and energy levels; the skill level
	/// stays. With fewer than 50 rubys nothing happens and the popup stays open.
	/// </summary>
	public void LevelResetAction()
	{
		if(CoinManager.Instance.Rubys >= 50)
		{
			CoinManager.Instance.RemoveRubys(50);
			int selectedHero = ninjaManagerScript.nowSelectedHeroList;
			StatController.instance.SetPrefs("LevelHeroAttack" + selectedHero.ToString(), 0);
			StatController.instance.SetPrefs("LevelHeroEnergy" + selectedHero.ToString(), 0);
			HeroInfoRefresh(selectedHero);
			CloseLevelResetPopup();
			OpenLevelResetResultPopup();
		}

	}

	public void OpenLevelResetResultPopup()
	{
		levelReset_ResultPop.SetActive(true);
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}

	public void CloseLevelResetResultPopup()
	{
		levelReset_ResultPop.SetActive(false);
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}

	private void HeroStatLoad(int heronum)
	{
		// HeroStatSetting returns power, a speed value scaled by 0.1 (12 becomes 1.2) and energy,
		// in that order.
		long[] heroStat = new long[3];
		heroStat = NinjaInfoManager.Instance.HeroStatSetting(heronum);
		heroPower = heroStat[0];
		attackSpeed = heroStat[1] * 0.1f;
		heroEnergy = heroStat[2];
	}

	/// <summary>
	/// slotnum is 1-based (1 to 4). This only acts for owned heroes and uses soul data from the
	/// last HeroInfoRefresh. A filled slot also passes the soul's list position to SoulManager.
	/// </summary>
	public void SoulSlotClick(int slotnum)
	{
		
		if(NinjaInfoManager.Instance.heroActivationCheck[ninjaManagerScript.nowSelectedHeroList -1] != 0)
		{
			int unitnum = ninjaManagerScript.nowSelectedHeroList * 100 + slotnum;
		
			if(soulUniqueId[slotnum-1]>0)
			{
				SoulManager.Instance.nowSelectUnitType = "hero";
				SoulManager.Instance.nowSelectUnitNum = unitnum;
				SoulManager.Instance.nowSelectedSoulNum = soulListCount[slotnum-1] ;
				navigationManagerScript.InventoryOpen();
			}else
			{
				SoulManager.Instance.nowSelectUnitType = "hero";
				SoulManager.Instance.nowSelectUnitNum = unitnum;
				navigationManagerScript.InventoryOpen();
			}
		}
		
	}

	public void AttackLevelUpAction()
	{
		// Levels are re-read from prefs here; these locals hide the fields of the same names.
		int nowSelectedHero = ninjaManagerScript.nowSelectedHeroList;
		int heroAttackLevel = StatController.instance.GetPrefsInt("LevelHeroAttack" + nowSelectedHero.ToString());
		int heroEnergyLevel = StatController.instance.GetPrefsInt("LevelHeroEnergy" + nowSelectedHero.ToString());
		int heroLevel = heroAttackLevel + heroEnergyLevel;
		
		// Coins pay for attack levels. Short of coins below the cap, it only logs; at the cap with
		// enough coins, it refreshes; short of coins at the cap, it does nothing.
		if(attackLevelUpPriceNum <= CoinManager.Instance.Coins && heroLevel < 1500)
		{
			CoinManager.Instance.RemoveCoins(attackLevelUpPriceNum);
			int heroAttackLevelSet = heroAttackLevel + 1;
			StatController.instance.SetPrefs("LevelHeroAttack" + nowSelectedHero.ToString(), heroAttackLevelSet);
			HeroInfoRefresh(nowSelectedHero);
			StartCoroutine(HeroUpgradeMotion(nowSelectedHero));
			SoundManager.Instance.PlaySound(SoundManager.Instance.levelUpClip);
		}else if(attackLevelUpPriceNum > CoinManager.Instance.Coins && heroLevel < 1500)
		{
			Debug.Log("골드가 부족합니다.");
		}else if(attackLevelUpPriceNum <= CoinManager.Instance.Coins && heroLevel >= 1500)
		{
			Debug.Log("만렙입니다.");
			HeroInfoRefresh(nowSelectedHero);
		}
		
	}

	public void EnergyLevelUpAction()
	{
		int nowSelectedHero = ninjaManagerScript.nowSelectedHeroList;
		int heroAttackLevel = StatController.instance.GetPrefsInt("LevelHeroAttack" + nowSelectedHero.ToString());
		int heroEnergyLevel = StatController.instance.GetPrefsInt("LevelHeroEnergy" + nowSelectedHero.ToString());
		int heroLevel = heroAttackLevel + heroEnergyLevel;
		
		// Same flow as AttackLevelUpAction, but energy levels are paid in meats.
		if(energyLevelUpPriceNum <= CoinManager.Instance.Meats && heroLevel < 1500)
		{
			CoinManager.Instance.RemoveMeats(energyLevelUpPriceNum);
			int heroEnergyLevelSet = heroEnergyLevel + 1;
			StatController.instance.SetPrefs("LevelHeroEnergy" + nowSelectedHero.ToString(), heroEnergyLevelSet);
			HeroInfoRefresh(nowSelectedHero);
			StartCoroutine(HeroUpgradeMotion(nowSelectedHero));
			SoundManager.Instance.PlaySound(SoundManager.Instance.levelUpClip);
		}else if(energyLevelUpPriceNum > CoinManager.Instance.Meats && heroLevel < 1500)
		{
			Debug.Log("고기가 부족합니다.");
		}else if(energyLevelUpPriceNum <= CoinManager.Instance.Meats && heroLevel >= 1500)
		{
			Debug.Log("만렙입니다.");
			HeroInfoRefresh(nowSelectedHero);
		}
		
	}

	public void SkillLevelUpAction()
	{
		int nowSelectedHero = ninjaManagerScript.nowSelectedHeroList;
		int heroSkillLevel = StatController.instance.GetPrefsInt("LevelHeroSkill" + nowSelectedHero.ToString());
		
		// Only owned heroes can level skills; skill levels cap at 100 and are paid in stones.
		if(NinjaInfoManager.Instance.heroActivationCheck[ninjaManagerScript.nowSelectedHeroList -1] != 0)
		{
		if(upgradeSkillPrice <= CoinManager.Instance.Stones && heroSkillLevel < 100)
		{
			CoinManager.Instance.RemoveStones(upgradeSkillPrice);
			int heroSkillLevelSet = heroSkillLevel + 1;
			StatController.instance.SetPrefs("LevelHeroSkill" + nowSelectedHero.ToString(), heroSkillLevelSet);
			HeroInfoRefresh(nowSelectedHero);
			StartCoroutine(SkillUpgradeMotion(nowSelectedHero));
			SoundManager.Instance.PlaySound(SoundManager.Instance.soulLevelUp);
		}else if(upgradeSkillPrice > CoinManager.Instance.Stones && heroSkillLevel < 100)
		{
			Debug.Log("진화석이 부족합니다.");
		}else if(upgradeSkillPrice <= CoinManager.Instance.Stones && heroSkillLevel >= 100)
		{
			Debug.Log("만렙입니다.");
		}
		}
	}

	/// <summary>
	/// Shows the _1 variant of the portrait for 0.1 s of real time, so the flash runs even at time
	/// scale 0, and spawns the effect at a fixed world position.
	/// </summary>
	IEnumerator HeroUpgradeMotion(int heronum)
	{
		heroSprite.spriteName = "hero" + heronum.ToString() + "_1";
		Vector3 effectPosition = new Vector3(-0.35f, 0.6f,0f);
		Instantiate(heroUpgradeEffect, effectPosition, Quaternion.identity);
		
		yield return new WaitForSecondsRealtime(0.1f);
		heroSprite.spriteName = "hero" + heronum.ToString();
	}

	IEnumerator SkillUpgradeMotion(int heronum)
	{
		heroSprite.spriteName = "hero" + heronum.ToString() + "_1";
		Vector3 effectPosition = new Vector3(-0.3f, 0.65f,0f);
		Instantiate(skillUpgradeEffect, effectPosition, Quaternion.identity);
		yield return new WaitForSecondsRealtime(0.1f);
		heroSprite.spriteName = "hero" + heronum.ToString();
	}

	public void LeaderHeroSetting()
	{
		// The leader is kept in NinjaInfoManager and persisted under heroTeamPosition.
		NinjaInfoManager.Instance.leaderHeroNum = ninjaManagerScript.nowSelectedHeroList;
		StatController.instance.SetPrefs("heroTeamPosition", NinjaInfoManager.Instance.leaderHeroNum);
		HeroInfoRefresh(ninjaManagerScript.nowSelectedHeroList);
		LeaderCheckPopClose();
	}

	public void HeroActivationAction()
	{
		
		// Buys only when the ruby price is affordable and the hero is not yet owned. It then marks
		// ActivateHero and rebuilds the list, whose coroutine refreshes the selected hero at the
		// end.
		if(NinjaInfoManager.Instance.heroPriceNum[ninjaManagerScript.nowSelectedHeroList - 1] <= CoinManager.Instance.Rubys &&
		   NinjaInfoManager.Instance.heroActivationCheck[ninjaManagerScript.nowSelectedHeroList - 1] == 0)
		{
			pop_purchaseMentLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Magic/magic_noruby");
			CoinManager.Instance.RemoveRubys(NinjaInfoManager.Instance.heroPriceNum[ninjaManagerScript.nowSelectedHeroList - 1]);
			StatController.instance.SetPrefs("ActivateHero" +ninjaManagerScript.nowSelectedHeroList.ToString() , 1);
			navigationManagerScript.ItemDestroy("herolistitem");
			HeroListInitializeAction();
			PurchaseCheckPopClose();
		}else if(NinjaInfoManager.Instance.heroPriceNum[ninjaManagerScript.nowSelectedHeroList - 1] > CoinManager.Instance.Rubys)
		{
			pop_purchaseMentLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Magic/magic_noruby");
		}
	}

	public void PurchaseCheckPopOpen()
	{
		pop_purchaseHero.SetActive(true);
		pop_purchaseMentLabel.text = NinjaInfoManager.Instance.heroPriceNum[ninjaManagerScript.nowSelectedHeroList - 1].ToString() + " " + I2.Loc.LocalizationManager.GetTermTranslation("Hero/hero_getment");
		
	}

	public void PurchaseCheckPopClose()
	{
		pop_purchaseHero.SetActive(false);
	}

	public void LeaderCheckPopOpen()
	{
		// An unowned hero gets the purchase popup instead of the leader popup.
		if(NinjaInfoManager.Instance.heroActivationCheck[ninjaManagerScript.nowSelectedHeroList - 1] != 0)
		{
			pop_leaderHero.SetActive(true);
		}else
		{
			pop_purchaseHero.SetActive(true);
		}
		
	}

	public void LeaderCheckPopClose()
	{
		pop_leaderHero.SetActive(false);
	}

	void Update () {
	
	}


}
