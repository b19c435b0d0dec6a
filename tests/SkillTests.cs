using UnityEngine;
using Xunit;

public class SkillTests : GameTest
{
	/// <summary>
	/// Each press must come back empty.
	/// </summary>
	static void OpenSkills() { Assert.Equal("", Do("press NavigationManager SkillManageUiOpen")); }

	[Fact]
	public void BuyingTheAmountSkillPaysGoldAndShowsTheNextLevel()
	{
		Boot();
		OpenSkills();
		// Each level adds 2 ninjas: level n allows 8 + 2n, so level 21 allows 50.
		Assert.Equal("10 ninjas --> 12 ninjas", Find<UILabel>("skillItem_amount/skillStatLabel").text);
		long gold = CoinManager.Instance.Coins;
		Do("press skillItem_amount PurchseSkill");
		Assert.Equal(gold - 1000, CoinManager.Instance.Coins);
		Assert.Equal(2, Pref("skill_amount"));
		Assert.Equal("12 ninjas --> 14 ninjas", Find<UILabel>("skillItem_amount/skillStatLabel").text);
		// Level 2's next upgrade costs 2000, after 1000 for the first.
		Assert.Equal("2000", Find<UILabel>("skillItem_amount/levelUpBt/skillLevelUpCostLabel").text);
		Assert.Equal(12, Find<NinjaManager>("NinjaManager").ninjaAmountMax);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TooLittleMoneyBuysNothingAndTheLastLevelHidesTheButton()
	{
		Boot();
		SetPref("skill_amount", 20);
		// With no rubies, the ruby-priced autospawn cannot be bought.
		CoinManager.Instance.RemoveRubys(CoinManager.Instance.Rubys);
		OpenSkills();
		Do("press skillItem_autospawn PurchseSkill");
		Assert.Equal(0, Pref("skill_autospawn"));
		Assert.Equal(0, Pref("skillActivation_autospawn"));
		Assert.Equal("Not active yet", Find<UILabel>("skillItem_autospawn/skillStatLabel").text);
		Assert.Null(GameObject.Find("autoSpawnObject"));

		long gold = CoinManager.Instance.Coins;
		// Level 20's upgrade costs 191000 gold, more than the player has.
		Assert.Equal("191000", Find<UILabel>("skillItem_amount/levelUpBt/skillLevelUpCostLabel").text);
		Do("press skillItem_amount PurchseSkill");
		Assert.Equal(20, Pref("skill_amount"));
		Assert.Equal(gold, CoinManager.Instance.Coins);

		// Exactly the price, after the refused press.
		CoinManager.Instance.AddCoins(191000);
		Do("press skillItem_amount PurchseSkill");
		Assert.Equal(21, Pref("skill_amount"));
		Assert.Equal("50 ninjas (max)", Find<UILabel>("skillItem_amount/skillStatLabel").text);
		Assert.Null(GameObject.Find("skillItem_amount/levelUpBt"));
		// Only the maxed skill loses its button.
		Assert.NotNull(GameObject.Find("skillItem_count/levelUpBt"));
	}

	[Fact]
	public void AutoSpawnPutsNinjasOnTheFieldUntilSwitchedOff()
	{
		Boot();
		OpenSkills();
		long rubies = CoinManager.Instance.Rubys;
		Do("press skillItem_autospawn PurchseSkill");
		Assert.Equal(rubies - 50, CoinManager.Instance.Rubys);
		Assert.Equal(1, Pref("skillActivation_autospawn"));
		// Each level shortens the spawn interval by 2 s.
		Assert.Equal("30s --> 28s", Find<UILabel>("skillItem_autospawn/skillStatLabel").text);
		Assert.Equal("icon_ingame_skill2", Find<UISprite>("autoSpawnSprite").spriteName);
		NinjaManager field = Find<NinjaManager>("NinjaManager");
		int before = field.ninjaAmountNow;
		// 31 s covers one 30 s interval: exactly one new ninja.
		Wait(31);
		Assert.Equal(before + 1, field.ninjaAmountNow);

		Do("press SkillManager AutoSpawnOnOff");
		Assert.Equal("icon_ingame_skill2_1", Find<UISprite>("autoSpawnSprite").spriteName);
		Assert.Equal(0, Pref("skillOnOff_autospawn"));
		// Switched off, a further 30 s adds no ninja.
		Wait(30);
		Assert.Equal(before + 1, field.ninjaAmountNow);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AutoEvolutionMergesAPairOfNinjas()
	{
		Boot();
		OpenSkills();
		// The pair the auto evolution merges into one ninja2.
		Assert.Equal(2, Pref("AmountNinja1"));
		Do("press skillItem_autoevolution PurchseSkill");
		Assert.Equal("icon_ingame_skill1", Find<UISprite>("autoEvolutionSprite").spriteName);
		Wait(61);
		Assert.Equal(0, Pref("AmountNinja1"));
		Assert.Equal(1, Pref("AmountNinja2"));
		Assert.Single(GameObject.FindGameObjectsWithTag("ninja_v2"));
		Do("press SkillManager AutoEvolutionOnOff");
		Assert.Equal("icon_ingame_skill1_1", Find<UISprite>("autoEvolutionSprite").spriteName);
		Assert.Equal(0, Pref("skillOnOff_autoevolution"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AutoRubyDropsARewardThatATapCollects()
	{
		Boot();
		SetPref("currentTime_autoruby", 590);
		OpenSkills();
		Do("press skillItem_autoruby PurchseSkill");
		Assert.Equal(1, Pref("skillActivation_autoruby"));
		Wait(11);
		Assert.NotNull(GameObject.FindGameObjectWithTag("reward_ruby"));
		Assert.Equal("19:59", Find<UILabel>("autoGetSet/timeLabel").text);
		long rubies = CoinManager.Instance.Rubys, meat = CoinManager.Instance.Meats, stones = CoinManager.Instance.Stones;
		Do("tap rewardRuby(Clone)");
		Wait(2);
		Assert.Null(GameObject.FindGameObjectWithTag("reward_ruby"));
		// Rubies, meat and stones all come from the one tap.
		Assert.InRange(CoinManager.Instance.Rubys - rubies, 5, 10);
		Assert.True(CoinManager.Instance.Meats - meat >= 15);
		Assert.Equal(stones + 2, CoinManager.Instance.Stones);
		Assert.Null(GameObject.Find("autoGetSet"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheMoveSkillIsBoughtOnceAndSwitchesNinjaMoving()
	{
		Boot();
		Assert.Null(GameObject.Find("iconMoveController"));
		OpenSkills();
		long rubies = CoinManager.Instance.Rubys;
		Do("press skillItem_move PurchaseMoveControl");
		Assert.Equal(rubies - 300, CoinManager.Instance.Rubys);
		Assert.Equal(1, Pref("moveSkillActivate"));
		// Bought once: the purchase button goes and stays gone on reopening.
		Assert.Null(GameObject.Find("skillItem_move/purchaseBt"));
		Assert.Equal("Move ON", Find<UILabel>("iconMoveController/iconConditionLabel").text);

		Do("press MoveManager MoveOnOff");
		Assert.Equal("Move OFF", Find<UILabel>("iconMoveController/iconConditionLabel").text);
		Assert.Equal("icon_ingame_skill3_1", Find<UISprite>("iconMoveController/iconSprite").spriteName);
		Assert.Equal("off", StatController.instance.GetPrefsString("moveOnOff"));
		Assert.Equal("off", NinjaInfoManager.Instance.moveCheck);
		Wait(1);
		// Give the ninjas a second to stop before taking the position.
		Transform ninja = GameObject.FindGameObjectWithTag("ninja_v1").transform;
		Vector3 standing = ninja.position;
		Wait(16);
		Assert.Equal(standing, ninja.position);
		Do("press MoveManager MoveOnOff");
		Assert.Equal("on", NinjaInfoManager.Instance.moveCheck);

		Wait(16);
		Assert.NotEqual(standing, ninja.position);
		Do("press NavigationManager SubUiHide");
		OpenSkills();
		Assert.Null(GameObject.Find("skillItem_move/purchaseBt"));
		Assert.Empty(Engine.Errors);
	}
}
