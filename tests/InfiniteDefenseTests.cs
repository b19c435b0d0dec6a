using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class InfiniteDefenseTests : GameTest
{
	/// <summary>The server stand-in, then the game; the nickname registered the way the game asks for it (entry → ID_NO → popup).</summary>
	void BootRegistered()
	{
		Environment.SetEnvironmentVariable("PLAYER_ID", "idef-player");
		StartServer();
		Boot();
		Do("press NavigationManager BattleModeUiOpen");
		// For an ID with no nickname this opens the nickname popup instead of loading the lounge.
		Do("press battleModeUI IdefEnterCheck");
		Do("type ServerDataManager/nickNameInput Alice");
		Do("press ServerDataManager NickNameSave");
	}

	void EnterLounge()
	{
		BootRegistered();
		// After the nickname is saved the game is still in the Village, so entry is tapped again
		// to reach ID_lounge.
		Do("press NavigationManager BattleModeUiOpen");
		Do("press battleModeUI IdefEnterCheck");
		// Gives the lounge's sync time to fill the ticket and ranking labels read by the tests.
		Wait(0.2f);
	}

	void StartRun()
	{
		EnterLounge();
		Do("press InfiniteLoungeManager GoInfiniteDefenseBattle");
		Wait(0.2f);
	}

	static string Label(string path) { return Play.Commands.Find(path).GetComponent<UILabel>().text; }
	static int Children(string name) { return GameObject.Find(name).transform.childCount; }

	[Fact]
	public void EntryChecksTheNetworkThenTheIdThenLoadsTheLounge()
	{
		// No server yet: entry must stay in the Village and show the check-your-connection
		// message.
		Boot();
		Do("press NavigationManager BattleModeUiOpen");
		Do("press battleModeUI IdefEnterCheck");
		Assert.Equal("Village", Engine.ActiveScene);
		Assert.Equal(I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet"), Label("ServerDataManager/nickNameGuideLabel"));

		Environment.SetEnvironmentVariable("PLAYER_ID", "idef-player");
		StartServer();
		// The same tap, now with a server, reaches the nickname popup.
		Do("press battleModeUI IdefEnterCheck");
		Assert.NotNull(GameObject.Find("nickNamePopup"));
		Do("type ServerDataManager/nickNameInput Alice");
		Do("press ServerDataManager NickNameSave");
		Do("press NavigationManager BattleModeUiOpen");
		Do("press battleModeUI IdefEnterCheck");
		Assert.Equal("ID_lounge", Engine.ActiveScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoungeSyncShowsTicketsAndRankingAndTabsAndLeaves()
	{
		EnterLounge();
		Assert.Equal("20 / 20", Label("playRemainLabel"));
		// While tickets remain, the ruby start button is not shown.
		Assert.Null(GameObject.Find("playBtRuby"));
		// The only registered player, so first in the ranking.
		Assert.Equal("1. Alice", Label("rankingListItem(Clone)/userNickLabel"));
		Assert.Equal("1", Label("myRankingNumLabel"));
		Assert.Equal("Alice", NinjaInfoManager.Instance.pvpNickNamePlayer);

		Do("press InfiniteLoungeManager GuideUIOpen");
		Assert.NotNull(GameObject.Find("contents_Guide"));
		Assert.Null(GameObject.Find("contents_Ranking"));
		Assert.Equal("bt_arr_green", Play.Commands.Find("menu2Sprite").GetComponent<UISprite>().spriteName);
		Do("key Escape");
		Do("wait 0.1");
		Assert.Equal("Village", Engine.ActiveScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RunStartsForATicketAndForTenRubies()
	{
		EnterLounge();
		Do("press InfiniteLoungeManager GoInfiniteDefenseBattle");
		Wait(0.2f);
		Assert.Equal("ID_battle", Engine.ActiveScene);
		Assert.Equal("1/100", Label("waveNumLabel"));
		// A run starts with 70 leaves. A ninja costs 20 of them, so one summon leaves 50.
		Assert.Equal("70/500", Label("leafAmountLabel"));
		Assert.Equal(1, NinjaInfoManager.Instance.iDefTicketUsed);

		Do("key Escape");
		Assert.NotNull(GameObject.Find("exitPopUp"));
		Do("press InfiniteDefManager BackToLounge");
		Wait(0.2f);
		// The ticket is spent when the run starts, not when it ends.
		Assert.Equal("19 / 20", Label("playRemainLabel"));

		Do("press InfiniteLoungeManager GoInfiniteDefenseBattleForRuby");
		Wait(0.2f);
		Assert.Equal("ID_battle", Engine.ActiveScene);
		// 1200 starting rubies minus the 10-ruby start.
		Assert.Equal(1190, CoinManager.Instance.Rubys);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ServerDownAfterTheUploadStopsTheSyncWithoutErrors()
	{
		BootRegistered();
		Do("press NavigationManager BattleModeUiOpen");
		Do("press battleModeUI IdefEnterCheck");
		ServerStopsAnswering();   // after the lounge's upload
		Wait(0.5f);
		Assert.Equal("ID_lounge", Engine.ActiveScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RubyStartWithTooFewRubiesDoesNothing()
	{
		EnterLounge();
		// Leaves exactly 9 rubies, one short of the 10 a ruby start costs.
		CoinManager.Instance.RemoveRubys(CoinManager.Instance.Rubys - 9);
		Do("press InfiniteLoungeManager GoInfiniteDefenseBattleForRuby");
		Wait(0.2f);
		Assert.Equal("ID_lounge", Engine.ActiveScene);
		Assert.Equal("9", Label("rubyLabel"));
	}

	[Fact]
	public void NinjaIsSummonedForLeavesAndHeroIsDeployed()
	{
		// Seeds Unity's random generator so the run, and the energy-bar check below, come out the
		// same every time.
		UnityEngine.Random.InitState(2);
		StartRun();
		Do("press ninjaListItem(Clone) NinjaListClickAction");
		Do("press heroListItem(Clone)#1 HeroListClickAction");
		Assert.Equal("ninja1(Clone)", GameObject.Find("ninjaGroup").transform.GetChild(0).name);
		Assert.Equal("hero1(Clone)", GameObject.Find("heroGroup").transform.GetChild(0).name);
		// 70 − 20 for the ninja; deploying the hero costs no leaves.
		Assert.Equal(50, Find<InfiniteDefManager>("InfiniteDefManager").nowLeafAmountNum);
		Assert.Equal("1/20", Label("ninjaAmountLabel"));
		Assert.Equal("hero1_grey", Play.Commands.Find("heroListItem(Clone)#1").GetComponent<Id_HeroListItem>().heroSprite.spriteName);
		Wait(3f);
		Assert.Equal(1, Children("heroGroup"));
		Assert.True(Find<Id_NinjaControl>("ninja1(Clone)").ninjaEnergybar.Value < 1f);   // monsters shoot at ninjas too while a hero stands
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TooFewLeavesSummonNothingAndAHeroDeploysOnceAndOnlyWhenActivated()
	{
		StartRun();
		// 70 − 3 × 20 = 10 leaves. The fourth press cannot pay 20, so it summons nothing.
		for (int i = 0; i < 4; i++) Do("press ninjaListItem(Clone) NinjaListClickAction");
		Assert.Equal(3, Children("ninjaGroup"));
		Assert.Equal(10, Find<InfiniteDefManager>("InfiniteDefManager").nowLeafAmountNum);
		Assert.Equal("ninja1_2", Play.Commands.Find("ninjaListItem(Clone)/ninjaSprite").GetComponent<UISprite>().spriteName);

		Do("press heroListItem(Clone)#1 HeroListClickAction");
		// The second press on the same hero must not deploy it again; hero #2 is not activated and
		// must not deploy at all.
		Do("press heroListItem(Clone)#1 HeroListClickAction");
		Do("press heroListItem(Clone)#2 HeroListClickAction");
		Assert.Equal(1, Children("heroGroup"));
	}

	[Fact]
	public void DragonFireKillsTheMonstersOnTheFieldOnce()
	{
		StartRun();
		Wait(1f);
		// Snapshot taken before the fire, since the group fills up again afterwards.
		GameObject[] monsters = GameObject.Find("monsterGroup").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
		Assert.NotEmpty(monsters);
		Do("press InfiniteDefManager DragonFireRun");
		Wait(1f);
		// Unity's == on a destroyed object is true, which Assert.Null would not see.
		Assert.All(monsters, m => Assert.True(m == null));
		int kills = NinjaInfoManager.Instance.iDefMonsterKillAmount;
		// At least the snapshot: monsters spawned and killed during the wait count too.
		Assert.True(kills >= monsters.Length);
		Assert.Equal(kills.ToString(), Label("monsterKillAmountLabel"));
		Assert.Equal("0", Label("fireCountLabel"));

		// With no fire left, a second press kills nothing and the field fills again.
		Do("press InfiniteDefManager DragonFireRun");
		Wait(1f);
		Assert.Equal("0", Label("fireCountLabel"));
		Assert.NotEmpty(GameObject.Find("monsterGroup").transform.Cast<Transform>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RunEndsShowsTheResultAndTheLoungeReportsIt()
	{
		StartRun();
		long gold = CoinManager.Instance.Coins, rubies = CoinManager.Instance.Rubys;
		// 3x speed shortens the wait for the run to end.
		Do("press InfiniteDefManager SpeedUpBtOn");
		Assert.Equal(3f, Time.timeScale);
		Wait(0.5f);
		Do("press InfiniteDefManager DragonFireRun");
		GameObject popup = Find<InfiniteDefManager>("InfiniteDefManager").defenseResultPopup;
		// Polls up to 150 × 0.1 s = 15 s for the result popup.
		for (int i = 0; i < 150 && !popup.activeSelf; i++) Wait(0.1f);
		Assert.True(popup.activeSelf);
		int kills = NinjaInfoManager.Instance.iDefMonsterKillAmount, reward = NinjaInfoManager.Instance.iDefReward;
		Assert.True(kills > 0);
		Assert.Equal(kills.ToString(), Label("killedMonsterNumLabel"));
		Assert.Equal(reward.ToString(), Label("getCoinNumLabel"));

		Wait(3f);
		Assert.Equal("ID_lounge", Engine.ActiveScene);
		Assert.Equal("19 / 20", Label("playRemainLabel"));
		// "#,###" groups thousands (1234 → "1,234") but turns 0 into "", hence kills > 0 above.
		Assert.Equal(kills.ToString("#,###"), Label("rankingListItem(Clone)/killPointLabel"));
		Assert.Equal(gold + reward + 100, CoinManager.Instance.Coins);   // the run's gold, then the stand-in's first-place reward (100 gold)
		Assert.Equal(rubies, CoinManager.Instance.Rubys);   // the reward reply carries no rubies
		Assert.Empty(Engine.Errors);
	}
}
