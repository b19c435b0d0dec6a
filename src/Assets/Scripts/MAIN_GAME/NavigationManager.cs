/*
 * Runs the main village screen: it opens and closes menus and popups, keeps the currency labels
 * current, and routes the Android back key. Each public ...Open method first calls SubUiOpen,
 * which calls SubUiHide to close whatever opendSubMenu names, and then stores its own key in
 * opendSubMenu. Three shared fields drive the Escape handling in Update: opendSubMenu,
 * checkSubUiOpened and popUpUiOpened (the depth). Start seeds missing save keys and schedules the
 * review popup and the new-player tutorial. Other methods run tutorial overlays, the new-ninja
 * reveal animation and scene changes to other game modes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using I2.Loc;

public class NavigationManager : MonoBehaviour
{
    /// <summary>
    /// villageMenuSetLeft and villageMenuSetRight are slid out and back by VillageMenuSetOff and
    /// VillageMenuSetOn, which use equal and opposite relative offsets.
    /// </summary>
    public GameObject villageMenuSetLeft;
    public GameObject villageMenuSetRight;
    public GameObject ninjaAmountUI;

    public UILabel goldLabel;
    public UILabel meatLabel;
    public UILabel rubyLabel;
    public UILabel stoneLabel;

    string goldNumber;
    string meatNumber;

    /// <summary>
    /// True while a sub-menu, the inventory or the game-over popup is up. Update reads it together
    /// with popUpUiOpened to decide what Escape closes.
    /// </summary>
    public bool checkSubUiOpened;
    /// <summary>
    /// Values seen here: 0 after SubUiHide or GameOverPopOpen, 1 from SubUiOpen or InventoryClose,
    /// 2 from InventoryOpen or SoulSummonPopClose, 3 from SoulSummonPopOpen.
    /// </summary>
    public int popUpUiOpened; //depth체크 1.nav depth2.inven,ninjamanage depth3.bossframework
    /// <summary>
    /// Key of the open sub-menu, or "none". SubUiHide closes only the menu whose key it recognises,
    /// so every key an Open method sets needs a matching branch there.
    /// </summary>
    public string opendSubMenu;

    public GameObject spawnMenuButton;
    public GameObject goBackVillageButton;
    public GameObject gameOverPopup;

    public GameObject teamManageUI;
    public GameObject battleModeUI;
    public GameObject skillManageUI;
    public GameObject magicManageUI;
    public GameObject magicCallUI;

    public GameObject bossListUI;
    public GameObject bossListUI2;

    public GameObject settingManageUI;
    public GameObject rankingManageUI;
    public GameObject tutorialManageUI;
    public GameObject reviewPopUp;
    public GameObject bossMobDefenseList;
    public GameObject galleryManageList;
    public GameObject newTutoSet;
    public GameObject newTuto_con1;
    public GameObject newTuto_con2;
    public GameObject newTuto_con3;
    public GameObject beginnerGuide;
    public GameObject beginnerGuideBt;
    public GameObject tocPopUp;

    /// <summary>
    /// tutoTargetNum picks the tutorialType key in TutorialStartAction and TutorialProcessAction.
    /// tutoPlay is "Play" while a tutorial runs and "stop" otherwise.
    /// </summary>
    public string tutorialType; //tutorialtype tuto_evo ,tuto_team
    public int tutoTargetNum;
    public string tutoPlay;


    public GameObject shopManageUI;

    public string nowRanking;

    public GameObject inventoryUI;
    public GameObject soulSummonPopup;
    /// <summary>
    /// Soul capacity that SoulSummonPopOpen compares with the number of entries in SoulManager's
    /// soulData.
    /// </summary>
    public int soulSlotAmount;
    public UILabel guideMentLabel;
    /// <summary>
    /// Reused buffer that ItemDestroy fills with each tag search.
    /// </summary>
    GameObject[] target;

    public GameObject ninjaListUI;
    public GameObject heroListUI;

    public GameObject middleZoneObject;
    public GameObject middle_shopbt;
    public GameObject middle_basic;
    public GameObject middle_ninjaList;
    public GameObject middle_heroList;
    public GameObject middle_ranking;
    public GameObject middle_shop;
    public GameObject middle_bossList;

    public GameObject newNinjaPopup;
    public GameObject newNinjaObject;
    public UISprite newNinjaSprite;
    public UILabel newNinjaNameLabel;
    public GameObject newNinjaEffects;

    /// <summary>
    /// Handle to the pending NewNinjaPopCloseAction, kept so NewNinjaPopClose can stop the slow
    /// auto-close and start a faster one.
    /// </summary>
    IEnumerator coroutine1;

    /// <summary>
    /// The first three entries are the bottom navigation buttons. SubUiHide resets them to
    /// "icon_bt1".."icon_bt3" and hides the matching naviOverBg. The ninja, hero and skill menus
    /// switch their own index to the "_1" sprite. Both arrays need at least three entries.
    /// </summary>
    public UISprite[] naviIcons;
    public UISprite[] naviOverBg;

    public GameObject nickNamePopup;
    public GameObject dataBackUpPopup;
    public GameObject successSavePop;
    public UILabel resultPopUpMessage;
    public GameObject serverCheckUpdate;
    public GameObject serverCheckRestore;
    public string resultMessageType;
    public GameObject blackListPopUp;
    public GameObject teamCheckPopUp;
    public GameObject deviceCheckPopUp;
    public GameObject restoreBtEnable;
    public GameObject restoreBtDisable;
    public GameObject basicCouponPopUp;
    public GameObject hakingUserPop;
    public GameObject speedPackagePop;
    /// <summary>
    /// 1 while speedPackagePop is shown, 0 otherwise. SubUiHide and Update check it to close that
    /// popup.
    /// </summary>
    private int speedPackagePopCheck;

    public GameObject tocLauncher;

    TeamManager teamManagerScript;
    ServerDataManager serverDataManagerScript;

    /// <summary>
    /// Finds the managers by object name, so objects named "TeamManager" and "ServerDataManager"
    /// must exist in the scene. opendSubMenu is set to "none" here, before Start or Update can read
    /// it.
    /// </summary>
    void Awake()
    {
        teamManagerScript = GameObject.Find("TeamManager").GetComponent<TeamManager>();
        serverDataManagerScript = GameObject.Find("ServerDataManager").GetComponent<ServerDataManager>();

        opendSubMenu = "none";

        SA.Analytics.Google.Manager.StartTracking();

        tutoPlay = "stop";

    }

    void Start()
    {
        // Keeps the screen awake for as long as the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        checkSubUiOpened = false;

        speedPackagePopCheck = 0;

        // Fills the labels once at start. Update then refreshes them every frame.
        RefreshPointLabel();

        BgmPlay();

        AddSaveDataCheck();

        // The review popup is scheduled only if the player has never answered it and
        // clearNinjaLevelNum is above 5. It appears 300 real seconds later.
        int reviewRequestCheck = StatController.instance.GetPrefsInt("reviewRequestCheck");

        if (reviewRequestCheck == 0 && NinjaInfoManager.Instance.clearNinjaLevelNum > 5)
        {
            StartCoroutine(ReviewPopOpen());
        }

        // Runs NewTutorialCheck 2 seconds later, after the scene has settled, rather than during
        // Start.
        Invoke("NewTutorialCheck", 2.0f);

        NinjaInfoManager.Instance.tagMatchBgmCheck = "off";

        int stageLast = StatController.instance.GetPrefsInt("ClearStageRecord");

        // Hides the beginner guide button once the stage record is past 55, so from 56 on.
        if (stageLast > 55) {
			beginnerGuideBt.SetActive(false);
		}

        int speedPackOpendCheck = StatController.instance.GetPrefsInt("SpeedPack");
        int speedItemActivation = StatController.instance.GetPrefsInt("SpeedItemActivation");

        // If either flag is still 0, both are forced to 1.
        if (speedPackOpendCheck == 0 || speedItemActivation == 0) {
            StatController.instance.SetPrefs("SpeedPack", 1);
            StatController.instance.SetPrefs("SpeedItemActivation", 1);
        }
    }

    /// <summary>
    /// Writes default values only for keys that do not exist yet, so saved progress is never
    /// overwritten. The presence of "bossClear" guards the whole boss block: bossClear, the call
    /// timers, bossKill1..bossKill50 and bossReward1..bossReward50.
    /// </summary>
    void AddSaveDataCheck()
    {
        if (!ObscuredPrefs.HasKey("bossClear")) {
            ObscuredPrefs.SetInt("bossClear", 0);
            ObscuredPrefs.SetInt("bossCallTimeNow", 0);
            ObscuredPrefs.SetInt("bossCallTimeMax", 600);

            for (int i = 0; i < 50; i++) {
                ObscuredPrefs.SetInt("bossKill" + (i+1), 0);
            }

            for (int i = 0; i < 50; i++) {
                ObscuredPrefs.SetInt("bossReward" + (i + 1), 0);
            }
        }

        if (!ObscuredPrefs.HasKey("NewTutorialCheck")) {
            ObscuredPrefs.SetInt("NewTutorialCheck", 0);
        }

        if (!ObscuredPrefs.HasKey("idefSpeedUp")) {
            ObscuredPrefs.SetInt("idefSpeedUp", 0);
        }
    }

    public void SpeedPackPopOpen() {
        speedPackagePop.SetActive(true);
        speedPackagePopCheck = 1;
    }

    /// <summary>
    /// Closing the speed package popup takes the player straight into the shop.
    /// </summary>
    public void SpeedPackPopClose() {
        speedPackagePop.SetActive(false);
        speedPackagePopCheck = 0;

        ShopManageUiOpen();
    }

    /// <summary>
    /// Shows the new-player tutorial only while the "NewTutorialCheck" pref is 0. NewTutoOpen sets
    /// it to 1, so the tutorial appears once.
    /// </summary>
    void NewTutorialCheck()
    {
        int tutorialCheck = StatController.instance.GetPrefsInt("NewTutorialCheck");

        if (tutorialCheck == 0) {
            NewTutoOpen();
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so ranNum is always a valid index
    /// from 0 to Length-1. This needs mainBgmClip to hold at least one clip.
    /// </summary>
    public void BgmPlay()
    {
        BgmManager.Instance.Stop();

        int ranNum = Random.Range(0, BgmManager.Instance.mainBgmClip.Length);
        BgmManager.Instance.PlayMusic(BgmManager.Instance.mainBgmClip[ranNum], true);
    }

    /// <summary>
    /// Same random track choice as BgmPlay, but after a 0.5 second delay.
    /// </summary>
    IEnumerator BgmStater() {
        yield return new WaitForSeconds(0.5f);
        BgmManager.Instance.Stop();

        int ranNum = Random.Range(0, BgmManager.Instance.mainBgmClip.Length);
        BgmManager.Instance.PlayMusic(BgmManager.Instance.mainBgmClip[ranNum], true);
    }

    /// <summary>
    /// Each currency uses the plain ToString for zero or negative values, because the "#,###"
    /// format writes nothing for zero.
    /// </summary>
    void RefreshPointLabel()
    {
        long coinValue = CoinManager.Instance.Coins;
        if (coinValue <= 0)
        {
            goldLabel.text = coinValue.ToString();
        }
        else
        {
            goldLabel.text = GetCommaText(coinValue);
        }

        long meatValue = CoinManager.Instance.Meats;
        if (meatValue <= 0)
        {
            meatLabel.text = meatValue.ToString();
        }
        else
        {
            meatLabel.text = GetCommaText(meatValue);
        }

        long rubyValue = CoinManager.Instance.Rubys;
        if (rubyValue <= 0)
        {
            rubyLabel.text = rubyValue.ToString();
        }
        else
        {
            rubyLabel.text = GetCommaText(rubyValue);
        }

        long stoneValue = CoinManager.Instance.Stones;
        if (stoneValue <= 0)
        {
            stoneLabel.text = stoneValue.ToString();
        }
        else
        {
            stoneLabel.text = GetCommaText(stoneValue);
        }
    }

    /// <summary>
    /// Inserts group separators. For example, 1234567 becomes "1,234,567". Zero comes out empty,
    /// which is why RefreshPointLabel handles values of zero or less itself.
    /// </summary>
    public string GetCommaText(long number) {
        return string.Format("{0:#,###}", number); 
    }

    /// <summary>
    /// Common first step of every full sub-menu. The caller must set opendSubMenu after this call,
    /// because SubUiHide resets it to "none".
    /// </summary>
    public void SubUiOpen()
    {
        SubUiHide();

        checkSubUiOpened = true;
        spawnMenuButton.SetActive(false);
        goBackVillageButton.SetActive(true);

        popUpUiOpened = 1;
    }

    /// <summary>
    /// Closes the open sub-menu and the game-over popup, then restores the spawn button in place of
    /// the back button.
    /// </summary>
    public void GoBackVillage()
    {
        SubUiHide();
        GameOverPopClose();
        goBackVillageButton.SetActive(false);
        spawnMenuButton.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    /// <summary>
    /// Only targets 1 and 2 are mapped here. Any other number leaves tutorialType as it was before
    /// PositionSetting runs.
    /// </summary>
    public void TutorialStartAction(int targetNum)
    {
        tutoPlay = "Play";
        tutoTargetNum = targetNum;
        TutorialOpen();

        TutorialManager tutorialManagerScript = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();

        if (tutoTargetNum == 1)
        {
            tutorialType = "tuto_evo";
        }
        else if (tutoTargetNum == 2)
        {
            tutorialType = "tuto_team";
        }

        tutorialManagerScript.PositionSetting();
    }

    /// <summary>
    /// The coroutine shows the overlay for targets 1 to 15 and closes it by itself.
    /// </summary>
    public void TutorialProcessCheck(int targetNum)
    {
        tutoPlay = "Play";
        tutoTargetNum = targetNum;
        StartCoroutine(TutorialProcessAction());
    }

    /// <summary>
    /// tutorialType must be set before PositionSetting is called. The wait uses real time, so a
    /// paused Time.timeScale does not hold the overlay open.
    /// </summary>
    IEnumerator TutorialProcessAction()
    {

        TutorialOpen();

        TutorialManager tutorialManagerScript = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();

        if (tutoTargetNum == 1)
        {
            tutorialType = "tuto_evo";
        }
        else if (tutoTargetNum == 2)
        {
            tutorialType = "tuto_team";
        }
        else if (tutoTargetNum == 3)
        {
            tutorialType = "tuto_spawn";
        }
        else if (tutoTargetNum == 4)
        {
            tutorialType = "tuto_ninjadungeon";
        }
        else if (tutoTargetNum == 5)
        {
            tutorialType = "tuto_soulinven";
        }
        else if (tutoTargetNum == 6)
        {
            tutorialType = "tuto_soulattach";
        }
        else if (tutoTargetNum == 7)
        {
            tutorialType = "tuto_soulbt";
        }
        else if (tutoTargetNum == 8)
        {
            tutorialType = "tuto_skill";
        }
        else if (tutoTargetNum == 9)
        {
            tutorialType = "tuto_magic";
        }
        else if (tutoTargetNum == 10)
        {
            tutorialType = "tuto_speed";
        }
        else if (tutoTargetNum == 11)
        {
            tutorialType = "tuto_heroskill";
        }
        else if (tutoTargetNum == 12)
        {
            tutorialType = "tuto_dontevo";
        }
        else if (tutoTargetNum == 13)
        {
            tutorialType = "tuto_deleteninja";
        }
        else if (tutoTargetNum == 14)
        {
            tutorialType = "tuto_menu";
        }
        else if (tutoTargetNum == 15)
        {
            tutorialType = "tuto_boss";
        }

        tutorialManagerScript.PositionSetting();

        yield return new WaitForSecondsRealtime(3f);

        // TutorialClose also raises the "TutorialCheck" counter by one.
        TutorialClose();

    }

    /// <summary>
    /// Marks the tutorial as seen as soon as it opens. opendSubMenu stays "none", so Escape reaches
    /// the branch in Update that closes the tutorial set and the beginner guide.
    /// </summary>
    public void NewTutoOpen()
    {
        SubUiOpen();
        StatController.instance.SetPrefs("NewTutorialCheck", 1);
        newTutoSet.SetActive(true);
        newTuto_con1.SetActive(true);
        newTuto_con2.SetActive(false);
        newTuto_con3.SetActive(false);
    }

    /// <summary>
    /// Steps through the three tutorial pages, keeping exactly one of them active.
    /// </summary>
    public void NewTutoNext1()
    {
        newTuto_con1.SetActive(false);
        newTuto_con2.SetActive(true);
        newTuto_con3.SetActive(false);
    }

    public void NewTutoNext2()
    {
        newTuto_con1.SetActive(false);
        newTuto_con2.SetActive(false);
        newTuto_con3.SetActive(true);
    }

    /// <summary>
    /// GoBackVillage is what clears the sub-menu flags set by NewTutoOpen.
    /// </summary>
    public void NewTutoClose()
    {
        newTutoSet.SetActive(false);
        GoBackVillage();
    }

    /// <summary>
    /// Like the new tutorial, this leaves opendSubMenu at "none", which routes Escape to
    /// BeginnerGuideClose.
    /// </summary>
    public void BeginnerGuideOpen()
    {
        SubUiOpen();
        beginnerGuide.SetActive(true);
    }

    public void BeginnerGuideClose()
    {
        beginnerGuide.SetActive(false);
        GoBackVillage();
    }

    /// <summary>
    /// Closes only the menu named by opendSubMenu, then resets all navigation state. It is called
    /// before any new menu opens and when returning to the village.
    /// </summary>
    public void SubUiHide()
    {
        // The speed package popup is tracked by its own flag, so it closes whatever opendSubMenu
        // holds.
        if (speedPackagePopCheck == 1)
        {
            speedPackagePop.SetActive(false);
            speedPackagePopCheck = 0;
        }

        if (opendSubMenu == "team")
        {
            teamManageUI.SetActive(false);
        }
        else if (opendSubMenu == "review")
        {
            // Dismissing the review popup in any way counts as answered, so Start never schedules
            // it again.
            reviewPopUp.SetActive(false);
            StatController.instance.SetPrefs("reviewRequestCheck", 1);
        }
        else if (opendSubMenu == "battlemode")
        {
            battleModeUI.SetActive(false);
        }
        else if (opendSubMenu == "bosslist")
        {
            // The bottom-middle bar goes back to its basic buttons. The same restore appears in
            // the ninja, hero, ranking and shop branches.
            middle_basic.SetActive(true);
            middle_shopbt.SetActive(true);
            middle_bossList.SetActive(false);
            bossListUI.SetActive(false);
        }
        else if (opendSubMenu == "bossdefense")
        {
            // Removes the list entries carrying this tag while their panel is hidden. The gallery,
            // ninja, hero and ranking branches do the same.
            ItemDestroy("bossmoblistitem");
            bossMobDefenseList.SetActive(false);
        }
        else if (opendSubMenu == "gallery")
        {
            ItemDestroy("gallerylistitem");
            galleryManageList.SetActive(false);
        }
        else if (opendSubMenu == "skill")
        {
            skillManageUI.SetActive(false);
        }
        else if (opendSubMenu == "setting")
        {
            settingManageUI.SetActive(false);
        }
        else if (opendSubMenu == "backup")
        {
            dataBackUpPopup.SetActive(false);
        }
        else if (opendSubMenu == "backupcheck")
        {
            serverCheckUpdate.SetActive(false);
        }
        else if (opendSubMenu == "restorecheck")
        {
            serverCheckRestore.SetActive(false);
        }
        else if (opendSubMenu == "nickname")
        {
            nickNamePopup.SetActive(false);
        }
        else if (opendSubMenu == "server_result")
        {
            successSavePop.SetActive(false);
        }
        else if (opendSubMenu == "coupon")
        {
            basicCouponPopUp.SetActive(false);
        }
        else if (opendSubMenu == "teamcheck")
        {
            teamCheckPopUp.SetActive(false);
        }
        else if (opendSubMenu == "magic")
        {
            magicCallUI.SetActive(false);
            magicManageUI.SetActive(false);
        }
        else if (opendSubMenu == "ninja")
        {
            ItemDestroy("ninjalistitem");
            ninjaListUI.SetActive(false);
            middle_basic.SetActive(true);
            middle_shopbt.SetActive(true);
            middle_ninjaList.SetActive(false);
            // Reverses the 0.44 downward move made by NinjaManageUiOpen. The hero branch reverses
            // 0.54 instead, so each open must be paired with its own close, or the middle zone
            // drifts.
            MiddleZoneMovingUp();
        }
        else if (opendSubMenu == "hero")
        {
            ItemDestroy("herolistitem");
            heroListUI.SetActive(false);
            middle_basic.SetActive(true);
            middle_shopbt.SetActive(true);
            middle_heroList.SetActive(false);
            MiddleZoneMovingUp2();
        }
        else if (opendSubMenu == "ranking")
        {
            ItemDestroy("rankinglistitem");
            rankingManageUI.SetActive(false);
            middle_basic.SetActive(true);
            middle_shopbt.SetActive(true);
            middle_ranking.SetActive(false);
        }
        else if (opendSubMenu == "shop")
        {
            shopManageUI.SetActive(false);
            tocPopUp.SetActive(false);
            middle_basic.SetActive(true);
            middle_shopbt.SetActive(true);
            middle_shop.SetActive(false);
        }

        // Resets the shared state that Update checks on Escape.
        opendSubMenu = "none";
        checkSubUiOpened = false;
        popUpUiOpened = 0;

        for (int i = 0; i < 3; i++)
        {
            naviIcons[i].spriteName = "icon_bt" + (i + 1).ToString();
        }

        for (int i = 0; i < 3; i++)
        {
            naviOverBg[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits 300 real seconds, about five minutes of play, before showing the popup.
    /// </summary>
    IEnumerator ReviewPopOpen() {
        yield return new WaitForSecondsRealtime(300f);

        SubUiOpen();
        opendSubMenu = "review";
        reviewPopUp.SetActive(true);
    }

    /// <summary>
    /// Records the answer before SubUiHide runs and then opens the store page.
    /// </summary>
    public void ReviewAction()
    {
        StatController.instance.SetPrefs("reviewRequestCheck", 1);
        SubUiHide();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.raldavo.herodefensevip");
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void TeamManageUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "team";
        teamManageUI.SetActive(true);
        // The panel is activated before ListUiOpen is called on TeamManager.
        teamManagerScript.ListUiOpen();
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void ServerBackUpUiOpen() {
        SubUiOpen();
        opendSubMenu = "backup";
        dataBackUpPopup.SetActive(true);
        // Asks ServerDataManager to update the restore buttons once the backup popup is visible.
        serverDataManagerScript.RestoreButtonCheck();
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void ServerCheckUploadPopOpen() {
        SubUiOpen();
        opendSubMenu = "backupcheck";
        serverCheckUpdate.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void ServerCheckRestorePopOpen() {
        SubUiOpen();
        opendSubMenu = "restorecheck";
        serverCheckRestore.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void NickNamePopOpen()
    {
        SubUiOpen();
        opendSubMenu = "nickname";
        nickNamePopup.SetActive(true);
    }

    public void TeamCheckPopOpen()
    {
        SubUiOpen();
        opendSubMenu = "teamcheck";
        teamCheckPopUp.SetActive(true);
    }

    public void SuccessSavePopOpen() {
        SubUiOpen();
        opendSubMenu = "server_result";
        successSavePop.SetActive(true);
    }

    public void BattleModeUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "battlemode";
        battleModeUI.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void BossListUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "bosslist";
        bossListUI.SetActive(true);
        middle_basic.SetActive(false);
        middle_shopbt.SetActive(false);
        middle_bossList.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void BossDefenseUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "bossdefense";
        bossMobDefenseList.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void GalleryUiOpen() {
        SubUiOpen();
        opendSubMenu = "gallery";
        galleryManageList.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void SkillManageUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "skill";
        skillManageUI.SetActive(true);
        // Index 2 is the third navigation button. It shows its highlighted sprite and overlay
        // while the skill menu is open.
        naviIcons[2].spriteName = "icon_bt3_1";
        naviOverBg[2].gameObject.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void MagicManageUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "magic";
        magicManageUI.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void SettingManageUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "setting";
        settingManageUI.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    /// <summary>
    /// Opens without SubUiOpen, so it sits on top of the magic menu. SubUiHide's "magic" branch
    /// closes both.
    /// </summary>
    public void MagicCallUiOpen()
    {
        magicCallUI.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void MagicCallUiClose()
    {
        magicCallUI.SetActive(false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void NinjaManageUiOpen() //manageui
    {
        SubUiOpen();
        opendSubMenu = "ninja";

        ninjaListUI.SetActive(true); //서브UI
        middle_basic.SetActive(false);
        middle_shopbt.SetActive(false);
        middle_ninjaList.SetActive(true);

        // Lowers the middle zone by 0.44. SubUiHide's "ninja" branch raises it back.
        MiddleZoneMovingDown();

        naviIcons[0].spriteName = "icon_bt1_1";
        naviOverBg[0].gameObject.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);

        int tutorialCheck = StatController.instance.GetPrefsInt("TutorialCheck");
    }

    public void HeroManageUiOpen() //manageui
    {
        SubUiOpen();
        opendSubMenu = "hero";

        heroListUI.SetActive(true); //서브UI
        middle_basic.SetActive(false);
        middle_shopbt.SetActive(false);
        middle_heroList.SetActive(true);

        // Lowers the middle zone by 0.54, undone in SubUiHide's "hero" branch.
        MiddleZoneMovingDown2();

        naviIcons[1].spriteName = "icon_bt2_1";
        naviOverBg[1].gameObject.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void RankingManageUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "ranking";
        rankingManageUI.SetActive(true);
        middle_basic.SetActive(false);
        middle_shopbt.SetActive(false);
        middle_ranking.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void BasicCouponUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "coupon";
        basicCouponPopUp.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void ShopManageUiOpen()
    {
        SubUiOpen();
        opendSubMenu = "shop";
        shopManageUI.SetActive(true);
        middle_basic.SetActive(false);
        middle_shopbt.SetActive(false);
        middle_shop.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    /// <summary>
    /// A second layer over the current sub-menu. opendSubMenu is left alone, so closing the
    /// inventory returns to that menu.
    /// </summary>
    public void InventoryOpen()
    {
        inventoryUI.SetActive(true);

        checkSubUiOpened = true;
        popUpUiOpened = 2;

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);

        int tutorialCheck = StatController.instance.GetPrefsInt("TutorialCheck");

        // When the tutorial counter is 3, opening the inventory finishes that step. TutorialClose
        // then raises the counter to 4.
        if (tutorialCheck == 3)
        {
            TutorialClose();
        }
    }

    /// <summary>
    /// Drops back to depth 1 with checkSubUiOpened false. With opendSubMenu still set, the next
    /// Escape takes the GoBackVillage branch in Update.
    /// </summary>
    public void InventoryClose()
    {
        SoulManager.Instance.nowSelectUnitType = "no";
        ItemDestroy("slotitem");
        inventoryUI.SetActive(false);

        checkSubUiOpened = false;
        popUpUiOpened = 1;

        SoulManager.Instance.nowSelectUnitType = string.Empty;
        SoulManager.Instance.nowSelectUnitNum = 0;
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void SoulSummonPopOpen()
    {
        // Opens only while free slots remain. For example, with soulSlotAmount 10 and 10 souls,
        // the check fails and the "more slots" tip is shown instead.
        if (soulSlotAmount > SoulManager.Instance.soulData.Count)
        {
            soulSummonPopup.SetActive(true);
            popUpUiOpened = 3;
        }
        else {
            StartCoroutine(GuideMentAction("Soul/soul_tip_moreslot"));
        }

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void SoulSummonPopClose()
    {
        soulSummonPopup.SetActive(false);
        guideMentLabel.gameObject.SetActive(false);
        popUpUiOpened = 2;
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void GuideMentCall(string mentname)
    {
        StartCoroutine(GuideMentAction(mentname));
    }

    /// <summary>
    /// Shows the localized term on guideMentLabel and hides it again after 4 real seconds.
    /// </summary>
    IEnumerator GuideMentAction(string mentsource)
    {
        //mentsouce eg : Soul/soul_tip_moreslot
        guideMentLabel.gameObject.SetActive(true);
        guideMentLabel.text = LocalizationManager.GetTermTranslation(mentsource);
        yield return new WaitForSecondsRealtime(4f);
        guideMentLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// These depth handlers let Update close the top layer first: depth 3 is the summon popup and
    /// depth 2 is the inventory.
    /// </summary>
    void depth1_PopUpUiClose()
    {
        InventoryClose();
    }

    void depth2_PopUpUiClose()
    {
        SoulSummonPopClose();
    }

    public void NewNinjaPopOpen() {
        // Both the sprite name and the localization term are built from clearNinjaLevelNum, for
        // example "ninja7" and "Ninja/ninja_name7".
        newNinjaSprite.spriteName = "ninja" + NinjaInfoManager.Instance.clearNinjaLevelNum.ToString();
        newNinjaNameLabel.text = LocalizationManager.GetTermTranslation("Ninja/ninja_name" + NinjaInfoManager.Instance.clearNinjaLevelNum.ToString());
        newNinjaPopup.SetActive(true);

        Vector3 effectzone = new Vector3(0.0f, -1.7f, 0.0f);
        Instantiate(newNinjaEffects, effectzone, Quaternion.identity);

        // Relative move of -1 on x, with SetUpdate(true) so the tween runs even when time is
        // scaled. NewNinjaPopCloseAction moves it +1 to return to the start.
        newNinjaObject.gameObject.transform.DOMove(new Vector3(-1f, 0f, 0f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.newNinjaPop);

        // Closes the popup by itself after 2.7 seconds unless the player closes it first.
        coroutine1 = NewNinjaPopCloseAction(2.7f);
        StartCoroutine(coroutine1);
    }

    public void NewNinjaPopClose() {
        // Stops the slow auto-close so the close sequence does not run twice, then restarts it
        // with a 0.1 second delay.
        StopCoroutine(coroutine1);

        coroutine1 = NewNinjaPopCloseAction(0.1f);
        StartCoroutine(coroutine1);

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    IEnumerator NewNinjaPopCloseAction(float closetime)
    {
        // Real-time waits keep the sequence running while the game is paused.
        yield return new WaitForSecondsRealtime(closetime);
        newNinjaObject.gameObject.transform.DOMove(new Vector3(1f, 0f, 0f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
        yield return new WaitForSecondsRealtime(0.7f);
        // Expects an object tagged "Firework" to exist at this point and destroys the first one
        // found.
        GameObject target = GameObject.FindGameObjectWithTag("Firework");
        Destroy(target.gameObject);
        newNinjaPopup.SetActive(false);
    }

    public void TutorialOpen()
    {
        tutorialManageUI.SetActive(true);
    }

    /// <summary>
    /// Each close raises the "TutorialCheck" counter by one. InventoryOpen relies on this counter
    /// to find the right step.
    /// </summary>
    public void TutorialClose()
    {
        ItemDestroy("tuto");
        tutorialManageUI.SetActive(false);

        int tutorialCheck = StatController.instance.GetPrefsInt("TutorialCheck");
        int numCheck = tutorialCheck + 1;

        StatController.instance.SetPrefs("TutorialCheck", numCheck);
        tutoPlay = "stop";
    }

    public void GoNinjaPvp()
    {
        // Loads the named scene in place of the village. The button sound is played after
        // LoadScene is called.
        SceneManager.LoadScene("Pvp_lounge");
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void GoInfiniteDefense()
    {
        SceneManager.LoadScene("ID_lounge");
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void GoTagMatchLounge()
    {
        SceneManager.LoadScene("TagMatch_Lounge");
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void GoNinjaDungeon()
    {
        SceneManager.LoadScene("NinjaDungeon");
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    /// <summary>
    /// Depth 0 with checkSubUiOpened true makes the next Escape press run GoBackVillage, which
    /// closes this popup.
    /// </summary>
    public void GameOverPopOpen()
    {
        popUpUiOpened = 0;
        gameOverPopup.SetActive(true);
        checkSubUiOpened = true;
    }

    public void GameOverPopClose()
    {
        gameOverPopup.SetActive(false);
        checkSubUiOpened = false;
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    /// <summary>
    /// Finds every object with the tag and destroys it. Unity carries out Destroy at the end of the
    /// frame, and an empty result does nothing.
    /// </summary>
    public void ItemDestroy(string itemname)
    {
        target = GameObject.FindGameObjectsWithTag(itemname);

        foreach (GameObject one in target)
        {
            Destroy(one);
        }
    }

    public void MiddleZoneMovingDown()
    {
        // A relative move with a 0.01 second duration, so the shift looks instant. The Up
        // counterpart must use the same size.
        middleZoneObject.gameObject.transform.DOMove(new Vector3(0f, -0.44f, 0f), 0.01f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
    }

    public void MiddleZoneMovingUp()
    {
        middleZoneObject.gameObject.transform.DOMove(new Vector3(0f, 0.44f, 0f), 0.01f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
    }

    public void MiddleZoneMovingDown2()
    {
        middleZoneObject.gameObject.transform.DOMove(new Vector3(0f, -0.54f, 0f), 0.01f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
    }

    public void MiddleZoneMovingUp2()
    {
        middleZoneObject.gameObject.transform.DOMove(new Vector3(0f, 0.54f, 0f), 0.01f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
    }

    public void VillageMenuSetOff()
    {
        villageMenuSetLeft.gameObject.transform.DOMove(new Vector3(-0.3f, 0f, 0f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
        villageMenuSetRight.gameObject.transform.DOMove(new Vector3(0.4f, 0f, 0f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
        ninjaAmountUI.SetActive(false);
    }

    public void VillageMenuSetOn()
    {
        villageMenuSetLeft.gameObject.transform.DOMove(new Vector3(0.3f, 0f, 0f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
        villageMenuSetRight.gameObject.transform.DOMove(new Vector3(-0.4f, 0f, 0f), 0.5f).SetEase(Ease.OutBounce).SetUpdate(true).SetRelative(true);
        ninjaAmountUI.SetActive(true);
    }

    public void GameOverAction()
    {
        // Quits without calling SaveAllPrefs, unlike GameExit.
        Application.Quit();
    }

    public void SendEmail()
    {
        string email = "support@studio.example";
        string subject = MyEscapeURL("[합성용사 키우기2] 고객 문의 메일입니다.");
        string body = MyEscapeURL("궁금하신 사항이나 건의사항을 적어주세요.\n관리자가 확인 후 답변을 드리도록 하겠습니다.^^" +
            "\n\n번역기부를 해주실 분은 이메일로 연락을 주시면 텍스트가 담긴 Excel파일을 보내드립니다.\n감사합니다!");
        // The subject and body are escaped before they are joined into the mailto query.
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+', which mail clients do not read as spaces. For example,
        // "a b" becomes "a+b" and then "a%20b". A literal '+' in the input is already escaped as
        // %2B, so this replace does not touch it.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void He2Link()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.raldavo.heroevolution");
    }

    /// <summary>
    /// Shows blackListPopUp and, 8 seconds later, calls GameExit by name through Invoke.
    /// </summary>
    public void HackUserCheck()
    {
        blackListPopUp.SetActive(true);
        Invoke("GameExit", 8.0f);
    }

    public void GameExit()
    {
        // Saves all prefs before quitting so they are kept.
        StatController.instance.SaveAllPrefs();
        Application.Quit();
    }

    void Update()
    {
        // Runs every frame so the labels follow CoinManager without any callbacks.
        RefreshPointLabel(); //renew goldlabel

        // The order of the branches matters. Depth 3 and depth 2 close first. Next comes the
        // return from the inventory (flag false, depth 1, menu still set), then any open named
        // menu, then the game-over popup (depth 0). The depth 1 branch with no named menu is the
        // new tutorial or beginner guide. If nothing is open at all, Escape opens the game-over
        // popup.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (checkSubUiOpened && popUpUiOpened == 3)
            {
                depth2_PopUpUiClose();
            }
            else if (checkSubUiOpened && popUpUiOpened == 2) //first depth
            {
                depth1_PopUpUiClose();
            }
            else if (!checkSubUiOpened && popUpUiOpened == 1 && opendSubMenu != "none")
            {
                GoBackVillage();
            }
            else if (checkSubUiOpened && opendSubMenu != "none")
            {
                GoBackVillage();
            }
            else if (checkSubUiOpened && popUpUiOpened == 0) //first depth
            {
                GoBackVillage();
            }
            else if (checkSubUiOpened && popUpUiOpened == 1)
            {
                newTutoSet.SetActive(false);
                BeginnerGuideClose();
            }
            else if (speedPackagePopCheck == 1)
            {
                speedPackagePop.SetActive(false);
                speedPackagePopCheck = 0;
            }
			else {
                GameOverPopOpen();
            }
        }
    }
}
