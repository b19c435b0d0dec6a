using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

public class FieldTests : GameTest
{
	/// <summary>
	/// Ninjas of each level carry the tag "ninja_v" plus the level.
	/// </summary>
	static int OnField(int level) { return GameObject.FindGameObjectsWithTag("ninja_v" + level).Length; }

	/// <summary>
	/// Returns null when no mentLabel exists.
	/// </summary>
	static string Ment() { return GameObject.Find("mentLabel")?.GetComponent<UILabel>().text; }

	[Fact]
	public void SpawnPutsANinjaOnTheFieldForEachCharge()
	{
		Boot();
		Wait(0.2f);
		// Two presses spend two charges, 5/5 to 3/5, and the field grows from 2 ninjas to 4.
		Assert.Equal("5 / 5", Find<UILabel>("spawnNowAvailibleNumLabel").text);
		Do("press NinjaSpawnManager NijaSpawnAction");
		Do("press NinjaSpawnManager NijaSpawnAction");
		Assert.Equal("3 / 5", Find<UILabel>("spawnNowAvailibleNumLabel").text);
		Assert.Equal("4", Find<UILabel>("ninjaAmountNowNum").text);
		Assert.Equal(4, OnField(1));
		Assert.Equal(4, Pref("AmountNinja1"));
		Assert.Empty(Engine.Errors);
		Restart();   // the charges spent stay spent
		Wait(0.2f);
		Assert.Equal("3 / 5", Find<UILabel>("spawnNowAvailibleNumLabel").text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SpawnDoesNothingWithoutAChargeAndSaysWhenTheFieldIsFull()
	{
		Boot();
		// With no charge, a press spawns nothing and the field keeps its 2 ninjas.
		SetPref("spawnNowNumSaved", 0);
		Restart();
		Wait(0.2f);
		Do("press NinjaSpawnManager NijaSpawnAction");
		Assert.Equal("0 / 5", Find<UILabel>("spawnNowAvailibleNumLabel").text);
		Assert.Equal(2, OnField(1));
		Assert.Equal(2, Pref("AmountNinja1"));

		SetPref("spawnNowNumSaved", 5);
		// Ten level-1 ninjas fill the field. A press then shows the max-amount line and spends no
		// charge.
		SetPref("AmountNinja1", 10);
		Restart();
		Wait(0.2f);
		Do("press NinjaSpawnManager NijaSpawnAction");
		Assert.Equal(LocalizationManager.GetTermTranslation("Ment/ment_maxamount"), Ment());
		Assert.Equal("5 / 5", Find<UILabel>("spawnNowAvailibleNumLabel").text);
		Assert.Equal(10, OnField(1));
		Assert.Equal(10, Pref("AmountNinja1"));
	}

	[Fact]
	public void DoubleTapEvolvesTwoNinjasIntoOneOfTheNextLevel()
	{
		Boot();
		Wait(0.2f);
		// Two quick taps on a level-1 ninja merge both into one level-2 ninja. The 0.6-second wait
		// covers the merge.
		Do("tap ninja1(Clone)");
		Do("tap ninja1(Clone)");
		Wait(0.6f);
		Assert.Equal(0, OnField(1));
		Assert.Equal(1, OnField(2));
		Assert.Equal(0, Pref("AmountNinja1"));
		Assert.Equal(1, Pref("AmountNinja2"));
		Assert.Equal(2, Pref("ClearNinjaLevel"));
		NavigationManager nav = Find<NavigationManager>("NavigationManager");
		Assert.True(nav.newNinjaPopup.activeSelf);
		Assert.Equal("ninja2", nav.newNinjaSprite.spriteName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EvolutionIsStoppedByDontEvoTheLevelLockAndTheLastNinja()
	{
		Boot();
		// DontEvoNinja1 set to 1 stops level-1 ninjas from evolving.
		SetPref("DontEvoNinja1", 1);
		Do("tap ninja1(Clone)");
		Do("tap ninja1(Clone)");
		Wait(0.6f);
		Assert.Equal(2, OnField(1));
		Assert.Equal(2, Pref("AmountNinja1"));

		// Level 4 is refused with the lock line even with ClearNinjaLevel at 50. Level 50 is
		// refused as the last ninja.
		SetPref("ClearNinjaLevel", 50);
		SetPref("AmountNinja4", 2);
		SetPref("AmountNinja50", 2);
		Restart();
		Wait(0.2f);
		// The icon scale is taken before the taps, because a refused lock makes the dungeon icon
		// change scale.
		Vector3 icon = GameObject.Find("dungeonIcon").transform.localScale;
		Do("tap ninja4(Clone)");
		Do("tap ninja4(Clone)");
		Assert.Equal(LocalizationManager.GetTermTranslation("lockninjament"), Ment());
		Assert.NotEqual(icon, GameObject.Find("dungeonIcon").transform.localScale);
		Do("tap ninja50(Clone)");
		Do("tap ninja50(Clone)");
		Assert.Equal(LocalizationManager.GetTermTranslation("Ment/ment_finalninja"), Ment());
		Wait(0.6f);
		Assert.Equal(2, OnField(4));
		Assert.Equal(0, OnField(5));
		Assert.Equal(2, Pref("AmountNinja4"));
		Assert.Equal(2, Pref("AmountNinja50"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DraggedNinjaIsPushedBackByTheWallAndItsPlaceKept()
	{
		Boot();
		Wait(2.1f);
		GameObject ninja = GameObject.Find("ninja1(Clone)");
		Vector3 before = ninja.transform.position;
		Do("drag ninja1(Clone) 0 -2");
		Assert.Equal(before, ninja.transform.position); // the new-player guide is open: no drag
		Do("press NavigationManager NewTutoClose");
		Do("press MoveManager MoveOnOff"); // move off: ninjas stay where they are put
		Assert.Equal("off", NinjaInfoManager.Instance.moveCheck);
		Wait(1.5f); // apart from the first touch, so that the two are no double tap
		Do("drag ninja1(Clone) 6.5 0");
		Wait(1);
		// The drag ends past x = 4, and the wall pushes the ninja back into 2 to 4. The kept place
		// still records the release point beyond 4.
		Assert.InRange(ninja.transform.position.x, 2f, 4f);
		string[,] kept = NinjaInfoManager.Instance.ninjaPositionData; // "x;y" of each level-1 ninja where the finger let go
		Assert.Contains(new[] { kept[0, 0], kept[0, 1] }, p => float.Parse(p.Split(';')[0]) > 4f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HeroSkillHitsEveryMonsterOnceCharged()
	{
		Boot();
		SetPref("PlayingStage", 41);
		SetPref("LevelHeroSkill1", 10);
		// The skill timer starts near full, so one hero skill is available after 6.5 seconds.
		SetPref("currentTime_heroskill", 178);
		Restart();
		Wait(6.5f);
		NinjaDefenseManager team = Find<NinjaDefenseManager>("NinjaDefenseManager");
		Assert.Equal(1, team.heroSkillAbailibleNum);
		GameObject[] monsters = GameObject.Find("monsterGroup").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
		Assert.NotEmpty(monsters);
		Do("press NinjaDefenseManager HeroSkillAction");
		Assert.Equal(0, team.heroSkillAbailibleNum);
		Assert.Equal(0, Pref("currentTime_heroskill"));
		Assert.NotNull(GameObject.Find("skillCut(Clone)"));
		Assert.NotNull(GameObject.Find("skillBg(Clone)"));
		Assert.Equal("hero1_2", GameObject.Find("hero1(Clone)").GetComponent<tk2dSprite>().spriteName);
		Wait(3);
		// A destroyed Unity object compares equal to null.
		Assert.All(monsters, m => Assert.True(m == null));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GiftMonsterPaysWhenTapped()
	{
		Boot();
		SetPref("SpecialPack5", 1);
		// A fixed seed makes the gift monster's arrival and type repeat within the 150-second
		// limit.
		Random.InitState(7);
		for (int s = 0; s < 150 && GameObject.FindGameObjectWithTag("gift") == null; s++) Wait(1);
		Assert.NotNull(GameObject.Find("giftMon(Clone)"));
		long coins = CoinManager.Instance.Coins, meats = CoinManager.Instance.Meats, rubys = CoinManager.Instance.Rubys, stones = CoinManager.Instance.Stones;
		Do("tap giftMon(Clone)");
		Wait(0.1f);
		Assert.Null(GameObject.Find("giftMon(Clone)"));
		DefenseStageManager stage = Find<DefenseStageManager>("DefenseStageManager");
		int amount = stage.giftAmountNum;
		// Types 0 (gold) and 1 (meat) pay on the tap. Types 2 (rubies) and 3 (stones) pay after
		// the rewarded-ad press, and only that currency moves.
		if (stage.giftTypeNum == 0) Assert.True(CoinManager.Instance.Coins >= coins + amount);
		else if (stage.giftTypeNum == 1) Assert.True(CoinManager.Instance.Meats >= meats + amount);
		else
		{
			Assert.Equal(LocalizationManager.GetTermTranslation(stage.giftTypeNum == 2 ? "giftmon_ruby" : "giftmon_stone"), Find<UILabel>("giftCheckLabel").text);
			Do("press UnityAdsManager ShowRewardedAdForGift");
			Assert.Null(GameObject.Find("giftCheckPop"));
			Assert.Equal(rubys + (stage.giftTypeNum == 2 ? amount : 0), CoinManager.Instance.Rubys);
			Assert.Equal(stones + (stage.giftTypeNum == 3 ? amount : 0), CoinManager.Instance.Stones);
		}
		Assert.Empty(Engine.Errors);
	}
}
