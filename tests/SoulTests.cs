using UnityEngine;
using Xunit;

public class SoulTests : PanelTest
{
	/// <summary>
	/// Returns the saved string for that uid. After a delete, the test below expects it to be
	/// empty.
	/// </summary>
	static string Soul(int uid) { return StatController.instance.GetPrefsString("soulData" + uid); }

	/// <summary>A saved game holding these souls ("uid,soulNum,grade,level,unit,0,0"), then the ninja panel.</summary>
	static void StartWithSouls(params string[] souls)
	{
		Start();
		RelaunchWithSouls(souls);
	}

	static void RelaunchWithSouls(params string[] souls)
	{
		// The pref key is built from the first field, the uid, so a second string with the same
		// uid overwrites the first.
		foreach (string soul in souls) StatController.instance.SetPrefs("soulData" + soul.Split(',')[0], soul);
		// The prefs are written before Restart so that the relaunched game loads these souls.
		Restart();
		Do("press NavigationManager NinjaManageUiOpen");
		Wait(2);
	}

	static void OpenInventory()
	{
		Do("press NinjaManage SoulBtClick");
		Wait(0.5f);
	}

	[Fact]
	public void InventoryListsItsSlotsAndSummonsASoulForRubies()
	{
		Start();
		Do("press NavigationManager NinjaManageUiOpen");
		OpenInventory();
		// A fresh game shows nine soul slots and one add-slot button after them.
		Assert.Equal(9, Count("SoulListItem(Clone)"));
		Assert.Equal(1, Count("AddSlotBt(Clone)"));
		int summoned = Pref("soulCountNum");
		Do("press NavigationManager SoulSummonPopOpen");
		Do("press soulSummonPopup ClickSummonButton");
		Wait(1.5f);
		Assert.Equal(1000, CoinManager.Instance.Rubys);
		Assert.Equal(summoned + 1, Pref("soulCountNum"));
		SoulManager.Data soul = SoulManager.Instance.soulData[0];
		// A summoned soul is saved at level 1 with the fifth field 0, meaning not equipped.
		Assert.Equal(soul.uniqueID + "," + soul.soulNum + "," + soul.soulGrade + ",1,0,0,0", Soul(soul.uniqueID));
		Assert.Equal(I2.Loc.LocalizationManager.GetTermTranslation("SoulName/name" + soul.soulNum), Label("soulSummonPopup/soulNameLabel"));
		Assert.Equal("hero" + soul.soulNum, SpriteName("soulSummonPopup/soulSprite"));
		Assert.Equal("hero" + soul.soulNum, Item<UISprite>("SoulListItem(Clone)", 1, "soulSprite").spriteName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AddSlotButtonBuysThreeSlots()
	{
		Start();
		Do("press NavigationManager NinjaManageUiOpen");
		OpenInventory();
		Do("tap AddSlotBt(Clone)");
		Wait(0.5f);
		Assert.Equal(1100, CoinManager.Instance.Rubys);
		// One purchase takes the slot count from 9 to 12. The add button stays single.
		Assert.Equal(12, Pref("availibleSlotAmount"));
		Assert.Equal(12, Count("SoulListItem(Clone)"));
		Assert.Equal(1, Count("AddSlotBt(Clone)"));
	}

	[Fact]
	public void EquippedSoulRaisesTheNinjaStatUntilExtracted()
	{
		StartWithSouls("7,1,2,1,0,0,0");
		// The ninja's attack before equipping. The soul's ability is 12, so equipping gives 24.
		Assert.Equal("12", Label("NinjaManage/ninjaAttackNum"));
		OpenInventory();
		Do("tap SoulListItem(Clone)#1");
		Assert.Equal("Attack", Label("soulInfoView/soulAbilityLabel"));
		Assert.Equal("12", Label("soulInfoView/soulAbilityNumLabel"));
		Do("press soulInfoView EquipBtClick");
		Wait(2);
		// Equipping from the ninja panel writes 1 into the fifth field. Removing writes 0 back.
		Assert.Equal("7,1,2,1,1,0,0", Soul(7));
		Assert.Equal("24", Label("NinjaManage/ninjaAttackNum"));
		Assert.Equal("12", Label("NinjaManage/soulAbilityNumLabel"));

		OpenInventory();
		// The same button now removes the soul, so pressing EquipBtClick again toggles it off.
		Assert.Equal("Remove", Label("soulInfoView/attachBtLabel"));
		Do("press soulInfoView EquipBtClick");
		Wait(2);
		Assert.Equal("7,1,2,1,0,0,0", Soul(7));
		Assert.Equal("12", Label("NinjaManage/ninjaAttackNum"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HeroSoulSlotEquipsOnTheHero()
	{
		StartWithSouls("7,1,2,1,0,0,0");
		Do("press NavigationManager HeroManageUiOpen");
		Wait(0.5f);
		Assert.Equal("15", Label("HeroManage/heroAttackNum"));
		Do("press soulSlot1 SlotClickAction");
		Wait(0.5f);
		Do("tap SoulListItem(Clone)#1");
		Do("press soulInfoView EquipBtClick");
		Wait(0.5f);
		// A hero slot writes 101 into the fifth field, not the 1 the ninja panel writes. Attack
		// goes 15 + 12 = 27.
		Assert.Equal("7,1,2,1,101,0,0", Soul(7));
		Assert.Equal("27", Label("HeroManage/heroAttackNum"));
		Assert.Equal("hero1", SpriteName("soulSlot1/soulSprite"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelUpCostsStonesOfItsOwnSoulType()
	{
		StartWithSouls("3,45,1,1,0,0,0");
		OpenInventory();
		Do("tap SoulListItem(Clone)#1");
		// Level-up cost is 98 at level 1 and 147 at level 2. It is paid in stones, starting from
		// 800.
		Assert.Equal("98", Label("soulInfoView/soulLevelUpCostLabel"));
		Do("press soulInfoView SoulLevelUpAction");
		Assert.Equal(800 - 98, CoinManager.Instance.Stones);
		Assert.Equal("3,45,1,2,0,0,0", Soul(3));
		Assert.Equal("2", Label("soulInfoView/soulLevelNumLabel"));
		Assert.Equal("147", Label("soulInfoView/soulLevelUpCostLabel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeletedSoulLeavesTheInventory()
	{
		StartWithSouls("5,2,3,1,0,0,0");
		OpenInventory();
		Do("tap SoulListItem(Clone)#1");
		Do("press soulInfoView RemoveSoulPopOpen");
		Do("press soulInfoView RemoveSoulAction");
		Wait(0.5f);
		// The deleted soul's pref is emptied. Its list slot stays but its sprite is hidden.
		Assert.Equal("", Soul(5));
		Assert.Empty(SoulManager.Instance.soulData);
		Assert.False(Shown("soulInfoView"));
		Assert.False(Item<UISprite>("SoulListItem(Clone)", 1, "soulSprite").gameObject.activeSelf);
	}

	[Fact]
	public void SummonRefusedWithTooFewRubiesOrNoFreeSlot()
	{
		Start();
		Do("press NavigationManager NinjaManageUiOpen");
		OpenInventory();
		// Leaves exactly 100 rubies, which is below the summon price.
		CoinManager.Instance.RemoveRubys(CoinManager.Instance.Rubys - 100);
		Do("press NavigationManager SoulSummonPopOpen");
		Do("press soulSummonPopup ClickSummonButton");
		Assert.Equal("Not enough rubies.", Label("guideMentLabel"));
		Assert.Equal(100, CoinManager.Instance.Rubys);
		Assert.Empty(SoulManager.Instance.soulData);

		// Nine souls fill the nine default slots, so the summon popup must refuse to open.
		RelaunchWithSouls("1,1,1,1,0,0,0", "2,2,1,1,0,0,0", "3,3,1,1,0,0,0", "4,4,1,1,0,0,0", "5,5,1,1,0,0,0",
			"6,6,1,1,0,0,0", "7,7,1,1,0,0,0", "8,8,1,1,0,0,0", "9,9,1,1,0,0,0");
		OpenInventory();
		Do("press NavigationManager SoulSummonPopOpen");
		Assert.False(Shown("soulSummonPopup"));
		Assert.Equal("Get more soul slots in the shop.", Label("guideMentLabel"));
	}
}
