/*
 * Runs the pre-battle dungeon screen for the next ninja evolution. Awake reads the saved evolution
 * level and the leader hero's levels, and Start then fills the hero panel, the entry cost, the
 * currency bar and a list of dungeon rows. BattleStart charges gold and, after a short delay,
 * switches dungeonCondition from "stop" to "play", which also stops the back key from opening the
 * exit popup. Once battleResult holds "win" or any other value, OpenResultPopUp shows the outcome.
 * ResultAction then saves any evolution gain, grants meat and loads the Village scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class NinjaDungeonManager : MonoBehaviour
{
    public int evoNinjaNum;

    //Player
    public UISprite heroIcon;
    public UILabel heroNameLabel;
    public UILabel heroLevelLabel;

    public int nowHeroNum;
    private int heroAttackLevel;
    private int heroEnergyLevel;
    private int heroLevelNum;

    public UILabel ninjaInfoLabel;
    public UILabel ninjaSubLabel;

    public GameObject readySprite;
    public GameObject startButtionObject;
    public GameObject exitButtionObject;

    //Ninja
    public GameObject ninjaListObject;
    public UIGrid gridObject;

    //Battle
    public string dungeonCondition;
    public string battleResult;

    public GameObject dungeonPlayBt;
    public UILabel dungeonPlayCostLabel;
    public int dungeonPlayCostNum;

    //effect Object
    public GameObject attackObject_Parabola;    //포물선형 공격 오브젝트
    public GameObject attackObject_Linear;    //직선 공격 오브젝트
    public GameObject[] damagaEffect;
    public GameObject[] heroAttackObject;

    //Reward
    public int dungeonReward;

    public GameObject resultPopUp;
    public GameObject exitPopUp;

    public UILabel resultLabel_win;
    public UILabel resultLabel_lose;

    public UISprite result_ninjaSprite;
    public UISprite result_lockSprite;

    //Point Display
    public UILabel goldLabel;
    public UILabel meatLabel;
    public UILabel rubyLabel;
    public UILabel stoneLabel;

    // Start is called before the first frame update
    void Awake()
    {
        // Stays "stop" until BattlePlay finishes its delay, and Update only opens the exit popup
        // in this state.
        dungeonCondition = "stop";

        evoNinjaNum = StatController.instance.GetPrefsInt("EvoNinjaLevel");

        nowHeroNum = NinjaInfoManager.Instance.leaderHeroNum;
        heroAttackLevel = StatController.instance.GetPrefsInt("LevelHeroAttack" + nowHeroNum.ToString());
        heroEnergyLevel = StatController.instance.GetPrefsInt("LevelHeroEnergy" + nowHeroNum.ToString());
        // The hero level shown on screen is the sum of the two upgrade levels, e.g. attack 12 and
        // energy 8 give 20.
        heroLevelNum = heroAttackLevel + heroEnergyLevel;
    }

    void Start()
    {
        BgmPlay();
        RefreshPointLabel();

        PlayerInfoSetting();
        NinjaListInitializeAction();
    }

    public void BgmPlay()
    {
        BgmManager.Instance.Stop();
        BgmManager.Instance.PlayMusic(BgmManager.Instance.dungeonBgm, true);
    }

    //Player Info Setting
    void PlayerInfoSetting()
    {
        //Player Info Setup
        if (evoNinjaNum >= CsvLoader.Instance.ninjaData.Count)
        {
            // Every evolution stage is already cleared, so the final-profile text is shown and the
            // play button and ready sprite are hidden.
            ninjaInfoLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Pvp/d_profile_final");
            ninjaSubLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Pvp/d_profile_ment2");

            dungeonPlayBt.SetActive(false);
            readySprite.gameObject.SetActive(false);
        }
        else
        {
            // The dungeon offers the next stage, so the label shows evoNinjaNum + 1, e.g. stage 4
            // when three evolutions are done.
            ninjaInfoLabel.text = (evoNinjaNum + 1).ToString() + " " + I2.Loc.LocalizationManager.GetTermTranslation("Pvp/d_profile_ninja");
            ninjaSubLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Pvp/d_profile_ment");
        }

        // Hero number 0 falls back to the first hero's icon and name, while the level label still
        // uses the prefs read for number 0 in Awake.
        if (nowHeroNum != 0)
        {
            heroIcon.spriteName = "icon_hero" + nowHeroNum.ToString();
            heroNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Hero/hero_name" + nowHeroNum.ToString());
        }
        else
        {
            heroIcon.spriteName = "icon_hero1";
            heroNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Hero/hero_name1");
        }

        heroLevelLabel.text = heroLevelNum.ToString();

        // Entry cost is 100 gold per cleared evolution below eight and 500 per evolution from
        // eight on, e.g. 7 gives 700 and 8 gives 4,000.
        if (evoNinjaNum < 8)
        {
            dungeonPlayCostNum = 100 * evoNinjaNum;
        }
        else
        {
            dungeonPlayCostNum = 500 * evoNinjaNum;
        }

        dungeonPlayCostLabel.text = GetCommaText(dungeonPlayCostNum);
    }

    public void NinjaListInitializeAction()
    {
        StartCoroutine(NinjaListInitialize());
    }

    /// <summary>
    /// Builds one row per dungeonInfoData entry, one row per frame, numbering rows from 1. The
    /// do-while body runs before the check, so one row is created even if the data is empty.
    /// </summary>
    IEnumerator NinjaListInitialize()
    {
        int count = 0;

        do
        {
            GameObject listItem = Instantiate(ninjaListObject);
            listItem.transform.parent = gridObject.transform;
            listItem.transform.localScale = Vector3.one;

            DungeonNinjaList dungeonNinjaListScript = listItem.GetComponent<DungeonNinjaList>();
            dungeonNinjaListScript.ninjaListNum = count + 1;

            count += 1;

            yield return null;

        } while (count < CsvLoader.Instance.dungeonInfoData.Count);

        // The grid is laid out once, after every row exists.
        gridObject.Reposition();
    }

    public void BattleStart()
    {
        // The cost is checked against current gold. With too little gold, only a log line is
        // written and nothing changes.
        if (CoinManager.Instance.Coins >= dungeonPlayCostNum)
        {
            CoinManager.Instance.RemoveCoins(dungeonPlayCostNum);

            StartCoroutine(BattlePlay());
            SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
            RefreshPointLabel();

            // The exit button is hidden once the entry is paid, so the battle can't be left this
            // way.
            exitButtionObject.SetActive(false);
        }
        else
        {
            Debug.Log("골드가 부족합니다.");
        }
    }

    IEnumerator BattlePlay()
    {
        readySprite.SetActive(false);
        startButtionObject.SetActive(false);

        // This is a realtime wait, so the 0.5 seconds pass even if Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.5f);

        dungeonCondition = "play";
    }

    public void OpenResultPopUp()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
        resultPopUp.SetActive(true);
        // Any battleResult other than "win" shows the lose label and the lock sprite.
        if (battleResult == "win")
        {
            resultLabel_win.gameObject.SetActive(true);
            resultLabel_lose.gameObject.SetActive(false);

            result_ninjaSprite.gameObject.SetActive(true);
            result_lockSprite.gameObject.SetActive(false);

            // Shows the ninja this dungeon unlocks, using the same evoNinjaNum + 1 as the profile
            // label.
            result_ninjaSprite.spriteName = "ninja" + (evoNinjaNum + 1).ToString();
        }
        else
        {
            resultLabel_win.gameObject.SetActive(false);
            resultLabel_lose.gameObject.SetActive(true);

            result_ninjaSprite.gameObject.SetActive(false);
            result_lockSprite.gameObject.SetActive(true);
        }
    }

    public void ResultAction()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
        // A win saves the raised evolution level both to prefs and to NinjaInfoManager and gives
        // 500 meat. Any other result gives 100 meat.
        if (battleResult == "win")
        {
            StatController.instance.SetPrefs("EvoNinjaLevel", evoNinjaNum + 1);
            NinjaInfoManager.Instance.evoNinjaNum = evoNinjaNum + 1;

            CoinManager.Instance.AddMeats(500);
        }
        else
        {
            CoinManager.Instance.AddMeats(100);
        }

        GoVillage();
    }

    public void GoVillage()
    {
        SceneManager.LoadScene("Village");
    }

    public void OpenExitPopUp()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
        exitPopUp.SetActive(true);
    }

    public void CloseExitPopUp()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
        exitPopUp.SetActive(false);
    }

    //Point Display
    void RefreshPointLabel()
    {
        long coinNum = CoinManager.Instance.Coins;
        // The "#,###" format prints zero as nothing, so zero and negative amounts go through plain
        // ToString instead.
        if (coinNum <= 0)
        {
            goldLabel.text = coinNum.ToString();
        }
        else
        {
            goldLabel.text = GetCommaText(coinNum);
        }

        long meatNum = CoinManager.Instance.Meats;
        if (meatNum <= 0)
        {
            meatLabel.text = meatNum.ToString();
        }
        else
        {
            meatLabel.text = GetCommaText(meatNum);
        }
        
        long rubyNum = CoinManager.Instance.Rubys;
        if (rubyNum <= 0)
        {
            rubyLabel.text = rubyNum.ToString();
        }
        else
        {
            rubyLabel.text = GetCommaText(rubyNum);
        }

        long stoneNum = CoinManager.Instance.Stones;
        if (stoneNum <= 0)
        {
            stoneLabel.text = stoneNum.ToString();
        }
        else
        {
            stoneLabel.text = GetCommaText(stoneNum);
        }
    }

    /// <summary>
    /// Groups digits by thousands, e.g. 1234567 becomes "1,234,567".
    /// </summary>
    public string GetCommaText(long number)
    {
        return string.Format("{0:#,###}", number); // 숫자에서 천단위 콤마, 3자리수
    }

    // Update is called once per frame
    void Update()
    {
        //Android Physical Back Button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back key only opens the exit popup before the battle starts.
            if (dungeonCondition == "stop")
            {
                OpenExitPopUp();
            }
        }
    }
}
