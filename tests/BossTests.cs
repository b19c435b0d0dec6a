using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The boss list opens from NavigationManager. Each item shows its boss sprite, and an unlocked
/// item offers a warp to the first stage of its block.
/// </summary>
public class BossListTests : GameTest
{
	[Fact]
	public void AnUnlockedBossWarpsToTheFirstStageOfItsBlock()
	{
		Boot();
		// A record of 250 unlocks item 3, whose block starts at stage 201. The popup asks about
		// 201, and the warp sets PlayingStage to 201.
		SetPref("ClearStageRecord", 250);
		Do("press NavigationManager BossListUiOpen");
		Assert.Equal("finaboss3", Find<UISprite>("bossListItem3/bossSprite").spriteName);
		Do("press bossListItem3 StageMoveAction");
		Assert.Equal("201 - go to this stage?", Find<UILabel>("StageMovePop/stageTargetLabel").text);
		Do("press BossListManager SceneMovingAction");
		// The scene move takes time. Four seconds pass before PlayingStage and the stage label are
		// read.
		Wait(4);
		Assert.Equal(201, Pref("PlayingStage"));
		Assert.Equal("201", Find<UILabel>("DefenseStageManager/stageNumLabel").text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALockedBossDoesNothingAndTheTabsSwitchTheSets()
	{
		Boot();
		Do("press NavigationManager BossListUiOpen");
		// With the boot record, item 2 is locked. The locked state shows the "_1" boss sprite and
		// the grey ground.
		Assert.Equal("finaboss2_1", Find<UISprite>("bossListItem2/bossSprite").spriteName);
		Assert.Equal("bosslist_ground_grey", Find<UISprite>("bossListItem2/groundSprite").spriteName);
		Do("press bossListItem2 StageMoveAction");
		// Pressing a locked item opens no popup at all.
		Assert.Null(GameObject.Find("StageMovePop"));

		Do("press bossListItem1 StageMoveAction");
		Assert.NotNull(GameObject.Find("StageMovePop"));
		Do("press BossListManager StageMovePopClose");
		Assert.Null(GameObject.Find("StageMovePop"));
		// Closing the popup without moving keeps PlayingStage at its boot value of 1.
		Assert.Equal(1, Pref("PlayingStage"));

		// Each tab replaces the whole item set. The crazy tab removes item 1 and shows item 19;
		// the extreme tab removes item 19 and shows item 54.
		Do("press bossListUI CrazyBossUiOpen");
		Assert.Equal("boss_bt_world", Find<UISprite>("btSprite_crazyBoss").spriteName);
		Assert.Null(GameObject.Find("bossListItem1"));
		Assert.Equal("boss_bg_crazy_grey", Find<UISprite>("bossListItem19/groundSprite").spriteName);
		Do("press bossListUI ExtreamBossUiOpen");
		Assert.Null(GameObject.Find("bossListItem19"));
		Assert.Equal("finaboss18_1", Find<UISprite>("bossListItem54/bossSprite").spriteName);
	}
}

public class BossRaidTests : GameTest
{
	/// <summary>A returning player (the first-run tutorial would close the list) with the prefs given, the Village loaded again to read them.</summary>
	static void BootWith(params (string key, int value)[] prefs)
	{
		Boot();
		SetPref("NewTutorialCheck", 1);
		foreach (var (key, value) in prefs) SetPref(key, value);
		SceneManager.LoadScene("Village");
		Wait(0.1f);
	}

	static void OpenRaidList()
	{
		Do("press NavigationManager BossDefenseUiOpen");
		// Two seconds let the list build its items before a press looks for them by name.
		Wait(2);
	}

	[Fact]
	public void BossOneCalledForRubiesIsBeatenByTheFieldNinjas()
	{
		BootWith();
		OpenRaidList();
		// Boss 1 costs 5 rubies. A first win pays 20 back, so the balance ends at start - 5 + 20,
		// with 5 stones added.
		Assert.Equal("5", Find<UILabel>("bossCallCostLabel").text);
		long rubies = CoinManager.Instance.Rubys, stones = CoinManager.Instance.Stones;
		Do("press bossMobListItem(Clone)#1 RequestBossCallByRuby");
		Assert.Equal(rubies - 5, CoinManager.Instance.Rubys);
		Assert.Equal("bossMob1(Clone)", GameObject.FindGameObjectWithTag("bossmob_d").name);
		Assert.Null(GameObject.Find("bossMobDefenseList"));
		Assert.Equal("300", Find<UILabel>("bossEnergyLabel").text);
		// Twenty-five seconds give the field ninjas time to beat a boss with 300 energy.
		Wait(25);
		Assert.Equal(1, Pref("bossKill1"));
		Assert.Equal(1, Pref("bossClear"));
		Assert.Equal(rubies - 5 + 20, CoinManager.Instance.Rubys);
		Assert.Equal(stones + 5, CoinManager.Instance.Stones);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TooFewRubiesCallNothingAndALockedBossHasNoButton()
	{
		BootWith();
		// This leaves exactly 4 rubies, one short of the 5 the call costs.
		CoinManager.Instance.RemoveRubys(CoinManager.Instance.Rubys - 4);
		OpenRaidList();
		Assert.Null(GameObject.Find("bossMobListItem(Clone)#2/bossCallBt"));
		// Boss 2 is still locked, so its item shows the "_1" profile sprite and has no call
		// button.
		Assert.Equal("boss_profile2_1", Play.Commands.Find("bossMobListItem(Clone)#2").transform.Find("bossMobSprite").GetComponent<UISprite>().spriteName);
		Do("press bossMobListItem(Clone)#1 RequestBossCallByRuby");
		Assert.Equal(4, CoinManager.Instance.Rubys);
		Assert.Null(GameObject.FindGameObjectWithTag("bossmob_d"));
		Assert.NotNull(GameObject.Find("bossMobDefenseList"));
	}

	[Fact]
	public void ARepeatWinPaysMeatAndALossPaysLess()
	{
		// Boss 1 is already killed and rewarded, so a repeat win pays meat but no rubies, and
		// bossReward1 stays at 1.
		BootWith(("bossClear", 49), ("bossKill1", 1), ("bossReward1", 1));
		for (int i = 0; i < 4; i++) Find<NinjaManager>("NinjaManager").AddNinjaInstantiate(0);
		OpenRaidList();
		long rubies = CoinManager.Instance.Rubys, stones = CoinManager.Instance.Stones, meat = CoinManager.Instance.Meats;
		Do("press bossMobListItem(Clone)#1 RequestBossCallByRuby");
		Wait(26);
		Assert.Equal(2, Pref("bossKill1"));
		Assert.Equal(1, Pref("bossReward1"));
		// Rubies are down only by the 5-ruby call, so the repeat win paid no rubies.
		Assert.Equal(rubies - 5, CoinManager.Instance.Rubys);
		Assert.Equal(stones + 5, CoinManager.Instance.Stones);
		Assert.True(CoinManager.Instance.Meats - meat >= 200);

		OpenRaidList();
		// Boss 50 costs 10, so the two calls together spend 5 + 10 = 15 rubies.
		Assert.Equal("10", Play.Commands.Find("bossMobListItem(Clone)#50").transform.Find("bossCallBt/bossCallCostLabel").GetComponent<UILabel>().text);
		meat = CoinManager.Instance.Meats;
		Do("press bossMobListItem(Clone)#50 RequestBossCallByRuby");
		Assert.Equal("bossMob50(Clone)", GameObject.FindGameObjectWithTag("bossmob_d").name);
		Wait(28);
		// After the loss, bossKill50 stays 0 and bossClear stays 49. Stones are unchanged from the
		// win, and meat rises by at least 100 against 200 for the win.
		Assert.Equal(0, Pref("bossKill50"));
		Assert.Equal(49, Pref("bossClear"));
		Assert.Equal(rubies - 15, CoinManager.Instance.Rubys);
		Assert.Equal(stones + 5, CoinManager.Instance.Stones);
		Assert.True(CoinManager.Instance.Meats - meat >= 100);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABossComesByItselfWhenTheTimerRunsOut()
	{
		// Starting from 595, the timer shows 00:03 two seconds later, so it counts to 600. The
		// boss arrives by itself, and the time label is then removed.
		BootWith(("bossCallTimeNow", 595));
		Assert.Equal("", Find<UILabel>("BossmobDefenseManager/timeLabel").text);
		Wait(2);
		Assert.Equal("00:03", Find<UILabel>("BossmobDefenseManager/timeLabel").text);
		Assert.Null(GameObject.FindGameObjectWithTag("bossmob_d"));
		Wait(4);
		Assert.Equal("bossMob1(Clone)", GameObject.FindGameObjectWithTag("bossmob_d").name);
		Assert.Null(GameObject.Find("BossmobDefenseManager/timeLabel"));
		Assert.Empty(Engine.Errors);
	}
}
