using System.Linq;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The Village past its first-run tutorial; a relaunch keeps the saved prefs (a new process, same device).</summary>
public abstract class PanelTest : GameTest
{
	protected static void Start()
	{
		Boot();
		// Set after Boot so the tutorial counts as done.
		SetPref("NewTutorialCheck", 1);
	}

	protected static string Label(string path) { return Find<UILabel>(path).text; }
	protected static string SpriteName(string path) { return Find<UISprite>(path).spriteName; }
	/// <summary>A child of the Nth active object of that name (a list item clone).</summary>
	protected static T Item<T>(string name, int n, string child) { return Commands.Find(name + "#" + n).transform.Find(child).GetComponent<T>(); }
	protected static bool Shown(string path) { return GameObject.Find(path) != null; }
	/// <summary>
	/// Only active objects with the exact name count, so hidden clones are left out.
	/// </summary>
	protected static int Count(string name) { return Engine.Objects.Count(o => o.name == name && o.activeInHierarchy); }
}

public class PanelTests : PanelTest
{
	[Fact]
	public void NinjaPanelUpgradesAttackForGoldAndLocksEvolution()
	{
		Start();
		Do("press NavigationManager NinjaManageUiOpen");
		Do("press NinjaListItem(Clone)#1 NinjaDatailViewAction");   // straight away: the new item's Start runs before the tap reaches it
		Assert.Equal("Ninja 1", Label("NinjaManage/ninjaNameLabel"));
		// The shown level fits the sum of the attack and energy levels: 1 + 1 = 2, later 3 + 1 =
		// 4.
		Assert.Equal("2", Label("NinjaManage/ninjaLevelNum"));
		Wait(2);
		// The list is built over time; 50 items once the wait is over.
		Assert.Equal(50, Count("NinjaListItem(Clone)"));
		long gold = CoinManager.Instance.Coins;
		Do("press NinjaManage AttackLevelUpAction");
		Do("press NinjaManage AttackLevelUpAction");
		// The first attack upgrade costs 300 gold, the second 400.
		Assert.Equal(gold - 300 - 400, CoinManager.Instance.Coins);
		Assert.Equal("4", Label("NinjaManage/ninjaLevelNum"));
		Assert.Equal(3, Pref("AttackLevelNinja1"));
		Do("press NinjaManage DontEvoNinjaOn");
		Assert.Equal(1, Pref("DontEvoNinja1"));
		Assert.True(Shown("NinjaManage/dontEvoBt"));
		Assert.False(Shown("NinjaManage/doEvoBt"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TooLittleGoldOrMeatChangesNothing()
	{
		Start();
		Do("press NavigationManager NinjaManageUiOpen");
		Wait(2);
		// 100 gold and 100 meat: below the 300 gold the first attack upgrade costs.
		CoinManager.Instance.RemoveCoins(CoinManager.Instance.Coins - 100);
		CoinManager.Instance.RemoveMeats(CoinManager.Instance.Meats - 100);
		Do("press NinjaManage AttackLevelUpAction");
		Do("press NinjaManage EnergyLevelUpAction");
		Assert.Equal(100, CoinManager.Instance.Coins);
		Assert.Equal(100, CoinManager.Instance.Meats);
		// Unchanged from the starting level 1.
		Assert.Equal(1, Pref("AttackLevelNinja1"));
		Assert.Equal(1, Pref("EnergyLevelNinja1"));
		Assert.Equal("2", Label("NinjaManage/ninjaLevelNum"));
	}

	[Fact]
	public void HeroPanelUpgradesUnlocksAndSetsTheLeader()
	{
		Start();
		Do("press NavigationManager HeroManageUiOpen");
		Wait(0.5f);
		long gold = CoinManager.Instance.Coins;
		Do("press HeroManage AttackLevelUpAction");
		Assert.Equal(gold - 300, CoinManager.Instance.Coins);
		Assert.Equal("18", Label("HeroManage/heroAttackNum"));
		Assert.Equal(1, Pref("LevelHeroAttack1"));

		Do("press HeroListItem(Clone)#2 HeroDatailViewAction");
		Assert.Equal("hero2_grey", Item<UISprite>("HeroListItem(Clone)", 2, "heroSprite").spriteName);
		Do("press HeroManage PurchaseCheckPopOpen");
		Do("press HeroManage HeroActivationAction");
		// 1200 starting rubies minus 400 for hero 2.
		Assert.Equal(1200 - 400, CoinManager.Instance.Rubys);
		Assert.Equal(1, Pref("ActivateHero2"));
		Wait(0.5f);
		Assert.Equal("hero2", Item<UISprite>("HeroListItem(Clone)", 2, "heroSprite").spriteName);
		Do("press HeroManage LeaderCheckPopOpen");
		Do("press HeroManage LeaderHeroSetting");
		Assert.Equal(2, Pref("heroTeamPosition"));
		Assert.True(Shown("HeroManage/leaderIconSprite"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TooFewRubiesLeaveTheHeroLocked()
	{
		Start();
		Do("press NavigationManager HeroManageUiOpen");
		Wait(0.5f);
		// 100 rubies, below the 400 hero 2 costs.
		CoinManager.Instance.RemoveRubys(CoinManager.Instance.Rubys - 100);
		Do("press HeroListItem(Clone)#2 HeroDatailViewAction");
		Do("press HeroManage PurchaseCheckPopOpen");
		Do("press HeroManage HeroActivationAction");
		Assert.Equal("Not enough rubies.", Label("pop_purchaseHero/pop_purchaseMentLabel"));
		Assert.Equal(100, CoinManager.Instance.Rubys);
		// An unset pref reads 0.
		Assert.Equal(0, Pref("ActivateHero2"));
		Assert.Equal("hero2_grey", Item<UISprite>("HeroListItem(Clone)", 2, "heroSprite").spriteName);
	}

	[Fact]
	public void TeamTakesANinjaAndAHeroAndTheNextStageSpawnsThem()
	{
		Start();
		// The two taps leave a ninja2 outside the team, shown as remainNinja1.
		Do("tap ninja1(Clone)");
		Do("tap ninja1(Clone)");
		Wait(1);
		Do("press NavigationManager HeroManageUiOpen");
		Wait(0.5f);
		Do("press HeroListItem(Clone)#2 HeroDatailViewAction");
		Do("press HeroManage PurchaseCheckPopOpen");
		Do("press HeroManage HeroActivationAction");
		Do("press NavigationManager GoBackVillage");

		Do("press NavigationManager TeamManageUiOpen");
		Assert.Equal("ninja2", SpriteName("remainNinja1/ninjaSprite"));
		Do("press remainNinja1 MemberChageAction");
		Assert.Equal(1, Pref("ninjaTeamPosition1"));
		Assert.Equal(2, Pref("ninjaTeamPosition2"));
		Assert.Equal("ninja2", SpriteName("teamSlot2/ninjaSprite"));
		Do("press TeamManager HeroListOpen");
		Do("press heroUnit2 MemberChageActionHero");
		Assert.Equal(2, Pref("heroTeamPosition"));
		Assert.Equal("hero2", SpriteName("bt_nowHero/nowHeroSprite"));
		Do("press NavigationManager GoBackVillage");

		int stage = Pref("PlayingStage");
		// Polls up to 90 s for the stage to change; the next stage spawns the team, then 3 s for
		// it to appear.
		for (int i = 0; i < 90 && Pref("PlayingStage") == stage; i++) Wait(1);
		Wait(3);
		Assert.True(Shown("ninjaGroup/teamNinja1(Clone)"));
		Assert.True(Shown("ninjaGroup/teamNinja2(Clone)"));
		Assert.True(Shown("heroGroup/hero2(Clone)"));
		// Hero 2 is the leader now, so hero 1 is no longer spawned.
		Assert.False(Shown("heroGroup/hero1(Clone)"));
	}

	[Fact]
	public void TeamRefusesToEmptyItsOnlyNinjaOrToOverfill()
	{
		Start();
		Do("press NavigationManager TeamManageUiOpen");
		// Slot 1 holds the only ninja, so removing it is refused.
		Do("press teamSlot1 PositionClickAction");
		Assert.Equal("Keep at least one ninja in the team.", Label("mentLabel"));
		Assert.Equal(1, Pref("ninjaTeamPosition1"));
		Assert.Equal("ninja1", SpriteName("teamSlot1/ninjaSprite"));
		Do("press NavigationManager GoBackVillage");

		Do("tap ninja1(Clone)");
		Do("tap ninja1(Clone)");
		Wait(1);
		// Nine slots locked and slots 2 to 10 set to 100 leave no free slot. The relaunch reads
		// these prefs.
		SetPref("lockedSlotAmount", 9);
		for (int i = 2; i <= 10; i++) SetPref("ninjaTeamPosition" + i, 100);
		Restart();
		Do("press NavigationManager TeamManageUiOpen");
		Assert.Equal("team_icon_lock", SpriteName("teamSlot2/iconSprite"));
		Do("press remainNinja1 MemberChageAction");
		Assert.Equal("There is no empty slot in the team.", Label("mentLabel"));
		// Slot 2 keeps its value after the refusal.
		Assert.Equal(100, Pref("ninjaTeamPosition2"));
		Assert.Empty(Engine.Errors);
	}
}
