/*
 * Keeps the player's progress in step with a remote HTTP game server and runs the online actions
 * of the main menu. Each action refreshes the player and device IDs through GetAnroidID, then
 * starts coroutines that build a GET query, wait on a WWW request and branch on the plain-text
 * reply. Backup reads values through StatController, joins list values with '|' and uploads them
 * in five parallel requests. Restore downloads five ';'-separated replies and writes each field
 * back through StatController. Most requests carry a Key from getMD5, and the replies drive
 * NavigationManager popups, labels, restore buttons and scene loads.
 */
using System;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Pattern;

/// <summary>
/// MonoBehaviour whose methods are started from menu buttons and popups. All mutable state lives in
/// the fields below and is shared by coroutines that may run at the same time.
/// </summary>
public class ServerDataManager : MonoBehaviour
{
    /// <summary>
    /// Player ID from the Google Play player record. It starts empty and GetAnroidID refills it.
    /// NickNameSave, DeviceChangeRun and ClearStageUpload do not call GetAnroidID, so they use
    /// whatever value an earlier call left here.
    /// </summary>
    private ObscuredString ID = string.Empty;
    /// <summary>
    /// Android's android_id secure setting, read through JNI in GetAnroidID. It is sent as GID with
    /// the device check and the player-data backup, and as AID in DeviceChangeResult.
    /// </summary>
    private ObscuredString GID = string.Empty;
    /// <summary>
    /// Filled only when OnPushIdLoaded receives a successful registration result. Until then
    /// SendPushData and SendPushDataTest send it as an empty string.
    /// </summary>
    private ObscuredString PushID = string.Empty;

    /// <summary>
    /// Shows the current player ID each time push data is sent.
    /// </summary>
    public UILabel idCheckLabel;

    /// <summary>
    /// Nickname text field; NickNameSave reads its value when the save button is pressed.
    /// </summary>
    public UIInput nickNameInput;
    /// <summary>
    /// Shared message label for nickname results and also for the "check network" text of the
    /// backup, restore and lounge-entry flows.
    /// </summary>
    public UILabel nickNameGuideLabel;
    /// <summary>
    /// Last nickname that passed the character filter. It is written to the pvpMyNickName
    /// preference only after the server replies nick_ok.
    /// </summary>
    public string nickNameTextData;

    /// <summary>
    /// Coupon text field read by CouponInputAction.
    /// </summary>
    public UIInput couponNumInput;
    /// <summary>
    /// Raw coupon text as typed. Its length decides which coupon endpoint is used.
    /// </summary>
    public string couponNumData;
    /// <summary>
    /// Label that receives every coupon result message, including the offline one.
    /// </summary>
    public UILabel messageLabel;

    /// <summary>
    /// Set only in DeviceChangeCheck. SendPushData and SendPushDataTest read it, so they need
    /// DeviceChangeCheck to have run first.
    /// </summary>
    string language;
    /// <summary>
    /// Operating system text captured in DeviceChangeCheck and sent only by SendPushData.
    /// </summary>
    string osVer;

    /// <summary>
    /// Cached cleared-stage record. The three ranking-list coroutines hash it into their Key, and
    /// ClearStageUploadAction sends it. Backup coroutines declare locals with the same name, so
    /// they leave this field unchanged.
    /// </summary>
    int clearStage;
    /// <summary>
    /// Team hero position cached by ClearStageUpload for ClearStageUploadAction.
    /// </summary>
    int teamHeroNum;

    /// <summary>
    /// Player's own rank per mode, filled by the RankingCheck coroutines through int.TryParse.
    /// TryParse always assigns its out argument, so a reply that is not a whole number resets the
    /// rank to 0.
    /// </summary>
    public int myRankingNum_tagmatch;
    public int myRankingNum_team;
    public int myRankingNum_defense;
    public int myRankingNum_idef;

    /// <summary>
    /// Ranking rows split on '#' by the RankingReceive coroutines. They stay null until a reply
    /// other than Ranker_NO, Key_Error or empty arrives. Those three replies keep whatever list was
    /// stored before.
    /// </summary>
    public string[] rankerInfo_tagmatch;
    public string[] rankerInfo_team;
    public string[] rankerInfo_defense;
    public string[] rankerInfo_idef;

    /// <summary>
    /// Found once in Awake and used by nearly every flow for popups, result text and the restore
    /// button pair.
    /// </summary>
    private NavigationManager navigationManagerScript;

