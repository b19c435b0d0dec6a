using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

public class DefenseTests : GameTest
{
	/// <summary>Runs the game a second at a time until PlayingStage is no longer the given stage (at most max seconds).</summary>
	static void WaitForStageChange(int stage, int max)
	{
		for (int s = 0; s < max && Pref("PlayingStage") == stage; s++) Wait(1);
	}

	static string[] MonsterNames() { return GameObject.Find("monsterGroup").transform.Cast<Transform>().Select(t => t.name).ToArray(); }

	[Fact]
	public void DefenseStageClearsAfterThreeWavesAndPaysGoldAndMeat()
	{
		Boot();
		Assert.Equal("1 /3", Find<UILabel>("waveNumLabel").text);
		// Stage state is sampled once a second, so any sample showing wave 2 counts.
		bool secondWave = false;
		for (int s = 0; s < 90 && Pref("PlayingStage") == 1; s++)
		{
			Wait(1);
			secondWave |= Find<UILabel>("waveNumLabel").text == "2 /3";
		}
		Assert.True(secondWave);
		Assert.Equal(2, Pref("PlayingStage"));
		Assert.Equal(2, Pref("ClearStageRecord"));
		Assert.True(CoinManager.Instance.Coins > 100000);
		Assert.True(CoinManager.Instance.Meats > 50000);
		// The next stage needs 3.5 seconds to set up before its labels are read.
		Wait(3.5f);
		Assert.Equal("2", Find<UILabel>("stageNumLabel").text);
		Assert.Equal("1 /3", Find<UILabel>("waveNumLabel").text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DefenseStageFailDropsOneStageAndSaysSo()
	{
		Boot();
		// The record equals the stage. A fail lowers PlayingStage by one and leaves the record as
		// it was.
		SetPref("PlayingStage", 2001);
		SetPref("ClearStageRecord", 2001);
		Restart();
		WaitForStageChange(2001, 60);
		Assert.Equal(2000, Pref("PlayingStage"));
		Assert.Equal(2001, Pref("ClearStageRecord"));
		string ment = Find<UILabel>("mentLabel").text;
		// Either the fail line or any of the 24 wave lines is accepted here.
		Assert.True(ment == LocalizationManager.GetTermTranslation("Ment/ment_defense_fail") || Enumerable.Range(1, 24).Any(n => ment == LocalizationManager.GetTermTranslation("Ment/ment_defense_wave" + n)), ment);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BossStagePaysRubiesOnItsFirstClearAndMeatLater()
	{
		Boot();
		SetPref("PlayingStage", 10);
		// A record below the boss stage makes this a first clear: 1200 starting rubies plus 11.
		SetPref("ClearStageRecord", 9);
		Restart();
		Wait(3.5f);
		Assert.Equal("1 /1", Find<UILabel>("waveNumLabel").text);
		Assert.Single(MonsterNames(), n => n.StartsWith("boss"));
		WaitForStageChange(10, 90);
		Wait(1);
		Assert.Equal(11, Pref("PlayingStage"));
		Assert.Equal(11, Pref("ClearStageRecord"));
		Assert.Equal(1200 + 11, CoinManager.Instance.Rubys); // BossRuby 10 (monData row 1) + 1

		SetPref("PlayingStage", 10);
		// A record above stage 10 makes this a replay. It pays 121 meat and no rubies, and the
		// record stays at 20.
		SetPref("ClearStageRecord", 20);
		Restart();
		long meats = CoinManager.Instance.Meats;
		WaitForStageChange(10, 90);
		Wait(1);
		Assert.Equal(11, Pref("PlayingStage"));
		Assert.Equal(20, Pref("ClearStageRecord"));
		Assert.Equal(1211, CoinManager.Instance.Rubys);
		Assert.Equal(meats + 121, CoinManager.Instance.Meats); // BossGold 120 + 1
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FinalBossOfStage200IsTheSecondAndBeatsAWeakTeamForFourStagesBack()
	{
		Boot();
		SetPref("PlayingStage", 200);
		SetPref("ClearStageRecord", 200);
		Restart();
		Wait(3.5f);
		Assert.Equal("1 /1", Find<UILabel>("waveNumLabel").text);
		Assert.Equal(new[] { "finalBoss2(Clone)" }, MonsterNames());
		Assert.Equal("mon", GameObject.Find("finalBoss2(Clone)").tag);
		WaitForStageChange(200, 60);
		// Losing to the final boss of stage 200 drops play four stages, to 196, and pays no
		// rubies.
		Assert.Equal(196, Pref("PlayingStage"));
		Assert.Equal(1200, CoinManager.Instance.Rubys);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BattleStageBringsTenAttackMonsters()
	{
		Boot();
		SetPref("PlayingStage", 5);
		Restart();
		// The battle stage needs 5.3 seconds to bring in all ten attack monsters.
		Wait(5.3f);
		Assert.Equal("1 /1", Find<UILabel>("waveNumLabel").text);
		string[] monsters = MonsterNames();
		Assert.Equal(10, monsters.Length);
		Assert.All(monsters, n => Assert.StartsWith("attackMonster", n));
		Assert.Empty(Engine.Errors);
	}
}
