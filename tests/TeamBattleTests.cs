// Team battle: the entry from the Village's battle-mode menu, the Pvp_lounge sync against the game server
// stand-in, free and gold play, the auto-play purchase gate, the lounge tabs, the 10-round Pvp_battle and its result.
// Two players are two game starts with their own PLAYER_ID and prefs file against the same in-process server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TeamBattleTests : GameTest, IDisposable
{
	readonly List<string> prefsFiles = new List<string>();

	/// <summary>A game start for player ID with a full team, ninjas first..first+9 (the prefs the team editor leaves),
	/// started again so the game loads it; the Village's team takes the field (their stats are the team's).</summary>
	void StartPlayer(string id, int firstNinja)
	{
		// Each player gets its own prefs file under a fresh name, so the two players never share
		// saved state. Dispose deletes the files.
		string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + id + "-" + Guid.NewGuid().ToString("N") + ".txt");
		prefsFiles.Add(prefs);
		Environment.SetEnvironmentVariable("PLAYER_ID", id);
		Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		// Cleared before each Boot so the second player does not reuse the first player's
		// managers.
		ResetSingletons();
		Boot();
		// Unlocks ninjas up to the last team member, e.g. first 11 gives 20.
		SetPref("ClearNinjaLevel", firstNinja + 9);
		// Slot i holds ninja first+i-1, e.g. for Bob slot 1 is 11 and slot 10 is 20.
		for (int i = 1; i <= 10; i++) SetPref("ninjaTeamPosition" + i, firstNinja + i - 1);
		// Saved, then booted again, so the team is loaded from prefs rather than kept in memory.
		PlayerPrefs.Save();
		ResetSingletons();
		Boot();
		Wait(6);
	}

	/// <summary>Battle mode, team battle; on the first visit the nickname popup asks for a name, then the same button again.</summary>
	static void EnterTeamBattle(string nick)
	{
		Do("press NavigationManager BattleModeUiOpen");
		Do("press battleModeUI NinjaTeamCheck");
		// Null skips the nickname step, for tests where entry is expected to stop before the
		// popup.
		if (nick != null)
		{
			Do("type nickNameInput " + nick);
			Do("press ServerDataManager NickNameSave");
			Do("press NavigationManager BattleModeUiOpen");
			Do("press battleModeUI NinjaTeamCheck");
		}
		Wait(0.2f);
	}

	/// <summary>Alice (ninjas 1..10) enters once, so her team is stored; then Bob (ninjas 11..20, stronger) enters.</summary>
	void AliceThenBob()
	{
		StartServer();
		StartPlayer("alice", 1);
		EnterTeamBattle("Alice");
		StartPlayer("bob", 11);
		EnterTeamBattle("Bob");
	}

	static void Until(Func<bool> done, float maxSeconds)
	{
		// Stops after maxSeconds worth of frames even if done never holds. The asserts after it
		// catch a timeout.
		for (int i = 0; i < maxSeconds / Engine.FrameTime && !done(); i++) Engine.Step();
	}

	static bool Shown(string path) { return GameObject.Find(path) != null; }
	static string Label(string path) { return Find<UILabel>(path).text; }
	static TeamBattleLounge Lounge { get { return Find<TeamBattleLounge>("TeamBattleLounge"); } }

	// ---- entry

	[Fact]
	public void FullTeamWithRegisteredIdEntersTheLounge()
	{
		StartServer();
		StartPlayer("alice", 1);
		EnterTeamBattle("Alice");
		Assert.Equal("Pvp_lounge", Engine.ActiveScene);
		Assert.Equal("ninja10", Find<UISprite>("ninjaListSprite10").spriteName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EmptyTeamSlotShowsTheTeamCheckPopup()
	{
		Boot();
		EnterTeamBattle(null);
		Assert.Equal("Village", Engine.ActiveScene);
		Assert.True(Shown("teamCheckPopUp"));
	}

	// ---- the lounge sync

	[Fact]
	public void LoungeSyncShowsTicketsRankingAndMatchesAnotherTeam()
	{
		AliceThenBob();
		Assert.Equal("10 / 10", Label("playRemainLabel"));
		Assert.True(Shown("playBtFree"));
		string[] rows = Engine.Objects.Where(o => o.name == "userNickLabel" && o.activeInHierarchy).Select(o => o.GetComponent<UILabel>().text).ToArray();
		Assert.Equal(new[] { "1. Alice", "1. Bob" }, rows);
		Assert.Equal("1", Label("myRankingNumLabel"));
		NinjaInfoManager info = NinjaInfoManager.Instance;
		// Bob is playing, and Alice's stored team is the only other one, so she is matched with
		// positions 1..10.
		Assert.Equal("Bob", info.pvpNickNamePlayer);
		Assert.Equal("Alice", info.oppTeamNickName);
		Assert.Equal(Enumerable.Range(1, 10), info.oppTeamPositionData);
		Assert.Equal(100, info.oppNinjaAttack[9]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ServerDownAfterTheUploadStopsTheSyncWithoutErrors()
	{
		StartServer();
		StartPlayer("alice", 1);
		EnterTeamBattle("Alice");
		Do("press TeamBattleLounge GoVillage");
		Do("press NavigationManager BattleModeUiOpen");
		Do("press battleModeUI NinjaTeamCheck");
		// The lounge's upload has already gone through. The later sync calls get no answer, yet
		// the scene stays and no error is logged.
		ServerStopsAnswering();   // after the lounge's upload
		Wait(0.5f);
		Assert.Equal("Pvp_lounge", Engine.ActiveScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithoutAnotherStoredTeamMatchingFails()
	{
		StartServer();
		StartPlayer("alice", 1);
		EnterTeamBattle("Alice");
		Assert.Equal("10 / 10", Label("playRemainLabel"));
		// With only Alice on the server there is nobody to match, so the opponent fields stay
		// null.
		Assert.Null(NinjaInfoManager.Instance.oppTeamNickName);
		Assert.Null(NinjaInfoManager.Instance.oppTeamPositionData);
		Assert.Empty(Engine.Errors);
	}

	// ---- play

	[Fact]
	public void PlayForFreeLoadsTheBattleAfterTwoSeconds()
	{
		AliceThenBob();
		long before = CoinManager.Instance.Coins;
		Do("press TeamBattleLounge PlayBattleForFree");
		Wait(1.5f);
		// The battle loads between 1.5 and 2.5 seconds after the press.
		Assert.Equal("Pvp_lounge", Engine.ActiveScene);
		Wait(1f);
		Assert.Equal("Pvp_battle", Engine.ActiveScene);
		Assert.Equal(1, NinjaInfoManager.Instance.nowRoundNum);
		Assert.Equal("Alice", Label("oppTeamNameLabelTop"));
		Assert.Equal(before, CoinManager.Instance.Coins);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayForGoldCostsFiftyThousand()
	{
		AliceThenBob();
		long before = CoinManager.Instance.Coins;   // a kill in the Village before entering may have paid some gold
		Do("press TeamBattleLounge PlayBattle");
		Wait(2.5f);
		Assert.Equal("Pvp_battle", Engine.ActiveScene);
		Assert.Equal(before - 50000, CoinManager.Instance.Coins);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayForGoldWithTooLittleGoldDoesNothing()
	{
		StartServer();
		StartPlayer("alice", 1);
		// Taking 60,000 from the 100,000 start leaves about 40,000, below the 50,000 price.
		CoinManager.Instance.RemoveCoins(60000);
		EnterTeamBattle("Alice");
		long before = CoinManager.Instance.Coins;   // under 50,000 (a Village kill may have paid a little)
		Do("press TeamBattleLounge PlayBattle");
		Wait(3f);
		Assert.Equal("Pvp_lounge", Engine.ActiveScene);
		Assert.Equal(before, CoinManager.Instance.Coins);
	}

	// ---- auto play, tabs, leaving

	[Fact]
	public void AutoPlayWithoutThePackShowsThePackagePopup()
	{
		StartServer();
		StartPlayer("alice", 1);
		EnterTeamBattle("Alice");
		Do("press TeamBattleLounge AutoPlayBtOn");
		Assert.True(Shown("autoPlayPopup"));
		Assert.True(Shown("autoPlayBt_Off"));
		Assert.Equal("off", NinjaInfoManager.Instance.pvpAutoPlay);
		Do("press TeamBattleLounge PackagePopClose");
		Assert.False(Shown("autoPlayPopup"));
	}

	[Fact]
	public void RankingAndGuideTabsSwitch()
	{
		StartServer();
		StartPlayer("alice", 1);
		EnterTeamBattle("Alice");
		Do("press TeamBattleLounge GuideUIOpen");
		Assert.True(Shown("contents_Guide"));
		Assert.False(Shown("contents_Ranking"));
		Assert.Equal("bt_arr_green", Find<UISprite>("menu2Sprite").spriteName);
		Do("press TeamBattleLounge RankingUIOpen");
		Assert.True(Shown("contents_Ranking"));
		Assert.False(Shown("contents_Guide"));
		Assert.Equal("bt_arr_green", Find<UISprite>("menu1Sprite").spriteName);
	}

	[Fact]
	public void GoVillageLeavesTheLounge()
	{
		StartServer();
		StartPlayer("alice", 1);
		EnterTeamBattle("Alice");
		Do("press TeamBattleLounge GoVillage");
		Assert.Equal("Village", Engine.ActiveScene);
	}

	// ---- the battle

	[Fact]
	public void TenRoundsThenTheResultAndBackToTheLounge()
	{
		AliceThenBob();
		Do("press TeamBattleLounge PlayBattleForFree");
		Wait(2.5f);
		Until(() => Shown("resultPopUpObject"), 60f);
		// The round counter passes the tenth round and ends at 11.
		Assert.Equal(11, NinjaInfoManager.Instance.nowRoundNum);
		Assert.Equal("10", Label("myWinPointLabel"));
		Assert.True(Shown("battleResultLabel_win"));
		// A win gives 20 points and 5 stones, so stones go 800 to 805.
		Assert.Equal("20", Label("resultPopUpObject/battlePointLabel"));
		Assert.Equal("5", Label("rewardLabel"));
		Until(() => Engine.ActiveScene == "Pvp_lounge", 4f);
		Assert.Equal(805, CoinManager.Instance.Stones);
		Wait(0.2f);
		// A ticket is used only when a battle finishes. The cancel test below still shows 10 / 10.
		Assert.Equal("9 / 10", Label("playRemainLabel"));
		Assert.Equal(20, Lounge.nowBattleScore);
		Assert.Equal("20", Label("battleScoreLabel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ResultPointsAndStonesByOutcome()
	{
		AliceThenBob();
		// Draw is five rounds of 1 and five of 2. Lose is four of 1 and six of 2.
		int[] draw = { 1, 1, 1, 1, 1, 2, 2, 2, 2, 2 }, lose = { 1, 1, 1, 1, 2, 2, 2, 2, 2, 2 };
		// The score carries over between the two battles: 10 after the draw, then 10 - 3 = 7 after
		// the loss.
		foreach ((int[] rounds, string label, string points, int stones, int score) in new[] { (draw, "draw", "10", 2, 10), (lose, "lose", "-3", 0, 7) })
		{
			Do("press TeamBattleLounge PlayBattleForFree");
			Wait(2.5f);
			long before = CoinManager.Instance.Stones;
			// A copy is handed over so the game works on its own array and the test's arrays stay
			// unchanged.
			NinjaInfoManager.Instance.roundResult = (int[])rounds.Clone();
			// Shows the result straight away, so it is computed from the forced roundResult
			// instead of from played rounds.
			Find<BattleManager>("BattleManager").resultPopUpObject.SetActive(true);
			Assert.True(Shown("battleResultLabel_" + label));
			Assert.Equal(points, Label("resultPopUpObject/battlePointLabel"));
			Until(() => Engine.ActiveScene == "Pvp_lounge", 4f);
			Assert.Equal(before + stones, CoinManager.Instance.Stones);
			Wait(0.2f);
			Assert.Equal(score, Lounge.nowBattleScore);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StopContinueAndCancelTheBattle()
	{
		AliceThenBob();
		Do("press TeamBattleLounge PlayBattleForFree");
		Wait(2.5f);
		Do("press BattleManager BattleStopCheck");
		Assert.True(Shown("battleStopPopUp"));
		Do("press BattleManager BattleContinue");
		Assert.False(Shown("battleStopPopUp"));
		Do("press BattleManager BattleStopCheck");
		Do("press BattleManager BattleCancel");
		Assert.Equal("Pvp_lounge", Engine.ActiveScene);
		Wait(0.2f);
		Assert.Equal("10 / 10", Label("playRemainLabel"));
		// Cancelling pays no stones.
		Assert.Equal(800, CoinManager.Instance.Stones);
		Assert.Empty(Engine.Errors);
	}

	void IDisposable.Dispose()
	{
		// Runs the base cleanup first, then clears PLAYER_ID and deletes every prefs file this
		// test created.
		Dispose();
		Environment.SetEnvironmentVariable("PLAYER_ID", null);
		foreach (string file in prefsFiles) File.Delete(file);
	}
}
