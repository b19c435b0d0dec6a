// The game server stand-in as the game uses it: backup with nickname, restore, coupons, the device
// check, the clear-stage upload and the rankings; offline, the "check your connection" message.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest, IDisposable
{
	/// <summary>
	/// xUnit makes a new instance per test, so each test starts as p1.
	/// </summary>
	public ServerTests() { Environment.SetEnvironmentVariable("PLAYER_ID", "p1"); }

	void IDisposable.Dispose()
	{
		Dispose();
		// Environment variables are process-wide; clearing keeps the ID from reaching other test
		// classes.
		Environment.SetEnvironmentVariable("PLAYER_ID", null);
	}

	static NavigationManager Nav { get { return Find<NavigationManager>("NavigationManager"); } }
	static ServerDataManager Server { get { return Find<ServerDataManager>("ServerDataManager"); } }
	static string Term(string term) { return I2.Loc.LocalizationManager.GetTermTranslation(term); }

	static void BootOnline()
	{
		Boot();
		SetPref("NewTutorialCheck", 1);
	}

	/// <summary>Back up; a new ID first registers the nickname typed.</summary>
	static void BackUp(string nick)
	{
		Do("press ServerDataManager DataBackUpButton");
		Do("press ServerDataManager DataBackUpCheckPop");
		Wait(0.1f);
		// null is for an ID already registered, or for a test that checks the popup first.
		if (nick == null) return;
		Do("type ServerDataManager/nickNameInput " + nick);
		Do("press ServerDataManager NickNameSave");
		Wait(0.1f);
	}

	[Fact]
	public void BackupRegistersTheNicknameThenSavesAndUpdates()
	{
		StartServer();
		BootOnline();
		BackUp(null);
		Assert.True(Nav.nickNamePopup.activeSelf);
		Do("type ServerDataManager/nickNameInput Ninja1");
		Do("press ServerDataManager NickNameSave");
		Wait(0.1f);
		Assert.Equal(Term("Server/nick_saved"), Server.nickNameGuideLabel.text);
		Assert.Equal("Ninja1", StatController.instance.GetPrefsString("pvpMyNickName"));
		Assert.True(Nav.successSavePop.activeSelf);
		Assert.Equal(Term("Server/result_insertok"), Nav.resultPopUpMessage.text);

		// A second backup of a registered ID updates the saved data and asks for no nickname.
		BackUp(null);
		Assert.False(Nav.nickNamePopup.activeSelf);
		Assert.Equal(Term("Server/result_updateok"), Nav.resultPopUpMessage.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NicknamesWithListedCharactersEmptyOrHeldByAnotherIdAreRefused()
	{
		StartServer();
		BootOnline();
		BackUp("Ninja1");
		Environment.SetEnvironmentVariable("PLAYER_ID", "p2");
		BackUp("bad!name");
		Assert.Equal(Term("Server/nick_caution"), Server.nickNameGuideLabel.text);
		// Typing nothing leaves the field empty.
		Do("type ServerDataManager/nickNameInput");
		Do("press ServerDataManager NickNameSave");
		Assert.Equal(Term("Server/nick_inputfield"), Server.nickNameGuideLabel.text);
		// Ninja1 is already held by p1.
		Do("type ServerDataManager/nickNameInput Ninja1");
		Do("press ServerDataManager NickNameSave");
		Wait(0.1f);
		Assert.Equal(Term("Server/nick_already"), Server.nickNameGuideLabel.text);
		Assert.True(Nav.nickNamePopup.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestoreGivesBackWhatWasBackedUp()
	{
		StartServer();
		BootOnline();
		BackUp("Ninja1");
		long saved = CoinManager.Instance.Coins;
		// Makes the restored gold differ visibly from the current gold.
		CoinManager.Instance.RemoveCoins(50000);
		Do("press NavigationManager ServerBackUpUiOpen");
		Wait(0.1f);
		Assert.True(Nav.restoreBtEnable.activeSelf);
		Assert.False(Nav.restoreBtDisable.activeSelf);
		Do("press ServerDataManager DataRestoreButtonClick");
		Do("press ServerDataManager DataRestoreCheckPop");
		Wait(0.1f);
		Assert.Equal(Term("Server/result_gameover"), Nav.resultPopUpMessage.text);
		Assert.InRange(CoinManager.Instance.Coins, saved - 200, saved + 200);   // the saved gold (give or take a kill's pay)
		// "#,###" groups thousands, as the gold label does.
		Assert.Equal(string.Format("{0:#,###}", CoinManager.Instance.Coins), Nav.goldLabel.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnIdWithoutBackupHasNothingToRestore()
	{
		StartServer();
		BootOnline();
		Do("press NavigationManager ServerBackUpUiOpen");
		Wait(0.1f);
		Assert.True(Nav.restoreBtDisable.activeSelf);
		Assert.False(Nav.restoreBtEnable.activeSelf);
		// Confirming restore with the button disabled must still answer "no data".
		Do("press ServerDataManager DataRestoreCheckPop");
		Wait(0.1f);
		Assert.Equal(Term("Server/server_result_restore_nodata"), Nav.resultPopUpMessage.text);
		// Starting gold 100000 plus what the stage pays meanwhile.
		Assert.InRange(CoinManager.Instance.Coins, 100000, 101000);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ACouponPaysOnceAndUnknownCodesAreRefused()
	{
		StartServer();
		BootOnline();
		Do("press NavigationManager BasicCouponUiOpen");
		Do("type ServerDataManager/couponNumInput RUBY300");
		Do("press ServerDataManager CouponInputAction");
		Wait(0.1f);
		Assert.Equal(Term("Server/coupon_reward"), Server.messageLabel.text);
		// 1200 starting rubies plus 300.
		Assert.Equal(1500, CoinManager.Instance.Rubys);
		Do("press ServerDataManager CouponInputAction");
		Wait(0.1f);
		Assert.Equal(Term("Server/coupon_used"), Server.messageLabel.text);
		Assert.Equal(1500, CoinManager.Instance.Rubys);

		Do("type ServerDataManager/couponNumInput NOSUCHCODE");
		Do("press ServerDataManager CouponInputAction");
		Wait(0.1f);
		Assert.Equal(Term("Server/coupon_nocoupon"), Server.messageLabel.text);
		Do("type ServerDataManager/couponNumInput HERO2NOSUCHOLDCOUPON");
		Do("press ServerDataManager CouponInputAction");
		Wait(0.1f);
		Assert.Equal(Term("Server/coupon_nocoupon"), Server.messageLabel.text);
		Do("type ServerDataManager/couponNumInput hero2ruby300oldcoupon");
		Do("press ServerDataManager CouponInputAction");
		Wait(0.1f);
		Assert.Equal(Term("Server/coupon_reward"), Server.messageLabel.text);
		// 1500 + 300.
		Assert.Equal(1800, CoinManager.Instance.Rubys);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABlacklistedIdIsShownItsPopupAndTheGameQuits()
	{
		StartServer();
		Environment.SetEnvironmentVariable("PLAYER_ID", "blacklisted_player");
		BootOnline();
		// The popup shows by 5.2 s, but the game must not quit yet.
		Wait(5.2f);
		Assert.True(Nav.blackListPopUp.activeSelf);
		Assert.False(Engine.QuitRequested);
		// About 13.4 s in all, the quit has been requested.
		Wait(8.2f);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClearedStagesAreUploadedAndRankedWithTheOtherPlayers()
	{
		StartServer();
		BootOnline();
		// p2 registers first, so the ranking holds two players whose order comes from the records.
		Environment.SetEnvironmentVariable("PLAYER_ID", "p2");
		BackUp("Second");
		Environment.SetEnvironmentVariable("PLAYER_ID", "p1");
		BackUp("First");
		Do("press NavigationManager GoBackVillage");
		// Polls up to 30 × 2 s = 60 s for a first cleared stage.
		for (int i = 0; i < 30 && Pref("ClearStageRecord") == 0; i++) Wait(2);   // the stage plays until a record
		int record = Pref("ClearStageRecord");
		Assert.True(record > 0);

		Do("press NavigationManager RankingManageUiOpen");
		Do("press rankingManageUI DefenseRankingOpen");
		Do("press rankingManageUI DefenseRankingOpen");   // a second tap before the list is built: still one list
		Wait(0.7f);
		GameObject[] rows = GameObject.FindGameObjectsWithTag("rankinglistitem");
		Assert.Equal(new[] { "1. First", "2. Second" }, rows.Select(r => r.GetComponent<DefenseRankingList>().userNickLabel.text));
		Assert.Equal(record.ToString(), rows[0].GetComponent<DefenseRankingList>().battleScoreLabel.text);
		Assert.Equal("1", Find<RankingManager>("rankingManageUI").myRankingLabel_defense.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OfflineTheServerJobsAskToCheckTheConnection()
	{
		// No StartServer: the game is offline.
		BootOnline();
		BackUp(null);
		Assert.Equal(Term("Server/checknet"), Server.nickNameGuideLabel.text);
		// Cleared so the next assertion shows the restore set the message again.
		Server.nickNameGuideLabel.text = "";
		Do("press ServerDataManager DataRestoreCheckPop");
		Assert.Equal(Term("Server/checknet"), Server.nickNameGuideLabel.text);
		Do("type ServerDataManager/couponNumInput RUBY300");
		Do("press ServerDataManager CouponInputAction");
		Assert.Equal(Term("Server/checknet"), Server.messageLabel.text);
		// Offline, the coupon paid nothing: still the starting 1200.
		Assert.Equal(1200, CoinManager.Instance.Rubys);

		ServerStopsAnswering();   // online, but the server does not answer
		// Cleared so the assertion below shows the unanswered request set it.
		Server.messageLabel.text = "";
		Do("press ServerDataManager CouponInputAction");
		Wait(0.1f);
		Assert.Equal(Term("Server/checknet"), Server.messageLabel.text);
		Assert.Empty(Engine.Errors);
	}
}
