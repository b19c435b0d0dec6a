// The shop, play speed and ads: packs bought through the billing stand-in (unpaid) and the receipt
// server (never "OK"), the shop tabs, 3x speed for 200 rubies, 2x on and off, the ad that gives 2x, a gift's ad.
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static ShopUiManager ShopUi { get { return Find<ShopUiManager>("shopManageUI"); } }
	static ShopManager Shop { get { return Find<ShopManager>("ShopManager"); } }
	static PlaySpeedManager Speed { get { return Find<PlaySpeedManager>("PlaySpeedManager"); } }

	static void OpenShop()
	{
		Boot();
		SetPref("NewTutorialCheck", 1);
		Do("press NavigationManager ShopManageUiOpen");
	}

	[Fact]
	public void UnpaidPurchasesGrantNothingAndOwnedPacksShowTheirPopup()
	{
		OpenShop();
		// Billing leaves these purchases unpaid, so none may grant anything.
		foreach (string buy in new[] { "Buy_Ruby500", "Buy_StarterPack", "Buy_GrowthPack", "Buy_HeroPack2" })
			Assert.Equal("", Do("press ShopManager " + buy));
		Wait(0.5f);
		Assert.Equal(1200, CoinManager.Instance.Rubys);
		Assert.InRange(CoinManager.Instance.Coins, 100000, 101000);   // only what the stage pays meanwhile
		Assert.Equal(0, Pref("SpecialPack3"));
		Assert.Equal(0, Pref("ActivateHero2"));
		Assert.Equal(0, Find<ServerShopManager>("ServerShopManager").Ruby500);

		Do("press ShopManager Buy_HeroPack1");
		// Hero 1 is already owned, so its pack shows the owned popup instead.
		Assert.True(Shop.activatedHeroPopUp.activeSelf);
		Do("press ShopManager CloseAcivateHeroPopUp");
		Assert.False(Shop.activatedHeroPopUp.activeSelf);
		Do("press ShopManager Buy_SpeedPack");
		Assert.True(Shop.purchasedPackPopUp.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APurchaseTheBillingReportsPaidIsStillRefusedByTheReceiptServer()
	{
		StartServer();
		OpenShop();
		// A static flag: the finally resets it so later tests get unpaid purchases again.
		UM_InAppPurchaseManager.TestPurchasesSucceed = true;
		try
		{
			Do("press ShopManager Buy_Ruby500");
			Do("press ShopManager Buy_AdSkipPack");
			Wait(0.5f);
		}
		finally { UM_InAppPurchaseManager.TestPurchasesSucceed = false; }
		Assert.Equal(1200, CoinManager.Instance.Rubys);
		Assert.Equal(0, Pref("SpecialPack5"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TabsShowOnePartOfTheShopEach()
	{
		OpenShop();
		ShopUiManager ui = ShopUi;
		NavigationManager nav = Find<NavigationManager>("NavigationManager");
		Assert.True(ui.shop_Package.activeSelf);
		// Each tab's command, the part it must show and the button that must turn green.
		var tabs = new[] { ("HeroPackUiOpen", ui.shop_HeroPack, ui.btSprite2), ("ItemRubyUiOpen", ui.shop_ItemRuby, ui.btSprite3),
			("FreeRubyUiOpen", nav.tocPopUp, ui.btSprite4), ("PackageUiOpen", ui.shop_Package, ui.btSprite1) };
		foreach (var (tab, part, sprite) in tabs)
		{
			Do("press shopManageUI " + tab);
			// Exactly one part is shown after each tap.
			foreach (GameObject other in new[] { ui.shop_Package, ui.shop_HeroPack, ui.shop_ItemRuby, nav.tocPopUp })
				Assert.Equal(other == part, other.activeSelf);
			foreach (UISprite bt in new[] { ui.btSprite1, ui.btSprite2, ui.btSprite3, ui.btSprite4 })
				Assert.Equal(bt == sprite ? "bt_arr_green" : "bt_arr_grey", bt.spriteName);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThreeTimesSpeedCosts200RubiesAndCountsDown()
	{
		OpenShop();
		Do("press shopManageUI OpenPop3xPlay");
		Assert.True(ShopUi.popUp3xPlay.activeSelf);
		Do("press shopManageUI Purchase3xPlay");
		// 1200 − 200.
		Assert.Equal(1000, CoinManager.Instance.Rubys);
		Assert.False(Find<NavigationManager>("NavigationManager").shopManageUI.activeSelf);
		Assert.Equal(3f, Time.timeScale);
		Assert.Equal(3, Find<DefenseStageManager>("DefenseStageManager").playSpeed);
		Wait(2.02f);
		// 600 s of 3x, two of them gone: 598 left, shown as "09:58".
		Assert.Equal(598, Pref("remain3xTime"));
		Assert.Equal("09:58", Speed.speedUp3xLabel.text);
		Assert.True(Speed.speedUp3xSet.activeSelf);

		Do("press PlaySpeedManager SpeedUp3xOff");
		// 1.1 is the normal speed the game returns to.
		Assert.Equal(1.1f, Time.timeScale);
		Assert.True(Speed.speedUp3xPause.activeSelf);
		Do("press PlaySpeedManager SpeedUp3xOn");
		Assert.Equal(3f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThreeTimesSpeedPopupNeedsAtLeast200Rubies()
	{
		OpenShop();
		// Leaves 100, below the 200 the popup needs.
		CoinManager.Instance.RemoveRubys(1100);
		Do("press shopManageUI OpenPop3xPlay");
		Assert.False(ShopUi.popUp3xPlay.activeSelf);
		Assert.Equal(100, CoinManager.Instance.Rubys);
	}

	[Fact]
	public void TwoTimesSpeedSwitchesOnAndOff()
	{
		Boot();
		DefenseStageManager stage = Find<DefenseStageManager>("DefenseStageManager");
		Do("press PlaySpeedManager SpeedUp2xOn");
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal(2, stage.playSpeed);
		Assert.True(Speed.speedUp2xSet.activeSelf);
		Do("press PlaySpeedManager SpeedUp2xOff");
		Assert.Equal(1.1f, Time.timeScale);
		Assert.Equal(1, stage.playSpeed);
		Assert.True(Speed.speedUp2xPause.activeSelf);
		Assert.Equal(0, Pref("2xplayCondition"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWatchedAdGivesTwoTimesSpeedOrTheGift()
	{
		OpenShop();
		Do("press UnityAdsManager ShowRewardedAd");
		// The ad grants 600 s of 2x.
		Assert.Equal(600, Pref("remain2xTime"));
		Assert.Equal(1, Pref("2xplayCondition"));
		Assert.Equal(2f, Time.timeScale);
		Assert.False(Find<NavigationManager>("NavigationManager").shopManageUI.activeSelf);

		// a ruby gift (as a tapped gift monster leaves it): its video, the first of the session, pays the gift
		DefenseStageManager stage = Find<DefenseStageManager>("DefenseStageManager");
		// Set by hand the way a tapped gift monster leaves them: a ruby gift of 7, payable by
		// video.
		stage.giftTypeNum = 2;
		stage.giftAmountNum = 7;
		stage.giftForUnityAds = "yes";
		Do("press DefenseStageManager GiftCheckPopOpen");
		long rubies = CoinManager.Instance.Rubys;
		Do("press UnityAdsManager ShowRewardedAdForGift");
		Assert.Equal(rubies + 7, CoinManager.Instance.Rubys);
		// "no" so the same gift cannot be paid twice.
		Assert.Equal("no", stage.giftForUnityAds);
		Assert.Empty(Engine.Errors);
	}
}
