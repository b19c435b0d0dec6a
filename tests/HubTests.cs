// The Village hub: menus from NavigationManager, quit popup, intro slides, tutorial pointer,
// review and new-ninja popups, settings that survive a restart, the gallery, links.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HubTests : GameTest
{
	static NavigationManager Nav { get { return Find<NavigationManager>("NavigationManager"); } }

	/// <summary>
	/// Returns what the action writes to the console. The old writer is restored even if the action
	/// throws.
	/// </summary>
	static string Printed(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { action(); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	[Fact]
	public void EveryMenuOpensAndGoesBack()
	{
		StartServer();
		Boot();
		// This marks the first-run tutorial as seen before the menus are opened.
		SetPref("NewTutorialCheck", 1);
		NavigationManager nav = Nav;
		// Each entry holds the open method, the NavigationManager field of its panel, the
		// highlighted navi icon index (-1 for none), and the list-item tag that must be gone after
		// going back (null for none).
		var menus = new[]
		{
			("TeamManageUiOpen", "teamManageUI", -1, (string)null), ("BattleModeUiOpen", "battleModeUI", -1, null),
			("BossListUiOpen", "bossListUI", -1, null), ("BossDefenseUiOpen", "bossMobDefenseList", -1, "bossmoblistitem"),
			("GalleryUiOpen", "galleryManageList", -1, "gallerylistitem"), ("SkillManageUiOpen", "skillManageUI", 2, null),
			("MagicManageUiOpen", "magicManageUI", -1, null), ("SettingManageUiOpen", "settingManageUI", -1, null),
			("NinjaManageUiOpen", "ninjaListUI", 0, "ninjalistitem"), ("HeroManageUiOpen", "heroListUI", 1, "herolistitem"),
			("RankingManageUiOpen", "rankingManageUI", -1, "rankinglistitem"), ("ShopManageUiOpen", "shopManageUI", -1, null),
		};
		foreach (var (open, field, icon, tag) in menus)
		{
			// The panel is read by field name through reflection.
			GameObject panel = (GameObject)typeof(NavigationManager).GetField(field).GetValue(nav);
			// Every command press is expected to reply with an empty string.
			Assert.Equal("", Do("press NavigationManager " + open));
			Wait(0.3f);
			Assert.True(panel.activeSelf, open);
			Assert.False(nav.spawnMenuButton.activeSelf);
			Assert.True(nav.goBackVillageButton.activeSelf);
			if (icon >= 0)
			{
				// Icon index 0 shows "icon_bt1_1" while its menu is open.
				Assert.Equal("icon_bt" + (icon + 1) + "_1", nav.naviIcons[icon].spriteName);
				Assert.True(nav.naviOverBg[icon].gameObject.activeSelf);
			}
			if (open == "GalleryUiOpen") Assert.Equal(5, GameObject.FindGameObjectsWithTag("gallerylistitem").Length);

			Assert.Equal("", Do("press NavigationManager GoBackVillage"));
			Assert.False(panel.activeSelf, field);
			Assert.True(nav.spawnMenuButton.activeSelf, open);
			Assert.False(nav.goBackVillageButton.activeSelf);
			// Going back restores all three icons to their plain sprites and hides every
			// highlight.
			Assert.Equal(new[] { "icon_bt1", "icon_bt2", "icon_bt3" }, nav.naviIcons.Select(s => s.spriteName));
			Assert.All(nav.naviOverBg, bg => Assert.False(bg.gameObject.activeSelf));
			// A menu's list items are destroyed when the player goes back.
			if (tag != null) Assert.Empty(GameObject.FindGameObjectsWithTag(tag));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeOpensTheQuitPopupWhichEndsTheGame()
	{
		Boot();
		NavigationManager nav = Nav;
		Do("key Escape");
		Assert.True(nav.gameOverPopup.activeSelf);
		Do("press NavigationManager GameOverPopClose");
		Assert.False(nav.gameOverPopup.activeSelf);
		// Closing the quit popup does not request a quit.
		Assert.False(Engine.QuitRequested);
		Do("key Escape");
		Do("press NavigationManager GameOverAction");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeClosesWhatIsOpenBeforeOfferingToQuit()
	{
		Boot();
		NavigationManager nav = Nav;
		Do("press NavigationManager SettingManageUiOpen");
		// Escape closes an open menu first. The next Escape opens the quit popup, and a third
		// closes it again.
		Do("key Escape");
		Assert.False(nav.settingManageUI.activeSelf);
		Assert.False(nav.gameOverPopup.activeSelf);
		Do("key Escape");
		Assert.True(nav.gameOverPopup.activeSelf);
		Do("key Escape");
		Assert.False(nav.gameOverPopup.activeSelf);
		Assert.True(nav.spawnMenuButton.activeSelf);
	}

	[Fact]
	public void IntroSlidesShowOnceAfterTwoSeconds()
	{
		Boot();
		NavigationManager nav = Nav;
		// The intro slides have not appeared at 1.5 seconds and have appeared by 2.5 seconds.
		Wait(1.5f);
		Assert.False(nav.newTutoSet.activeSelf);
		Wait(1f);
		Assert.True(nav.newTuto_con1.activeInHierarchy);
		Assert.False(nav.spawnMenuButton.activeSelf);
		Do("press NavigationManager NewTutoNext1");
		Assert.True(nav.newTuto_con2.activeInHierarchy);
		Assert.False(nav.newTuto_con1.activeSelf);
		Do("press NavigationManager NewTutoNext2");
		Assert.True(nav.newTuto_con3.activeInHierarchy);
		Do("press NavigationManager NewTutoClose");
		Assert.False(nav.newTutoSet.activeSelf);
		Assert.True(nav.spawnMenuButton.activeSelf);
		Assert.Equal(1, Pref("NewTutorialCheck"));

		// NewTutorialCheck was saved as 1, so the slides do not return after a restart.
		Restart();
		Wait(3);
		Assert.False(Nav.newTutoSet.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BeginnerGuideOpensAndItsButtonGoesAfterStage55()
	{
		Boot();
		NavigationManager nav = Nav;
		Do("press NavigationManager BeginnerGuideOpen");
		Assert.True(nav.beginnerGuide.activeSelf);
		Do("press NavigationManager BeginnerGuideClose");
		Assert.False(nav.beginnerGuide.activeSelf);
		Assert.True(nav.beginnerGuideBt.activeSelf);

		// The guide button stays at a record of 55 and is gone at 56.
		SetPref("ClearStageRecord", 55);
		Restart();
		Assert.True(Nav.beginnerGuideBt.activeSelf);
		SetPref("ClearStageRecord", 56);
		Restart();
		Assert.False(Nav.beginnerGuideBt.activeSelf);
	}

	[Fact]
	public void TutorialPointerShowsTheTipAndClosesAfterThreeSeconds()
	{
		Boot();
		NavigationManager nav = Nav;
		// Argument 3 selects the spawn tip, with its bubble, bottom arrow and "tuto_cha3" sprite.
		Do("press NavigationManager TutorialProcessCheck 3");
		GameObject bubble = GameObject.Find("bubbleGrid/bubble(Clone)");
		Assert.Equal("tuto", bubble.tag);
		Assert.Equal("Tap the spawn button to call a new ninja.", bubble.GetComponent<BubbleManage>().mentLabel.text);
		Assert.Equal("tuto", GameObject.Find("arrowGrid/arrow_bottom(Clone)").tag);
		Assert.Equal("tuto_cha3", Find<TutorialManager>("TutorialManager").npcSprite.spriteName);
		// The pointer closes itself after 3 seconds, removes every "tuto" object, and sets
		// TutorialCheck to 1.
		Wait(3.1f);
		Assert.False(nav.tutorialManageUI.activeSelf);
		Assert.Empty(GameObject.FindGameObjectsWithTag("tuto"));
		Assert.Equal(1, Pref("TutorialCheck"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TutorialStartActionStaysUntilClosedAndTheEvoTipHasNoArrow()
	{
		Boot();
		NavigationManager nav = Nav;
		// This tip stays open past 4 seconds and has only the bubble, with no arrow.
		Do("press NavigationManager TutorialStartAction 1");
		Wait(4);
		Assert.Single(GameObject.FindGameObjectsWithTag("tuto"));
		Assert.Equal("Drag a ninja onto a ninja of the same rank to evolve it.", GameObject.Find("bubble(Clone)").GetComponent<BubbleManage>().mentLabel.text);
		Do("press NavigationManager TutorialClose");
		Assert.False(nav.tutorialManageUI.activeSelf);
		Assert.Empty(GameObject.FindGameObjectsWithTag("tuto"));
	}

	[Fact]
	public void ReviewPopupComesAfterFiveMinutesAndOpensTheStore()
	{
		Boot();
		SetPref("ClearNinjaLevel", 6);
		Restart();
		NavigationManager nav = Nav;
		// The review popup is not shown at 299 seconds but is shown by 301.
		Wait(299);
		Assert.False(nav.reviewPopUp.activeSelf);
		Wait(2);
		Assert.True(nav.reviewPopUp.activeSelf);
		// Opened links are printed to the console, so the printed text is captured.
		string url = Printed(() => Do("press NavigationManager ReviewAction"));
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.raldavo.herodefensevip", url);
		Assert.False(nav.reviewPopUp.activeSelf);
		Assert.Equal(1, Pref("reviewRequestCheck"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NewNinjaPopupShowsTheNinjaWithFireworksUntilClosed()
	{
		Boot();
		NavigationManager nav = Nav;
		Do("press NavigationManager NewNinjaPopOpen");
		Assert.True(nav.newNinjaPopup.activeSelf);
		Assert.Equal("ninja1", nav.newNinjaSprite.spriteName);
		Assert.Equal("Ninja 1", nav.newNinjaNameLabel.text);
		Assert.NotNull(GameObject.FindGameObjectWithTag("Firework"));
		Do("press NavigationManager NewNinjaPopClose");
		// A close hides the popup and the fireworks within a second. Left alone, the popup closes
		// itself between 2.5 and 3.5 seconds.
		Wait(1);
		Assert.False(nav.newNinjaPopup.activeSelf);
		Assert.Null(GameObject.FindGameObjectWithTag("Firework"));

		Do("press NavigationManager NewNinjaPopOpen");
		Wait(2.5f);
		Assert.True(nav.newNinjaPopup.activeSelf);
		Wait(1);
		Assert.False(nav.newNinjaPopup.activeSelf);
		Assert.Null(GameObject.FindGameObjectWithTag("Firework"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SoundSettingsFlipAndSurviveARestart()
	{
		Boot();
		Do("press NavigationManager SettingManageUiOpen");
		Assert.Equal("ON", Find<UILabel>("bgmLabel").text);
		Assert.Equal("bt_purple", Find<UISprite>("bt_sound").spriteName);
		Do("press settingManageUI BgmMute");
		Do("press settingManageUI SoundMute");
		Assert.Equal("OFF", Find<UILabel>("bgmLabel").text);
		Assert.Equal("bt_darkgray", Find<UISprite>("bt_bgm").spriteName);
		Assert.Equal("OFF", Find<UILabel>("soundLabel").text);
		Assert.Equal("bt_darkgray", Find<UISprite>("bt_sound").spriteName);
		Assert.True(BgmManager.Instance.GetComponent<AudioSource>().mute);
		Assert.True(SoundManager.Instance.GetComponent<AudioSource>().mute);

		// The mute states survive a restart and are shown as OFF in settings.
		Restart();
		Assert.True(BgmManager.Instance.GetComponent<AudioSource>().mute);
		Assert.True(SoundManager.Instance.GetComponent<AudioSource>().mute);
		Do("press NavigationManager SettingManageUiOpen");
		Assert.Equal("OFF", Find<UILabel>("bgmLabel").text);
		Assert.Equal("OFF", Find<UILabel>("soundLabel").text);
		Do("press settingManageUI BgmMute");
		Assert.Equal("ON", Find<UILabel>("bgmLabel").text);
		Assert.False(BgmManager.Instance.GetComponent<AudioSource>().mute);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GalleryItemsUnlockWithClearedStagesAndOpenTheirPicture()
	{
		Boot();
		// A record of 25 unlocks only the items for stages 10 and 20, so stages 30, 50 and 100
		// keep their covers.
		SetPref("ClearStageRecord", 25);
		Do("press NavigationManager GalleryUiOpen");
		Wait(0.5f);
		GameObject[] items = GameObject.FindGameObjectsWithTag("gallerylistitem");
		Assert.Equal(new[] { "10", "20", "30", "50", "100" }, items.Select(i => i.GetComponent<GalleryListItem>().stageNumLabel.text));
		Assert.Equal(new[] { false, false, true, true, true }, items.Select(i => i.GetComponent<GalleryListItem>().coverSprite.activeSelf));
		GalleryManager gallery = Find<GalleryManager>("GalleryManager");

		// Tapping locked item 3 opens nothing. Item 2 opens only the second picture.
		Do("tap galleryListItem(Clone)#3");
		Assert.False(gallery.viewListSet.activeSelf);
		Do("tap galleryListItem(Clone)#2");
		Assert.True(gallery.viewListSet.activeSelf);
		Assert.Equal(new[] { false, true, false, false, false }, gallery.pictureList.Select(p => p.activeSelf));
		Do("press GalleryManager PicViewClose");
		Assert.False(gallery.viewListSet.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LinksPrintTheirUrl()
	{
		Boot();
		string printed = Printed(() =>
		{
			Do("press NavigationManager SendEmail");
			Do("press NavigationManager He2Link");
		});
		Assert.Contains("open url: mailto:support@studio.example?subject=", printed);
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.raldavo.heroevolution", printed);
		// In a mailto link a '+' is not read as a space, so the first printed line, the mail link,
		// must contain no '+'.
		Assert.DoesNotContain("+", printed.Split('\n')[0]);
	}
}