    #region MD5
    /// <summary>
    /// Lowercase hex MD5 of the UTF-8 bytes of value. Request Keys are built by passing a fixed
    /// prefix, the player ID and a per-request tag, so the client and server must join these parts
    /// in the same order.
    /// </summary>
    public static string getMD5(string value)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(value);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes base-16 text padded to two characters; for example 0x0A gives "a",
            // padded to "0a", and 0xFF gives "ff". Sixteen bytes therefore give exactly 32
            // characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        // The hex string is already 32 characters long here, so this padding never adds anything.
        return hashString.PadLeft(32, '0');
    }
    #endregion

    /// <summary>
    /// Runs before Start, so the reference is ready before the delayed device check and before any
    /// button handler.
    /// </summary>
    void Awake()
    {
        // Looks the object up by its scene name "NavigationManager". If no object has that name,
        // Find returns null and the GetComponent call throws.
        navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
    }

    void Start()
    {
        // Invoke finds the method by its string name after 5 seconds. Renaming DeviceChangeCheck
        // without changing this string would stop the check from running, and the compiler would
        // not catch it.
        Invoke("DeviceChangeCheck", 5f);
    }

    #region UNPush ID
    /// <summary>
    /// Push registration callback. It keeps the device ID only when registration succeeds; a failed
    /// result leaves PushID as it was.
    /// </summary>
    void OnPushIdLoaded(UM_PushRegistrationResult res)
    {
        if (res.IsSucceeded)
        {
            PushID = res.deviceId;
        }
    }
    #endregion

    #region 기기계정 체크하기
    /// <summary>
    /// Refreshes the IDs and the language and OS fields, then asks the server whether this account
    /// belongs to this device. Nothing is sent when the device reports no network.
    /// </summary>
    public void DeviceChangeCheck()
    {
        // Has to run before the coroutine starts, because the coroutine puts ID and GID into its
        // URL straight away.
        GetAnroidID();
        language = I2.Loc.LocalizationManager.CurrentLanguageCode;
        osVer = SystemInfo.operatingSystem.ToString();
        // internetReachability only reports whether a network type is available. It does not prove
        // the server can be reached.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(DeviceChangeCheckAction());
        }
    }

    //안드로이드 ID 가져오기
    private void GetAnroidID()
    {
        #region UNPload PID
        // Takes the player ID from the GooglePlayManager singleton's current player.
        ID = GooglePlayManager.Instance.player.playerId;
        #endregion

        // Goes through JNI to reach the current Android activity. These calls only work when
        // running on an Android device.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The content resolver is the argument that Settings.Secure.getString needs.
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass Secure = new AndroidJavaClass("android.provider.Settings$Secure");
        // Calls Settings.Secure.getString(resolver, "android_id") and stores the result as the
        // device ID.
        GID = Secure.CallStatic<string>("getString", contentResolver, "android_id");
    }

    //기기마다 고유한 아이디, 푸시아이디 값 보내기
    private IEnumerator SendPushData()
    {
        // The label is updated before the network check, so it shows the ID even when offline.
        idCheckLabel.text = ID;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Key tag is "pushdata". The reply is awaited but never read, so a failed upload has
            // no visible effect.
            string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}&PushID={2}&OsVer={3}&Language={4}&Key={5}", Uri.EscapeUriString("pushdata_upload"), Uri.EscapeUriString(ID), Uri.EscapeUriString(PushID), Uri.EscapeUriString(osVer), Uri.EscapeUriString(language), getMD5("SALT_PLACEHOLDER" + ID + "pushdata"));
            var www = new WWW(url);
            yield return www;
        }
    }
    /// <summary>
    /// Same as SendPushData but with the pushdatatest_upload type and without OsVer. It hashes the
    /// same "pushdata" tag.
    /// </summary>
    private IEnumerator SendPushDataTest()
    {
        // Shows the ID here too, before the reachability check.
        idCheckLabel.text = ID;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}&PushID={2}&Language={3}&Key={4}", Uri.EscapeUriString("pushdatatest_upload"), Uri.EscapeUriString(ID), Uri.EscapeUriString(PushID), Uri.EscapeUriString(language), getMD5("SALT_PLACEHOLDER" + ID + "pushdata"));
            var www = new WWW(url);
            yield return www;
        }
    }

    //기기계정 체크하기(서버DB확인)
    private IEnumerator DeviceChangeCheckAction()
    {
        // No Key is sent with this request, and it does not check reachability itself;
        // DeviceChangeCheck does that before starting it.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}&GID={2}", Uri.EscapeUriString("devicechecking"), Uri.EscapeUriString(ID), Uri.EscapeUriString(GID));
        var www = new WWW(url);
        yield return www;
        Debug.Log(www.text);

        // Same_Device and ID_NO take no action, and Other_Device just ends the coroutine. Any
        // reply not listed also falls through with no effect.
        if (www.text == "Same_Device")
        {
        }
        else if (www.text == "Other_Device")
        {
            yield break;
        }
        else if (www.text == "BlackList")
        {
            // Only the BlackList reply acts, handing control to NavigationManager.HackUserCheck.
            navigationManagerScript.HackUserCheck();
        }
        else if (www.text == "ID_NO")
        {
        }
    }

    //기기계정 변경 서버DB 저장하기
    public void DeviceChangeRun()
    {
        // Building the WWW object starts the request, but nothing waits on it or reads the reply.
        // This request goes to heroevo_server.php at the root path, not under /Defense/.
        string url = string.Format("http://gameserver.example/heroevo_server.php?Type={0}&ID={1}&GID={2}", Uri.EscapeUriString("devicechange"), Uri.EscapeUriString(ID), Uri.EscapeUriString(GID));
        var www = new WWW(url);
    }

    //기기계정 상태 DB검색, 다른기기면 변경가능/null이면 그대로 사용
    private IEnumerator DeviceChangeResult()
    {
        // Sends the device ID under the name AID to the same root-path endpoint. Both reply
        // branches below are empty, so only the log shows the outcome.
        string url = string.Format("http://gameserver.example/heroevo_server.php?Type={0}&ID={1}&AID={2}", Uri.EscapeUriString("devicechange"), Uri.EscapeUriString(ID), Uri.EscapeUriString(GID));
        var www = new WWW(url);
        yield return www;
        Debug.Log(www.text);

        if (www.text == "Change_Ok")
        {
        }
        else if (www.text == "Change_Fail")
        {
        }
    }
    #endregion

    //자료 백업 버튼 클릭하면 확인 팝업 띄우기
    public void DataBackUpButton()
    {
        //자료 백업 확인 팝업
        navigationManagerScript.resultMessageType = "backup";
        // resultMessageType is set to "backup" just before this call, so NavigationManager holds
        // the kind of operation while the upload-confirm popup is open.
        navigationManagerScript.ServerCheckUploadPopOpen();

        // Plays the shared button sound after the popup opens.
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    //백업하기 클릭하면 닉네임 체크함수 돌리기
    public void DataBackUpCheckPop()
    {
        // Refreshes ID first, because UserIdCheck builds its URL as soon as it starts.
        GetAnroidID();
        StartCoroutine(UserIdCheck());
    }

    /// <summary>
    /// Asks whether the player ID is already registered. A registered player goes straight to
    /// backup; an unknown one is sent to nickname registration, which starts the backup itself
    /// after nick_ok.
    /// </summary>
    IEnumerator UserIdCheck()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}", Uri.EscapeUriString("idchecking"), Uri.EscapeUriString(ID));
            var www = new WWW(url);
            yield return www;
            Debug.Log(www.text);

            // The backup coroutines start before the success popup opens, so the popup first shows
            // the result_wait text that DataBackUpAction sets.
            if (www.text == "ID_OK")
            {
                DataBackUpAction();
                navigationManagerScript.SuccessSavePopOpen();
            }
            else if (www.text == "ID_NO")
            {
                // Any reply other than ID_OK and ID_NO does nothing.
                navigationManagerScript.NickNamePopOpen();
            }
        }
        else
        {
            // Offline text goes to the nickname guide label, not to a popup.
            nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
        }
    }

    //팝업에서 저장버튼 클릭하면 닉네임 등록(닉네임 체크함수)
    public void NickNameSave()
    {
        // Rejects the nickname if it contains any of ! @ # $ % ^ & * ( ) +. For example, "hero#1"
        // shows nick_caution and no request is sent. Every other character, including spaces,
        // passes this check.
        if (nickNameInput.value.Contains("!") || nickNameInput.value.Contains("@") || nickNameInput.value.Contains("#") || nickNameInput.value.Contains("$") || nickNameInput.value.Contains("%") || nickNameInput.value.Contains("^") || nickNameInput.value.Contains("&") || nickNameInput.value.Contains("*") || nickNameInput.value.Contains("(") || nickNameInput.value.Contains(")") || nickNameInput.value.Contains("+"))
        {
            nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_caution");
        }
        else
        {
            // The value is kept in the field because NickNameCheckAction saves the field, not its
            // parameter, on nick_ok.
            nickNameTextData = nickNameInput.value;
            Debug.Log(nickNameTextData);

            // The empty-name check happens inside the coroutine, after the network check.
            StartCoroutine(NickNameCheckAction(nickNameTextData));
        }
    }

    //닉네임 기존 닉네임과 동일하지 체크, 서버 재입력불가
    //PHP에서 닉네임 체크
    IEnumerator NickNameCheckAction(string nickNametxt)
    {
        // Order of checks: offline first, then empty, then the server request. A whitespace-only
        // name is not empty and is sent.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (nickNametxt == string.Empty)
            {
                nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_inputfield");
            }
            else
            {
                //닉네임 체크(DB검색 결과에 따라 중복체크)
                string urlNick = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&NICK={1}&ID={2}&Key={3}", Uri.EscapeUriString("nickname_regist"), Uri.EscapeUriString(nickNametxt), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER" + nickNametxt + ID));
                // Unlike the other Keys, this one hashes the prefix, then the nickname, then the
                // ID. Server replies: nick_ok (registered), nick_rep (taken), nick_nokey (Key
                // mismatch).
                var nickNameServerCheck = new WWW(urlNick);
                yield return nickNameServerCheck;
                Debug.Log(nickNameServerCheck.text);

                //정상등록, 이미 등록되어 있어서, 잘못된 키값
                if (nickNameServerCheck.text == "nick_ok")
                {
                    //내 닉네임 저장하기
                    StatController.instance.SetPrefs("pvpMyNickName", nickNameTextData);

                    // Reads the stored nickname back only to log it; the value is the one just
                    // saved.
                    string name = StatController.instance.GetPrefsString("pvpMyNickName");
                    Debug.Log("My NickName : " + name);

                    nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_saved");
                    // The popup opens before DataBackUpAction replaces the guide text with
                    // result_wait, and the five upload replies then overwrite that text.
                    navigationManagerScript.SuccessSavePopOpen();
                    DataBackUpAction();

                }
                else if (nickNameServerCheck.text == "nick_rep")
                {
                    // Name already taken. Nothing is stored and the popup stays open so the player
                    // can try again.
                    nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_already");
                }
                else if (nickNameServerCheck.text == "nick_nokey")
                {
                    // Key did not match on the server. Any other reply leaves the guide label
                    // unchanged.
                    nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
                }
            }
        }
        else
        {
            nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
        }
    }

    //백업 메인
    void DataBackUpAction()
    {
        // Refreshes the IDs, because the player-data upload also sends GID.
        GetAnroidID();

        //백업시작팝업
        navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_wait");
        //서버자료 업로드
        StartCoroutine(DataBackUp_PlayerData());
        // The five uploads run at the same time and each writes resultPopUpMessage when its reply
        // arrives. The popup ends up showing whichever reply came last; for example, one failed
        // upload followed by a late update_OK ends on the update text.
        StartCoroutine(DataBackUp_GameData());
        StartCoroutine(DataBackUp_ItemData());
        StartCoroutine(DataBackUp_BossData());
        StartCoroutine(DataBackUp_ShopData());
    }

    //유저 정보 백업
    IEnumerator DataBackUp_PlayerData()
    {
        // The nickname comes from preferences and is escaped for the URL below.
        string userNickName = StatController.instance.GetPrefsString("pvpMyNickName");

        string admobCheck = StatController.instance.GetPrefsString("AdmobCheck");
        // Currency values are stored as longs and sent as decimal text.
        string userGold = StatController.instance.GetPrefsLong("SavedGold").ToString();
        string userMeat = StatController.instance.GetPrefsLong("SavedMeat").ToString();
        string userRuby = StatController.instance.GetPrefsLong("SavedRuby").ToString();
        string userStone = StatController.instance.GetPrefsLong("SavedStone").ToString();

        int gameStart = StatController.instance.GetPrefsInt("GameStart");
        // These locals share names with the fields, so this upload reads fresh preference values
        // without changing the cached fields.
        int clearStage = StatController.instance.GetPrefsInt("ClearStageRecord");
        int teamHeroNum = StatController.instance.GetPrefsInt("heroTeamPosition");

        // Sends identity, nickname, the four currencies and progress counters. The Key tag is
        // "playerdata". The GameStart, ClearStage and TeamHeroNum integers go into the query
        // without escaping.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}&GID={2}&NICK={3}&UserGold={4}&UserMeat={5}&UserRuby={6}&UserStone={7}&GameStart={8}&ClearStage={9}&TeamHeroNum={10}&Key={11}", Uri.EscapeUriString("playerdata_upload"), Uri.EscapeUriString(ID), Uri.EscapeUriString(GID), Uri.EscapeUriString(userNickName), Uri.EscapeUriString(userGold), Uri.EscapeUriString(userMeat), Uri.EscapeUriString(userRuby), Uri.EscapeUriString(userStone), gameStart, clearStage, teamHeroNum, getMD5("SALT_PLACEHOLDER" + ID + "playerdata"));
        var www = new WWW(url);
        yield return www;

        //백업완료답
        if (www.text == "insert_OK")
        {
            // Server replies: insert_OK for a new record, update_OK for an existing one, Key_Error
            // for a hash mismatch.
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_insertok");
        }
        else if (www.text == "update_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_updateok");
        }
        else if (www.text == "Key_Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            // Any other reply, including an empty one, shows the generic failure text.
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_fail");
        }
    }

    //게임진행 정보 백업
    IEnumerator DataBackUp_GameData()
    {
        //난입시작하면 기록되는 값(닌자마스터레벨)
        int clearNinja = StatController.instance.GetPrefsInt("ClearNinjaLevel");
        // Builds a 51-entry list from AmountNinja1 to AmountNinja51 joined with '|'. For example,
        // values 3, 0 and 5 at the first positions give "3|0|5|..." with 51 fields and 50
        // separators.
        StringBuilder amountNinja = new StringBuilder();
        for (int i = 0; i < 51; i++)
        {
            // The last index (50) is appended without a separator, so the list has no trailing
            // '|'.
            if (i == 50) amountNinja.Append(StatController.instance.GetPrefsInt("AmountNinja" + (i + 1)));
            else amountNinja.Append(StatController.instance.GetPrefsInt("AmountNinja" + (i + 1)) + "|");
        }
        string amountNinja_s = amountNinja.ToString();

        // Same 51-entry format for the attack levels (AttackLevelNinja1–51).
        StringBuilder attackLevelNinja = new StringBuilder();
        for (int i = 0; i < 51; i++)
        {
            if (i == 50) attackLevelNinja.Append(StatController.instance.GetPrefsInt("AttackLevelNinja" + (i + 1)));
            else attackLevelNinja.Append(StatController.instance.GetPrefsInt("AttackLevelNinja" + (i + 1)) + "|");
        }
        string attackLevelNinja_s = attackLevelNinja.ToString();

        // Same 51-entry format for the energy levels (EnergyLevelNinja1–51).
        StringBuilder energyLevelNinja = new StringBuilder();
        for (int i = 0; i < 51; i++)
        {
            if (i == 50) energyLevelNinja.Append(StatController.instance.GetPrefsInt("EnergyLevelNinja" + (i + 1)));
            else energyLevelNinja.Append(StatController.instance.GetPrefsInt("EnergyLevelNinja" + (i + 1)) + "|");
        }
        string energyLevelNinja_s = energyLevelNinja.ToString();

        // Same 51-entry format for the DontEvoNinja1–51 flags.
        StringBuilder dontEvo = new StringBuilder();
        for (int i = 0; i < 51; i++)
        {
            if (i == 50) dontEvo.Append(StatController.instance.GetPrefsInt("DontEvoNinja" + (i + 1)));
            else dontEvo.Append(StatController.instance.GetPrefsInt("DontEvoNinja" + (i + 1)) + "|");
        }
        string dontEvo_s = dontEvo.ToString();

        // Read again here because this coroutine's locals are separate from the player-data
        // coroutine's.
        int clearStage = StatController.instance.GetPrefsInt("ClearStageRecord");
        int playingStage = StatController.instance.GetPrefsInt("PlayingStage");

        StringBuilder teamNinjaPos = new StringBuilder();
        // Team ninja positions use 11 entries, ninjaTeamPosition1 to ninjaTeamPosition11, with no
        // separator after index 10.
        for (int i = 0; i < 11; i++)
        {
            if (i == 10) teamNinjaPos.Append(StatController.instance.GetPrefsInt("ninjaTeamPosition" + (i + 1)));
            else teamNinjaPos.Append(StatController.instance.GetPrefsInt("ninjaTeamPosition" + (i + 1)) + "|");
        }
        string teamNinjaPos_s = teamNinjaPos.ToString();

        int lockSlot = StatController.instance.GetPrefsInt("lockedSlotAmount");
        int teamHeroNum = StatController.instance.GetPrefsInt("heroTeamPosition");

        // Hero activation, attack, energy and skill lists each hold 11 entries keyed 1 to 11.
        StringBuilder heroActive = new StringBuilder();
        for (int i = 0; i < 11; i++)
        {
            if (i == 10) heroActive.Append(StatController.instance.GetPrefsInt("ActivateHero" + (i + 1)));
            else heroActive.Append(StatController.instance.GetPrefsInt("ActivateHero" + (i + 1)) + "|");
        }
        string heroActive_s = heroActive.ToString();

        StringBuilder heroLevelAtt = new StringBuilder();
        for (int i = 0; i < 11; i++)
        {
            if (i == 10) heroLevelAtt.Append(StatController.instance.GetPrefsInt("LevelHeroAttack" + (i + 1)));
            else heroLevelAtt.Append(StatController.instance.GetPrefsInt("LevelHeroAttack" + (i + 1)) + "|");
        }
        string heroLevelAtt_s = heroLevelAtt.ToString();

        StringBuilder heroLevelEnr = new StringBuilder();
        for (int i = 0; i < 11; i++)
        {
            if (i == 10) heroLevelEnr.Append(StatController.instance.GetPrefsInt("LevelHeroEnergy" + (i + 1)));
            else heroLevelEnr.Append(StatController.instance.GetPrefsInt("LevelHeroEnergy" + (i + 1)) + "|");
        }
        string heroLevelEnr_s = heroLevelEnr.ToString();

        StringBuilder heroLevelSkill = new StringBuilder();
        for (int i = 0; i < 11; i++)
        {
            if (i == 10) heroLevelSkill.Append(StatController.instance.GetPrefsInt("LevelHeroSkill" + (i + 1)));
            else heroLevelSkill.Append(StatController.instance.GetPrefsInt("LevelHeroSkill" + (i + 1)) + "|");
        }
        string heroLevelSkill_s = heroLevelSkill.ToString();

        int soulCallCount = StatController.instance.GetPrefsInt("soulCountNum");
        int soulSlotNum = StatController.instance.GetPrefsInt("availibleSlotAmount");

        StringBuilder soulData = new StringBuilder();
        // Soul data has 120 entries that are read as strings, not numbers. Empty entries still
        // keep their separators, so the list always has 119 '|' characters.
        for (int i = 0; i < 120; i++)
        {
            // Index 119 is the last entry and gets no separator.
            if (i == 119) soulData.Append(StatController.instance.GetPrefsString("soulData" + (i + 1)));
            else soulData.Append(StatController.instance.GetPrefsString("soulData" + (i + 1)) + "|");
        }
        string soulData_s = soulData.ToString();

        int evoNinjaLevel = StatController.instance.GetPrefsInt("EvoNinjaLevel");

        int tutorialNum = StatController.instance.GetPrefsInt("TutorialCheck");

        // The query order, from ClearNinja through TutorialNum, matches the field order that
        // DataRestore_GameData reads from its ';'-split reply, indices 0 to 18. The request type
        // goes in Type_Game instead of Type, and the Key tag is "gamedata".
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Game={0}&ID={1}&ClearNinja={2}&AmountNinja={3}&NinjaLevelAtt={4}&NinjaLevelEnr={5}&DontEvo={6}&ClearStage={7}&PlayingStage={8}&TeamNinjaPos={9}&LockSlot={10}&TeamHeroNum={11}&HeroActive={12}&HeroLevelAtt={13}&HeroLevelEnr={14}&HeroLevelSkill={15}&SoulCallCount={16}&SoulSlotNum={17}&SoulData={18}&EvoNinjaLevel={19}&TutorialNum={20}&Key={21}", Uri.EscapeUriString("gamedata_upload"), Uri.EscapeUriString(ID), clearNinja, Uri.EscapeUriString(amountNinja_s), Uri.EscapeUriString(attackLevelNinja_s), Uri.EscapeUriString(energyLevelNinja_s), Uri.EscapeUriString(dontEvo_s), clearStage, playingStage, Uri.EscapeUriString(teamNinjaPos_s), lockSlot, teamHeroNum, Uri.EscapeUriString(heroActive_s), Uri.EscapeUriString(heroLevelAtt_s), Uri.EscapeUriString(heroLevelEnr_s), Uri.EscapeUriString(heroLevelSkill_s), soulCallCount, soulSlotNum, Uri.EscapeUriString(soulData_s), evoNinjaLevel, tutorialNum, getMD5("SALT_PLACEHOLDER" + ID + "gamedata"));
        var www = new WWW(url);
        yield return www;

        //백업완료답
        if (www.text == "insert_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_insertok");
        }
        else if (www.text == "update_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_updateok");
        }
        else if (www.text == "Key_Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_fail");
        }
    }

    //아이템 구입여부, 스킬레벨 백업
    IEnumerator DataBackUp_ItemData()
    {
        //구입여부
        int autoSpawn = StatController.instance.GetPrefsInt("skillActivation_autospawn");
        // Purchase flags for the automatic and movement/speed features, each read as an int.
        int autoEvo = StatController.instance.GetPrefsInt("skillActivation_autoevolution");
        int autoRuby = StatController.instance.GetPrefsInt("skillActivation_autoruby");
        int moveItem = StatController.instance.GetPrefsInt("moveSkillActivate");
        int speedItem = StatController.instance.GetPrefsInt("SpeedItemActivation");

        //스킬레벨
        string skillLevel = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", StatController.instance.GetPrefsInt("skill_amount"), StatController.instance.GetPrefsInt("skill_cooltime"), StatController.instance.GetPrefsInt("skill_count"), StatController.instance.GetPrefsInt("skill_levelup"), StatController.instance.GetPrefsInt("skill_autospawn"), StatController.instance.GetPrefsInt("skill_autoevolution"), StatController.instance.GetPrefsInt("skill_autoruby"));

        //닌자마법 레벨1~20
        StringBuilder magicLevel = new StringBuilder();
        // Magic levels 1 to 20 joined with '|', with no separator after index 19.
        for (int i = 0; i < 20; i++)
        {
            if (i == 19) magicLevel.Append(StatController.instance.GetPrefsInt("magicLevel" + (i + 1)));
            else magicLevel.Append(StatController.instance.GetPrefsInt("magicLevel" + (i + 1)) + "|");
        }
        string magicLevel_s = magicLevel.ToString();

        //미션진행도
        string userMission = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", StatController.instance.GetPrefsInt("evolutionNowAchiv"), StatController.instance.GetPrefsInt("evolutionMaxAchiv"), StatController.instance.GetPrefsInt("spawnNowAchiv"), StatController.instance.GetPrefsInt("spawnMaxAchiv"), StatController.instance.GetPrefsInt("stageClearNowAchiv"), StatController.instance.GetPrefsInt("stageClearMaxAchiv"), StatController.instance.GetPrefsInt("soulSpawnNowAchiv"), StatController.instance.GetPrefsInt("soulSpawnMaxAchiv"));

        // SpecialPack1 is sent here as AutoBattle and again as AutoPvpPack in the shop upload.
        // Restore writes it back only from the item reply.
        int autoPurchaseCheck = StatController.instance.GetPrefsInt("SpecialPack1");

        // Uses the Type_Item parameter and the "itemdata" Key tag. SkillLevel carries 7 '|'-joined
        // values and UserMission carries 8; DataRestore_ItemData splits both in the same order.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Item={0}&ID={1}&AutoSpawn={2}&AutoEvo={3}&AutoRuby={4}&MoveItem={5}&SpeedItem={6}&SkillLevel={7}&MagicLevel={8}&UserMission={9}&AutoBattle={10}&Key={11}", Uri.EscapeUriString("itemdata_upload"), Uri.EscapeUriString(ID), autoSpawn, autoEvo, autoRuby, moveItem, speedItem, Uri.EscapeUriString(skillLevel), Uri.EscapeUriString(magicLevel_s), Uri.EscapeUriString(userMission), autoPurchaseCheck, getMD5("SALT_PLACEHOLDER" + ID + "itemdata"));
        var www = new WWW(url);
        yield return www;

        //백업완료답
        if (www.text == "insert_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_insertok");
        }
        else if (www.text == "update_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_updateok");
        }
        else if (www.text == "Key_Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_fail");
        }
    }

    //보스 클리어 여부, 보스 재화 획득 여부 백업
    IEnumerator DataBackUp_BossData()
    {
        //보스 클리어여부
        int bossClear = StatController.instance.GetPrefsInt("bossClear");

        //보스 잡았는지 여부
        StringBuilder bossKill = new StringBuilder();
        // Boss kill flags bossKill1 to bossKill50, joined with '|' and with no separator after
        // index 49.
        for (int i = 0; i < 50; i++)
        {
            if (i == 49) bossKill.Append(StatController.instance.GetPrefsInt("bossKill" + (i + 1)));
            else bossKill.Append(StatController.instance.GetPrefsInt("bossKill" + (i + 1)) + "|");
        }
        string bossKill_s = bossKill.ToString();

        //보상 획득여부
        StringBuilder bossReward = new StringBuilder();
        // Reward flags bossReward1 to bossReward50, in the same format.
        for (int i = 0; i < 50; i++)
        {
            if (i == 49) bossReward.Append(StatController.instance.GetPrefsInt("bossReward" + (i + 1)));
            else bossReward.Append(StatController.instance.GetPrefsInt("bossReward" + (i + 1)) + "|");
        }
        string bossReward_s = bossReward.ToString();

        // Uses the Type_Boss parameter and the "bossdata" Key tag.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Boss={0}&ID={1}&BossClear={2}&BossKill={3}&BossReward={4}&Key={5}", Uri.EscapeUriString("bossdata_upload"), Uri.EscapeUriString(ID), bossClear, Uri.EscapeUriString(bossKill_s), Uri.EscapeUriString(bossReward_s), getMD5("SALT_PLACEHOLDER" + ID + "bossdata"));
        var www = new WWW(url);
        yield return www;

        //백업완료답
        if (www.text == "insert_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_insertok");
        }
        else if (www.text == "update_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_updateok");
        }
        else if (www.text == "Key_Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_fail");
        }
    }

    //상점-보유 특별 패키지, 구매여부 백업
    IEnumerator DataBackUp_ShopData()
    {
        // The AutoPvpPack value is the same SpecialPack1 preference that the item upload sends as
        // AutoBattle.
        int AutoPvpPack = StatController.instance.GetPrefsInt("SpecialPack1");

        //팩2~10 : 골드,8분활공격,필살기게이지,혼의칼날,라이트닝샷,개구리몬,혼의나무,자벌레,라그
        int NewPack2 = StatController.instance.GetPrefsInt("SpecialPack3");
        // Pack numbers are offset by one: NewPackN reads SpecialPack(N+1), so NewPack3 comes from
        // SpecialPack4, and SpecialPack2 is not read here.
        int NewPack3 = StatController.instance.GetPrefsInt("SpecialPack4");
        int NewPack4 = StatController.instance.GetPrefsInt("SpecialPack5");
        int NewPack5 = StatController.instance.GetPrefsInt("SpecialPack6");
        int NewPack6 = StatController.instance.GetPrefsInt("SpecialPack7");
        int NewPack7 = StatController.instance.GetPrefsInt("SpecialPack8");
        int NewPack8 = StatController.instance.GetPrefsInt("SpecialPack9");
        int NewPack9 = StatController.instance.GetPrefsInt("SpecialPack10");
        int NewPack10 = StatController.instance.GetPrefsInt("SpecialPack11");

        // Uses the Type_Shop parameter and the "shopdata" Key tag. Restore writes the nine NewPack
        // values back to SpecialPack3–11 in this order.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Shop={0}&ID={1}&AutoPvpPack={2}&NewPack2={3}&NewPack3={4}&NewPack4={5}&NewPack5={6}&NewPack6={7}&NewPack7={8}&NewPack8={9}&NewPack9={10}&NewPack10={11}&Key={12}", Uri.EscapeUriString("shopdata_upload"), Uri.EscapeUriString(ID), AutoPvpPack, NewPack2, NewPack3, NewPack4, NewPack5, NewPack6, NewPack7, NewPack8, NewPack9, NewPack10, getMD5("SALT_PLACEHOLDER" + ID + "shopdata"));
        var www = new WWW(url);
        yield return www;
        Debug.Log(www.text);

        //백업완료답
        if (www.text == "insert_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_insertok");
        }
        else if (www.text == "update_OK")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_updateok");
        }
        else if (www.text == "Key_Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_fail");
        }
    }

    //data restore
    public void RestoreButtonCheck()
    {
        // Refreshes ID before the button-state check puts it in a URL.
        GetAnroidID();
        StartCoroutine(RestoreButtonSetting());
    }

    //가능, 불가능 버튼 세팅
    IEnumerator RestoreButtonSetting()
    {
        // Checks registration first; only a registered ID goes on to ask whether restore is
        // allowed.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}", Uri.EscapeUriString("idchecking"), Uri.EscapeUriString(ID));
        var www = new WWW(url);
        yield return www;

        // Any reply other than ID_OK or ID_NO leaves both restore buttons as they were.
        if (www.text == "ID_OK")
        {
            StartCoroutine(RestoreRunCheck());
        }
        else if (www.text == "ID_NO")
        {
            // The enabled and disabled button objects are always switched as a pair, so exactly
            // one is shown after a decisive reply.
            navigationManagerScript.restoreBtEnable.SetActive(false);
            navigationManagerScript.restoreBtDisable.SetActive(true);
        }
    }

    /// <summary>
    /// Asks the server whether this ID may restore now, and switches the button pair to match.
    /// </summary>
    IEnumerator RestoreRunCheck()
    {
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}", Uri.EscapeUriString("restorerun"), Uri.EscapeUriString(ID));
        var www = new WWW(url);
        yield return www;

        // Other replies leave the buttons unchanged.
        if (www.text == "Restore_Enable")
        {
            navigationManagerScript.restoreBtEnable.SetActive(true);
            navigationManagerScript.restoreBtDisable.SetActive(false);
        }
        else if (www.text == "Restore_Disable")
        {
            navigationManagerScript.restoreBtEnable.SetActive(false);
            navigationManagerScript.restoreBtDisable.SetActive(true);
        }
    }

    public void DataRestoreButtonClick()
    {
        // Sets the kind of operation to "restore" before opening the restore-confirm popup.
        navigationManagerScript.resultMessageType = "restore";
        navigationManagerScript.ServerCheckRestorePopOpen();

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    //자료 복구시 자료 복원하기
    public void DataRestoreCheckPop()
    {
        // The restore coroutines build their URLs as soon as they start, so ID must be refreshed
        // before DataRestore_UserCall.
        GetAnroidID();
        DataRestore_UserCall();

        // The wait text is set after the coroutines start but before any reply can arrive, because
        // each coroutine first yields on its request. The replies then overwrite it.
        navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_wait");
        navigationManagerScript.SuccessSavePopOpen();
    }

    //서버 복원 실행
    void DataRestore_UserCall()
    {
        // When offline, the message goes to the nickname guide label, so the popup keeps showing
        // the wait text.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Five downloads run at the same time. Each writes preferences for its own part, and
            // the last reply decides the popup text.
            StartCoroutine(DataRestore_PlayerData());
            StartCoroutine(DataRestore_GameData());
            StartCoroutine(DataRestore_ItemData());
            StartCoroutine(DataRestore_BossData());
            StartCoroutine(DataRestore_ShopData());
        }
        else
        {
            nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
        }
    }

    //유저정보 복원
    IEnumerator DataRestore_PlayerData()
    {
        // All five restore requests use the same Key, the MD5 of the restore prefix plus the ID,
        // with no per-part tag.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Restore_Player={0}&ID={1}&Key={2}", Uri.EscapeUriString("playerdata_download"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER_restore" + ID));
        var www = new WWW(url);
        yield return www;

        // Restore replies mark a Key mismatch as "Key Error", with a space, while the upload
        // replies use Key_Error. Every other reply is treated as data.
        if (www.text == "NoData")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/server_result_restore_nodata");
        }
        else if (www.text == "Key Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            // The player reply is five ';'-separated fields in this order: gold, meat, ruby,
            // stone, game start. For example, "1200;40;15;3;1" stores 1200 gold and sets GameStart
            // to 1.
            char delimiter = ';';
            string[] UserData = www.text.Split(delimiter);
            Debug.Log(UserData.Length);
            Debug.Log(www.text);

                // Currencies are parsed as long and the fifth field as int. A field that does not
                // parse throws, which ends this coroutine before the result text is set.
                StatController.instance.SetPrefs("SavedGold", long.Parse( UserData[0] ));
                StatController.instance.SetPrefs("SavedMeat", long.Parse( UserData[1] ));
                StatController.instance.SetPrefs("SavedRuby", long.Parse( UserData[2] ));
                StatController.instance.SetPrefs("SavedStone", long.Parse( UserData[3] ));
                StatController.instance.SetPrefs("GameStart", int.Parse( UserData[4] ));
            
                //재화 UI 적용하기
                CoinManager.Instance.Reset();

            // result_gameover is shown as the success text for every restore part.
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_gameover");

        }

    }

    //게임정보 복원
    IEnumerator DataRestore_GameData()
    {
        // Uses the shared restore Key; the request type goes in Type_Restore_Game.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Restore_Game={0}&ID={1}&Key={2}", Uri.EscapeUriString("gamedata_download"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER_restore" + ID));
        var www = new WWW(url);
        yield return www;

        if (www.text == "NoData")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/server_result_restore_nodata");
        }
        else if (www.text == "Key Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            // Scalar fields are separated by ';' and list fields by '|' inside them, the same
            // two-level format the game-data backup builds.
            char delimiter = ';';
            char magic = '|';
            string[] gameDataClear = www.text.Split(delimiter);
            //클리어 닌자 마스터
            StatController.instance.SetPrefs("ClearNinjaLevel", int.Parse( gameDataClear[0] ));

            //닌자 보유 갯수
            string[] ninjaAmount = gameDataClear[1].Split(magic);
            // Loop bounds come from the reply, not a fixed size. A list of 51 items writes
            // AmountNinja1 to AmountNinja51, and a shorter list leaves the higher keys untouched.
            for (int i = 0; i < ninjaAmount.Length; i++)
            {
                StatController.instance.SetPrefs("AmountNinja" + (i + 1), int.Parse( ninjaAmount[i] ));
            }

            //닌자 레벨
            string[] ninjaLevelAtt = gameDataClear[2].Split(magic);
            // Attack levels use the same length-driven loop.
            for (int i = 0; i < ninjaLevelAtt.Length; i++)
            {
                StatController.instance.SetPrefs("AttackLevelNinja" + (i + 1), int.Parse( ninjaLevelAtt[i] ));
            }
            string[] ninjaLevelEnr = gameDataClear[3].Split(magic);
            // Energy levels use the same length-driven loop.
            for (int i = 0; i < ninjaLevelEnr.Length; i++)
            {
                StatController.instance.SetPrefs("EnergyLevelNinja" + (i + 1), int.Parse( ninjaLevelEnr[i] ));
            }

            //에볼 닌자들 일반 상태로 다운
            string[] ninjaGrade = gameDataClear[4].Split(magic);
            // DontEvoNinja flags, restored one per item received.
            for (int i = 0; i < ninjaGrade.Length; i++)
            {
                StatController.instance.SetPrefs("DontEvoNinja" + (i + 1), int.Parse( ninjaGrade[i] ));
            }

            //진행중 스테이지 복원
            StatController.instance.SetPrefs("ClearStageRecord", int.Parse( gameDataClear[5] ));
            StatController.instance.SetPrefs("PlayingStage", int.Parse( gameDataClear[6] ));

            //팀닌자 배치상태
            string[] stageTeamNinjaPos = gameDataClear[7].Split(magic);
            // Team positions are written for as many entries as the reply holds, normally 11.
            for (int i = 0; i < stageTeamNinjaPos.Length; i++)
            {
                StatController.instance.SetPrefs("ninjaTeamPosition" + (i + 1), int.Parse( stageTeamNinjaPos[i] ));
            }

            //슬롯 잠김여부
            StatController.instance.SetPrefs("lockedSlotAmount", int.Parse( gameDataClear[8] ));                        

            //팀 영웅번호
            StatController.instance.SetPrefs("heroTeamPosition", int.Parse( gameDataClear[9] ));

            // Hero activation flags; the three hero level lists below follow the same pattern.
            string[] heroActivate = gameDataClear[10].Split(magic);
            for (int i = 0; i < heroActivate.Length; i++)
            {
                StatController.instance.SetPrefs("ActivateHero" + (i + 1), int.Parse( heroActivate[i] ));
            }

            //특수 스킬 레벨
            string[] heroLevelatt = gameDataClear[11].Split(magic);
            for (int i = 0; i < heroLevelatt.Length; i++)
            {
                StatController.instance.SetPrefs("LevelHeroAttack" + (i + 1), int.Parse( heroLevelatt[i] ));
            }
            string[] heroLevelenr = gameDataClear[12].Split(magic);
            for (int i = 0; i < heroLevelenr.Length; i++)
            {
                StatController.instance.SetPrefs("LevelHeroEnergy" + (i + 1), int.Parse( heroLevelenr[i] ));
            }
            string[] heroLevelskill = gameDataClear[13].Split(magic);
            for (int i = 0; i < heroLevelskill.Length; i++)
            {
                StatController.instance.SetPrefs("LevelHeroSkill" + (i + 1), int.Parse( heroLevelskill[i] ));
            }

            //소울 소환정보
            StatController.instance.SetPrefs("soulCountNum", int.Parse( gameDataClear[14] ));
            StatController.instance.SetPrefs("availibleSlotAmount", int.Parse( gameDataClear[15] ));

            // Soul entries are stored as raw strings without parsing, so an empty entry is saved
            // as an empty string.
            string[] soulData = gameDataClear[16].Split(magic);
            for (int i = 0; i < soulData.Length; i++)
            {
                StatController.instance.SetPrefs("soulData" + (i + 1), soulData[i]);
            }

            //에볼 닌자 레벨
            StatController.instance.SetPrefs("EvoNinjaLevel", int.Parse( gameDataClear[17] ));

            //튜토리얼 종료 유무
            StatController.instance.SetPrefs("TutorialCheck", int.Parse( gameDataClear[18] ));

            // Reached only if every parse above succeeded.
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_gameover");
        }

    }

    //상점 아이템 복원
    IEnumerator DataRestore_ItemData()
    {
        // Uses the shared restore Key; the request type goes in Type_Restore_Item.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Restore_Item={0}&ID={1}&Key={2}", Uri.EscapeUriString("itemdata_download"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER_restore" + ID));
        var www = new WWW(url);
        yield return www;

        if (www.text == "NoData")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/server_result_restore_nodata");
        }
        else if (www.text == "Key Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            char delimiter = ';';
            char magic = '|';
            // The item reply has 9 ';'-separated fields. Indices 0–4 are purchase flags, 5 is
            // skill levels, 6 is magic levels, 7 is mission progress and 8 is SpecialPack1.
            string[] getItemdate = www.text.Split(delimiter);

            //skill
            StatController.instance.SetPrefs("skillActivation_autospawn", int.Parse( getItemdate[0] ));
            StatController.instance.SetPrefs("skillActivation_autoevolution", int.Parse( getItemdate[1] ));
            StatController.instance.SetPrefs("skillActivation_autoruby", int.Parse( getItemdate[2] ));
            StatController.instance.SetPrefs("moveSkillActivate", int.Parse( getItemdate[3] ));
            StatController.instance.SetPrefs("SpeedItemActivation", int.Parse( getItemdate[4] ));

            // The seven skill levels come back in the same order the item backup formatted them.
            string[] skillDate = getItemdate[5].Split(magic);
            StatController.instance.SetPrefs("skill_amount", int.Parse( skillDate[0] ));
            StatController.instance.SetPrefs("skill_cooltime", int.Parse( skillDate[1] ));
            StatController.instance.SetPrefs("skill_count", int.Parse( skillDate[2] ));
            StatController.instance.SetPrefs("skill_levelup", int.Parse( skillDate[3] ));
            StatController.instance.SetPrefs("skill_autospawn", int.Parse( skillDate[4] ));
            StatController.instance.SetPrefs("skill_autoevolution", int.Parse( skillDate[5] ));
            StatController.instance.SetPrefs("skill_autoruby", int.Parse( skillDate[6] ));

            //닌자마법 레벨
            string[] magicDate = getItemdate[6].Split(magic);
            // Magic levels are written for as many entries as arrive, normally 20.
            for (int i = 0; i < magicDate.Length; i++)
            {
                StatController.instance.SetPrefs("magicLevel" + (i + 1), int.Parse( magicDate[i] ));
            }

            //미션진행도
            string[] missionDate = getItemdate[7].Split(magic);
            // The eight mission values are current/max pairs for evolution, spawn, stage clear and
            // soul spawn. ToString on a string returns the same text.
            StatController.instance.SetPrefs("evolutionNowAchiv", int.Parse( missionDate[0].ToString() ));
            StatController.instance.SetPrefs("evolutionMaxAchiv", int.Parse( missionDate[1].ToString() ));
            StatController.instance.SetPrefs("spawnNowAchiv", int.Parse( missionDate[2].ToString() ));
            StatController.instance.SetPrefs("spawnMaxAchiv", int.Parse( missionDate[3].ToString() ));
            StatController.instance.SetPrefs("stageClearNowAchiv", int.Parse( missionDate[4].ToString() ));
            StatController.instance.SetPrefs("stageClearMaxAchiv", int.Parse( missionDate[5].ToString() ));
            StatController.instance.SetPrefs("soulSpawnNowAchiv", int.Parse( missionDate[6].ToString() ));
            StatController.instance.SetPrefs("soulSpawnMaxAchiv", int.Parse( missionDate[7].ToString() ));

            // SpecialPack1 is restored only here, not in the shop restore.
            StatController.instance.SetPrefs("SpecialPack1", int.Parse( getItemdate[8] ));

            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_gameover");
        }

    }

    //보스정보 복원
    IEnumerator DataRestore_BossData()
    {
        // Uses the shared restore Key; the request type goes in Type_Restore_Boss.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Restore_Boss={0}&ID={1}&Key={2}", Uri.EscapeUriString("bossdata_download"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER_restore" + ID));
        var www = new WWW(url);
        yield return www;

        if (www.text == "NoData")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/server_result_restore_nodata");
        }
        else if (www.text == "Key Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            char delimiter = ';';
            char magic = '|';
            // The boss reply has three ';'-fields: the clear value, then the '|'-joined kill flags
            // and reward flags.
            string[] getBossdate = www.text.Split(delimiter);

            StatController.instance.SetPrefs("bossClear", int.Parse( getBossdate[0] ));

            string[] bosskilldate = getBossdate[1].Split(magic);
            // Kill and reward flags are written for as many entries as arrive, normally 50 each.
            for (int i = 0; i < bosskilldate.Length; i++)
            {
                StatController.instance.SetPrefs("bossKill" + (i + 1), int.Parse( bosskilldate[i] ));
            }

            string[] bossrewarddate = getBossdate[2].Split(magic);
            for (int i = 0; i < bossrewarddate.Length; i++)
            {
                StatController.instance.SetPrefs("bossReward" + (i + 1), int.Parse( bossrewarddate[i] ));
            }

            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_gameover");

        }
    }

    //상점정보 복원
    IEnumerator DataRestore_ShopData()
    {
        // Uses the shared restore Key; the request type goes in Type_Restore_Shop.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Restore_Shop={0}&ID={1}&Key={2}", Uri.EscapeUriString("shopdata_download"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER_restore" + ID));
        var www = new WWW(url);
        yield return www;

        if (www.text == "NoData")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/server_result_restore_nodata");
        }
        else if (www.text == "Key Error")
        {
            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
        }
        else
        {
            char delimiter = ';';
            // The shop reply holds nine ';'-separated pack flags, mapped in order to SpecialPack3
            // through SpecialPack11.
            string[] getShopdate = www.text.Split(delimiter);
            Debug.Log(www.text);
            StatController.instance.SetPrefs("SpecialPack3", int.Parse( getShopdate[0] ));
            StatController.instance.SetPrefs("SpecialPack4", int.Parse( getShopdate[1] ));
            StatController.instance.SetPrefs("SpecialPack5", int.Parse( getShopdate[2] ));
            StatController.instance.SetPrefs("SpecialPack6", int.Parse( getShopdate[3] ));
            StatController.instance.SetPrefs("SpecialPack7", int.Parse( getShopdate[4] ));
            StatController.instance.SetPrefs("SpecialPack8", int.Parse( getShopdate[5] ));
            StatController.instance.SetPrefs("SpecialPack9", int.Parse( getShopdate[6] ));
            StatController.instance.SetPrefs("SpecialPack10", int.Parse( getShopdate[7] ));
            StatController.instance.SetPrefs("SpecialPack11", int.Parse( getShopdate[8] ));  	

            navigationManagerScript.resultPopUpMessage.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/result_gameover");
        }
    }

    //PVP MMatch
    //팀대결에 입장
    public void PvpEnterButton()
    {
        // Refreshes ID and caches the cleared-stage record before the registration check.
        GetAnroidID();
        clearStage = StatController.instance.GetPrefsInt("ClearStageRecord");
        // Entry is allowed only for a registered ID; an unknown ID is sent to nickname
        // registration first.
        StartCoroutine(PvpEnterCheck());
    }

    IEnumerator PvpEnterCheck()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Uses the same idchecking request as backup.
            string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}", Uri.EscapeUriString("idchecking"), Uri.EscapeUriString(ID));
            var www = new WWW(url);
            yield return www;
            Debug.Log(www.text);

            // After nickname registration succeeds, the player has to press the entry button
            // again.
            if (www.text == "ID_NO")
            {
                //닉네임입력 팝업
                navigationManagerScript.NickNamePopOpen();
            }
            else if (www.text == "ID_OK")
            {

                // The scene is loaded by name, so it must be included in the build's scene list.
                SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
                //팀대결 입장
                SceneManager.LoadScene("Pvp_lounge");
            }
        }
        else
        {
            nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
        }
    }

    //idef 팀대결 입장
    public void IdefEnterButton()
    {
        // Same flow as PvpEnterButton, but it leads to the ID_lounge scene.
        GetAnroidID();
        clearStage = StatController.instance.GetPrefsInt("ClearStageRecord");
        StartCoroutine(IdefEnterCheck());
    }

    IEnumerator IdefEnterCheck()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Same registration check as the other lounge entries.
            string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}", Uri.EscapeUriString("idchecking"), Uri.EscapeUriString(ID));
            var www = new WWW(url);
            yield return www;
            Debug.Log(www.text);

            if (www.text == "ID_NO")
            {
                //닉네임입력 팝업
                navigationManagerScript.NickNamePopOpen();
            }
            else if (www.text == "ID_OK")
            {

                SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
                //팀대결 입장
                SceneManager.LoadScene("ID_lounge");
            }
        }
        else
        {
            nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
        }
    }

    //인피니트데미지 접속
    public void TagMatchEnterButton()
    {
        // Same flow as PvpEnterButton, but it leads to the TagMatch_lounge scene.
        GetAnroidID();
        clearStage = StatController.instance.GetPrefsInt("ClearStageRecord");
        StartCoroutine(TagMatchEnterCheck());
    }

    IEnumerator TagMatchEnterCheck()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Same registration check as the other lounge entries.
            string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}", Uri.EscapeUriString("idchecking"), Uri.EscapeUriString(ID));
            var www = new WWW(url);
            yield return www;
            Debug.Log(www.text);

            if (www.text == "ID_NO")
            {
                //닉네임입력 팝업
                navigationManagerScript.NickNamePopOpen();
            }
            else if (www.text == "ID_OK")
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
                //팀대결 입장
                SceneManager.LoadScene("TagMatch_lounge");
            }
        }
        else
        {
            nickNameGuideLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
        }
    }

    /// <summary>
    /// Refreshes the ID and caches clearStage, then starts eight requests at once: four ranking
    /// lists and four own-rank lookups. Each one writes only its own field.
    /// </summary>
    public void RankingLoading()
    {
        GetAnroidID();
        // Must come before the coroutines start, because the list requests hash clearStage into
        // their Key as soon as they build their URL.
        clearStage = StatController.instance.GetPrefsInt("ClearStageRecord");
        StartCoroutine(TagMatchRankingReceive());
        StartCoroutine(IdefRankingReceive());
        StartCoroutine(TeamRankingReceive());
        StartCoroutine(DefenseRankingReceive());
        StartCoroutine(RankingCheckTagMatchPlayer());
        StartCoroutine(RankingCheckIdefPlayer());
        StartCoroutine(RankingCheckTeamPlayer());
        StartCoroutine(RankingCheckStagePlayer());
    }


    IEnumerator TagMatchRankingReceive()
    {
        // Key is the MD5 of prefix + ID + clearStage as decimal text; for example, clearStage 37
        // hashes prefix + ID + "37". Only the ID's hash changes, so the server must see the same
        // stage value.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_tagMatch.php?Type_Ranking={0}&ID={1}&Key={2}", Uri.EscapeUriString("teamranking_receive"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER" + ID + clearStage));
        var www = new WWW(url);
        yield return www;

        // Ranker_NO and the error replies both leave rankerInfo_tagmatch as it was, which may
        // still be null.
        if (www.text == "Ranker_NO")
        {
        }
        else if (www.text == "Key_Error" || www.text == string.Empty)
        {
            yield break;
        }
        else
        {
            char delimiter = '#';
            // Each '#'-separated piece becomes one ranking row.
            rankerInfo_tagmatch = www.text.Split(delimiter);
        }
    }

    IEnumerator RankingCheckTagMatchPlayer()
    {
        string url = string.Format("http://gameserver.example/Defense/heroevo2_tagMatch.php?Type={0}&ID={1}", Uri.EscapeUriString("myranking_tagmatch_village"), Uri.EscapeUriString(ID));
        var www = new WWW(url);
        yield return www;

        // A non-numeric or empty reply sets the rank to 0.
        int.TryParse(www.text, out myRankingNum_tagmatch);
    }

    /// <summary>
    /// Asks the tag-match endpoint for the infinite-mode rank and stores it in myRankingNum_idef,
    /// the same field that RankingCheckIdefPlayer fills.
    /// </summary>
    IEnumerator RankingCheckTagmatchPlayer()
    {
        string url = string.Format("http://gameserver.example/Defense/heroevo2_tagMatch.php?Type={0}&ID={1}", Uri.EscapeUriString("myranking_infinite_village"), Uri.EscapeUriString(ID));
        var www = new WWW(url);
        yield return www;
        Debug.Log(www.text);
        int.TryParse(www.text, out myRankingNum_idef);
    }



    IEnumerator IdefRankingReceive()
    {
        // Infinite-defense ranking list from its own endpoint, with the same clearStage-based Key.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_infiniteDef.php?Type_Ranking={0}&ID={1}&Key={2}", Uri.EscapeUriString("idefranking_receive"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER" + ID + clearStage));
        var www = new WWW(url);
        yield return www;

        if (www.text == "Ranker_NO")
        {
        }
        else if (www.text == "Key_Error" || www.text == string.Empty)
        {
            yield break;
        }
        else
        {
            char delimiter = '#';
            // Rows are split on '#' as in the tag-match list.
            rankerInfo_idef = www.text.Split(delimiter);
        }
    }

    IEnumerator RankingCheckIdefPlayer()
    {
        string url = string.Format("http://gameserver.example/Defense/heroevo2_infiniteDef.php?Type={0}&ID={1}", Uri.EscapeUriString("myranking_infinite_village"), Uri.EscapeUriString(ID));
        var www = new WWW(url);
        yield return www;

        // A reply that is not a number stores 0.
        int.TryParse(www.text, out myRankingNum_idef);
    }



    IEnumerator TeamRankingReceive()
    {
        // Team ranking list from the PvP endpoint, with the same clearStage-based Key.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_pvp.php?Type_Ranking={0}&ID={1}&Key={2}", Uri.EscapeUriString("teamranking_receive"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER" + ID + clearStage));
        var www = new WWW(url);
        yield return www;

        if (www.text == "Ranker_NO")
        {
        }
        else if (www.text == "Key_Error" || www.text == string.Empty)
        {
            yield break;
        }
        else
        {
            char delimiter = '#';
            // Rows are split on '#'.
            rankerInfo_team = www.text.Split(delimiter);
        }
    }

    IEnumerator RankingCheckTeamPlayer()
    {
        string url = string.Format("http://gameserver.example/Defense/heroevo2_pvp.php?Type={0}&ID={1}", Uri.EscapeUriString("myranking_team_village"), Uri.EscapeUriString(ID));
        var www = new WWW(url);
        yield return www;

        // A reply that is not a number stores 0.
        int.TryParse(www.text, out myRankingNum_team);
    }


    IEnumerator RankingCheckStagePlayer()
    {
        // Stage rank comes from the main server endpoint and is stored in the defense rank field.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}", Uri.EscapeUriString("myranking_stage_village"), Uri.EscapeUriString(ID));
        var www = new WWW(url);
        yield return www;

        int.TryParse(www.text, out myRankingNum_defense);
    }

    IEnumerator DefenseRankingReceive()
    {
        // Defense ranking list from the main server, with the same clearStage-based Key.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type_Ranking={0}&ID={1}&Key={2}", Uri.EscapeUriString("defense_ranking_receive"), Uri.EscapeUriString(ID), getMD5("SALT_PLACEHOLDER" + ID + clearStage));
        var www = new WWW(url);
        yield return www;

        if (www.text == "Ranker_NO")
        {
        }
        else if (www.text == "Key_Error" || www.text == string.Empty)
        {
            yield break;
        }
        else
        {
            char delimiter = '#';
            // Rows are split on '#'.
            rankerInfo_defense = www.text.Split(delimiter);
        }
    }

    //쿠폰 넘버 입력
    public void CouponInputAction()
    {
        // Refreshes ID because both coupon paths send it.
        GetAnroidID();

        //쿠폰 넘버
        couponNumData = couponNumInput.value;

        //오래된 쿠폰 체크(15bytes 이상, PHP체크)
        if (couponNumData.Length > 14)
        {
            // Codes of 15 or more characters are uppercased and escaped here, then passed to
            // CouponCheck. For example, a 16-character code goes to CouponCheck, while a
            // 10-character or empty code goes to SendCouponData.
            string UrlcouponNumData = Uri.EscapeUriString(couponNumData.ToUpper());
            StartCoroutine(CouponCheck(UrlcouponNumData));
        }
        //최신 쿠폰 체크(15bytes 미만,php체크)
        else
        {
            // The code is passed raw because SendCouponData escapes it when building the URL.
            StartCoroutine(SendCouponData(couponNumData));
        }
    }

    //새로 만들어진 쿠폰 정보 보내기
    IEnumerator SendCouponData(string couponData)
    {
        // Checks reachability first, then empty input, then the server request.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //쿠폰 미입력
            if (couponData.Length == 0)
            {
                // The only path for an empty code, since CouponInputAction sends every code
                // shorter than 15 characters here.
                messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_Guide");
            }
            else
            {
                //쿠폰 번호 보내기(PHP에서 다시 타입, Key, 유저ID 검증)
                string url = string.Format("http://gameserver.example/Defense/heroevo2_basiccoupon.php?Type={0}&ID={1}&CouponNum={2}&Key={3}", Uri.EscapeUriString("coupon_basic"), Uri.EscapeUriString(ID), Uri.EscapeUriString(couponData), getMD5("SALT_PLACEHOLDER" + ID + "basiccoupon"));
                // The Key hashes prefix + ID + "basiccoupon" and does not cover the coupon number.
                var www = new WWW(url);
                yield return www;

                //쿠폰 없음
                if (www.text == "NoCoupon")
                {
                    // Server replies: NoCoupon for an unknown code, Used for a redeemed one, and
                    // "Key Error" with a space for a Key mismatch.
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_nocoupon");
                }
                else if (www.text == "Used")
                {
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_used");
                }
                else if (www.text == "Key Error")
                {
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/nick_nokey");
                }
                else if (www.text == string.Empty)
                {
                    // An empty reply is shown as a network problem.
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
                }
                else
                {
                    // Any other reply counts as a reward. The message is set before the amounts
                    // are parsed.
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_reward");

                    char delimiter = ';';
                    // The reward reply is four ';'-separated integers in this order: coins, meat,
                    // rubies, stones.
                    string[] couponValue = www.text.Split(delimiter);

                // For example, "100;0;50;0" adds 100 coins and 50 rubies. A field that does not
                // parse throws after the reward message is already shown.
                CoinManager.Instance.AddCoins((int.Parse(couponValue[0])));
                CoinManager.Instance.AddMeats((int.Parse(couponValue[1])));
                CoinManager.Instance.AddRubys((int.Parse(couponValue[2])));
                    CoinManager.Instance.AddStones((int.Parse(couponValue[3])));
                }
            }
        }
        else
        {
            messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
        }
    }

    //이전쿠폰 정보 보내기
    public IEnumerator CouponCheck(string couponData)
    {
        // From CouponInputAction the code always arrives uppercased, escaped and at least 15
        // characters long.
        string couponCode = couponData;

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Cannot be true for calls from CouponInputAction, whose codes here are at least 15
            // characters.
            if (couponCode.Length == 0)
            {
                Debug.Log("쿠폰 번호 입력 필요");
                messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_Guide");
            }
            else
            {
                // Goes to a separate coupon host and is built by concatenation. The code was
                // escaped by the caller, but ID is inserted as it is, and there is no Key.
                var couponSelectInfo = new WWW("http://coupon.example/hero2_coupon_0124.php?coupon=" + couponCode + "&name=" + ID);
                yield return couponSelectInfo;
                Debug.Log(couponSelectInfo.text);

                // One-letter replies: "a" for a used coupon, "c" for an unknown one, "d" for the
                // samecoupon case.
                if (couponSelectInfo.text == "a")
                {
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_used");
                }
                //존재하지 않는 쿠폰 번호
                else if (couponSelectInfo.text == "c")
                {
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_nocoupon");
                }
                else if (couponSelectInfo.text == "d")
                {
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_samecoupon");
                }
                else if (couponSelectInfo.text == string.Empty)
                {
                    // An empty reply is shown as a network problem.
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
                }

                //입력한 쿠폰 보상이 다른 경우
                else
                {
                    // Every other reply shows the reward text. Only b1 to b7 add currency, so a
                    // different reply shows the text without adding anything.
                    messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/coupon_reward");

                    //다이아 300개 쿠폰
                    if (couponSelectInfo.text == "b1")
                    {
                    // b1 grants 300 rubies.
                    CoinManager.Instance.AddRubys(300);

                    }

                    if (couponSelectInfo.text == "b2")
                    {
                    // b2 grants 700 rubies and 300 stones.
                    CoinManager.Instance.AddRubys(700);
                    CoinManager.Instance.AddStones(300);
                }                

                    //루비 500개 쿠폰
                    if (couponSelectInfo.text == "b3")
                    {
                    // b3 grants 500 rubies.
                    CoinManager.Instance.AddRubys(500);
                    }

                    if (couponSelectInfo.text == "b4")
                    {
                    // b4 grants 700 rubies and 200 stones.
                    CoinManager.Instance.AddRubys(700);
                    CoinManager.Instance.AddStones(200);
                }                

                    //루비 3000개, 스톤 500개 쿠폰
                    if (couponSelectInfo.text == "b5")
                    {
                    // b5 grants 3000 rubies and 500 stones.
                    CoinManager.Instance.AddRubys(3000);
                    CoinManager.Instance.AddStones(500);
                }                

                    //다이아 300개 쿠폰
                    if (couponSelectInfo.text == "b6")
                    {
                    // b6 grants 300 rubies.
                    CoinManager.Instance.AddRubys(300);
                    }

                    //다이아 700개(바람둥이) 쿠폰
                    if (couponSelectInfo.text == "b7")
                    {
                    // b7 grants 700 rubies.
                    CoinManager.Instance.AddRubys(700);
                    }                

                }
            }
        }
        else
        {
            messageLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Server/checknet");
        }
    }

    /// <summary>
    /// Uploads the best cleared stage and the team hero position when a network is available. It
    /// does not call GetAnroidID, so it needs an earlier flow to have filled ID.
    /// </summary>
    public void ClearStageUpload()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //진행 클리어 스테이지
            clearStage = StatController.instance.GetPrefsInt("ClearStageRecord");
            // Both values are cached in fields because ClearStageUploadAction reads them when it
            // builds its URL.
            teamHeroNum = StatController.instance.GetPrefsInt("heroTeamPosition");

            // Compares against an empty ObscuredString. The upload is skipped until some earlier
            // GetAnroidID call has stored a non-empty ID.
            if (ID != null && ID != (ObscuredString)string.Empty)
            {
                // Nothing is shown to the player; the outcome only reaches the log.
                StartCoroutine(ClearStageUploadAction());
            }
        }
    }

    IEnumerator ClearStageUploadAction()
    {
        // Key tag is "clearstage"; the stage and hero values go into the query as plain integers.
        string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}&ClearStage={2}&TeamHeroNum={3}&Key={4}", Uri.EscapeUriString("clearstage_upload"), Uri.EscapeUriString(ID), clearStage, teamHeroNum, getMD5("SALT_PLACEHOLDER" + ID + "clearstage"));
        var www = new WWW(url);
        yield return www;
        Debug.Log(www.text);

        // Server replies: update_OK when the record was updated, No_User when the ID is not
        // registered, Key_Error on a hash mismatch. Other replies are only printed by the log line
        // above.
        if (www.text == "update_OK")
        {
            Debug.Log("스테이지 클리어 기록이 갱신되었습니다.");
        }
        else if (www.text == "No_User")
        {
            Debug.Log("등록된 유저가 아닙니다.");
        }
        else if (www.text == "Key_Error")
        {
            Debug.Log("키 값이 일치하지 않습니다.");
        }
    }
}
