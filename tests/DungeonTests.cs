using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonTests : GameTest
{
	static NinjaDungeonManager Dungeon { get { return Find<NinjaDungeonManager>("NinjaDungeonManager"); } }

	static void EnterDungeon()
	{
		Do("press NavigationManager GoNinjaDungeon");
		Wait(0.1f);
	}

	[Fact]
	public void WinningTheDungeonUnlocksTheNextNinja()
	{
		Boot();
		EnterDungeon();
		Assert.Equal("NinjaDungeon", UnityEngine.Engine.ActiveScene);
		// At the starting evolution level the fight costs 400 gold, so 100000 gold drops to 99600.
		Assert.Equal("400", Find<UILabel>("dungeonPlayCostLabel").text);
		Assert.Equal("ninja5", Find<tk2dSprite>("dungeonNinja").spriteName);
		Do("press NinjaDungeonManager BattleStart");
		Assert.Equal(99600, CoinManager.Instance.Coins);
		Wait(12);
		Assert.NotNull(GameObject.Find("resultPopUp"));
		Assert.NotNull(GameObject.Find("resultLabel_win"));
		Assert.Equal("ninja5", Find<UISprite>("result_ninjaSprite").spriteName);
		Do("press NinjaDungeonManager ResultAction");
		Wait(0.1f);
		Assert.Equal("Village", UnityEngine.Engine.ActiveScene);
		// A win raises EvoNinjaLevel to 5 and pays 500 meat (50000 to 50500). A loss pays 100.
		Assert.Equal(5, Pref("EvoNinjaLevel"));
		Assert.Equal(5, NinjaInfoManager.Instance.evoNinjaNum);
		Assert.Equal(50500, CoinManager.Instance.Meats);
		Assert.Empty(UnityEngine.Engine.Errors);
	}

	[Fact]
	public void EscapeOpensTheExitPopUpAndGoVillageLeaves()
	{
		Boot();
		EnterDungeon();
		Do("key Escape");
		Assert.NotNull(GameObject.Find("exitPopUp"));
		Do("press NinjaDungeonManager CloseExitPopUp");
		Assert.Null(GameObject.Find("exitPopUp"));
		// Opening and closing the exit popup spends no gold.
		Assert.Equal(100000, CoinManager.Instance.Coins);
		Do("press NinjaDungeonManager GoVillage");
		Wait(0.1f);
		Assert.Equal("Village", UnityEngine.Engine.ActiveScene);
	}

	[Fact]
	public void TooLittleGoldStartsNothing()
	{
		Boot();
		// This leaves 399 gold, one under the 400 cost, so the dungeon stays in "stop".
		CoinManager.Instance.RemoveCoins(CoinManager.Instance.Coins - 399);
		EnterDungeon();
		Do("press NinjaDungeonManager BattleStart");
		Wait(3);
		Assert.Equal(399, CoinManager.Instance.Coins);
		Assert.Equal("stop", Dungeon.dungeonCondition);
		Assert.NotNull(GameObject.Find("startButtionObject"));
		Assert.Null(GameObject.Find("resultPopUp"));
	}

	[Fact]
	public void ALossPays100MeatAndKeepsTheLevel()
	{
		Boot();
		SetPref("EvoNinjaLevel", 20);
		EnterDungeon();
		// At level 20 the cost is 10,000, and this team loses.
		Assert.Equal("10,000", Find<UILabel>("dungeonPlayCostLabel").text);
		Do("press NinjaDungeonManager BattleStart");
		Wait(4);
		Assert.NotNull(GameObject.Find("resultLabel_lose"));
		Assert.NotNull(GameObject.Find("result_lockSprite"));
		Do("press NinjaDungeonManager ResultAction");
		Wait(0.1f);
		Assert.Equal("Village", UnityEngine.Engine.ActiveScene);
		Assert.Equal(20, Pref("EvoNinjaLevel"));
		Assert.Equal(50100, CoinManager.Instance.Meats);
		Assert.Empty(UnityEngine.Engine.Errors);
	}

	[Fact]
	public void BothShotsOfShiroFlyAndHit()
	{
		Boot();
		SetPref("heroTeamPosition", 2);
		NinjaInfoManager.Instance.leaderHeroNum = 2;
		EnterDungeon();
		Assert.Equal("hero2", Find<tk2dSprite>("dungeonHero").spriteName);
		Do("press NinjaDungeonManager BattleStart");
		Wait(6);
		Assert.Equal("win", Dungeon.battleResult);
		// No DungeonHeroAttack object remains, because both shots were removed after hitting.
		Assert.Empty(UnityEngine.Engine.Objects.Where(o => o.GetComponent<DungeonHeroAttack>() != null));
		Assert.Empty(UnityEngine.Engine.Errors);
	}
}
