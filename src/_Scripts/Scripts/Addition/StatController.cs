using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Persistent singleton that wraps ObscuredPrefs. Game state is read and written through instance
/// by the other managers.
/// </summary>
public class StatController : MonoBehaviour {

    int gameStart;

    public static StatController instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;

        }
        else if (instance != this)
        {

            Destroy(gameObject);
        }

        // Keeps this object alive across scene loads so StatController.instance stays valid in
        // later scenes.
        DontDestroyOnLoad(gameObject);

        // A missing GameStart key is created as 0, so a fresh install takes the reset branch
        // below.
        if (ObscuredPrefs.HasKey("GameStart"))
        {
            gameStart = ObscuredPrefs.GetInt("GameStart");
        }
        else
        {
            ObscuredPrefs.SetInt("GameStart", 0);
        }

        gameStart = ObscuredPrefs.GetInt("GameStart");

        if (gameStart == 0) //처음 시작하는 경우 초기화 시킴
        {
            ResetAllPrefs();
            // Set after the reset because ResetAllPrefs itself writes GameStart 0. In the other
            // order, every launch would wipe all progress.
            ObscuredPrefs.SetInt("GameStart", 1);
        }
    }

    void Start ()
    {
    }

    /// <summary>
    /// Writes the starting value of every saved key and flushes them with Save at the end. All
    /// counters, currencies, slots and flags go back to their first-run state.
    /// </summary>
    void ResetAllPrefs() //초기화
    {

        ObscuredPrefs.SetInt("GameStart", 0);
        ObscuredPrefs.SetInt("AdsAvailables", 1); //광고 보기 가능 상태 초기화
        ObscuredPrefs.SetString("lastAdsTime", string.Empty); //광고 보기 시간 초기화

        ObscuredPrefs.SetInt("TutorialCheck", 0); //튜토리얼 처음 시작 체크
        ObscuredPrefs.SetInt("NewTutorialCheck", 0); //튜토리얼 처음 시작 체크
        ObscuredPrefs.SetInt("BgmToggle", 1);
        ObscuredPrefs.SetInt("MutePreference_bgm", 1);
        ObscuredPrefs.SetInt("SoundToggle", 1);
        ObscuredPrefs.SetInt("MutePreference_sound", 1);
        ObscuredPrefs.SetInt("StarterPack", 0);

        //new shop
        ObscuredPrefs.SetInt("MeatPack", 0);
        ObscuredPrefs.SetInt("GoldPack", 0);
        ObscuredPrefs.SetInt("StonePack", 0);
        ObscuredPrefs.SetInt("SpeedPack", 0);
        ObscuredPrefs.SetInt("CrazyPack", 0);

        ObscuredPrefs.SetInt("SpecialPack1", 0);
        ObscuredPrefs.SetInt("SpecialPack2", 0);
        ObscuredPrefs.SetInt("SpecialPack3", 0);
        ObscuredPrefs.SetInt("SpecialPack4", 0);
        ObscuredPrefs.SetInt("SpecialPack5", 0);
        ObscuredPrefs.SetInt("SpecialPack6", 0);
        ObscuredPrefs.SetInt("SpecialPack7", 0);
        ObscuredPrefs.SetInt("SpecialPack8", 0);
        ObscuredPrefs.SetInt("SpecialPack9", 0);
        ObscuredPrefs.SetInt("SpecialPack10", 0);
        ObscuredPrefs.SetInt("SpecialPack11", 0);
        ObscuredPrefs.SetInt("SpecialPack12", 0);
        ObscuredPrefs.SetInt("SpecialPack13", 0);
        ObscuredPrefs.SetInt("SpecialPack14", 0);
        ObscuredPrefs.SetInt("SpecialPack15", 0);
        //new shop

        //2배속상점
        ObscuredPrefs.SetInt("SpeedItemActivation", 0);
        ObscuredPrefs.SetInt("remain2xTime", 0);
        ObscuredPrefs.SetInt("remain3xTime", 0);
        ObscuredPrefs.SetInt("2xplayCondition", 0);
        ObscuredPrefs.SetInt("3xplayCondition", 0);
        //2배속상점

        //팀대전 2배속 picker를 위한 기능
        ObscuredPrefs.SetInt("2xplayCondition_battle", 0);
        //팀대전 2배속 picker를 위한 기능

        //재화 초기값
        ObscuredPrefs.SetLong("SavedGold", 100000);
        ObscuredPrefs.SetLong("SavedMeat", 50000); //고기
        ObscuredPrefs.SetLong("SavedRuby", 1200); //루비
        ObscuredPrefs.SetLong("SavedStone", 800); //일반스톤
        ObscuredPrefs.SetLong("SavedRStone", 1000); //네임드스톤
        //재화 초기값

        //닌자정보 초기값
        ObscuredPrefs.SetInt("ClearNinjaLevel", 1);
        ObscuredPrefs.SetInt("EvoNinjaLevel", 4); //진화할 한계레벨. 이레벨에 도달하면 알림이 팝업되서 나온다.
        // Ninja 1 starts owned, with 2 units at level 1. The loops give entries 2 through 51 the
        // value 0.
        ObscuredPrefs.SetInt("AmountNinja1", 2); //닌자수량
        for (int i = 1; i < 51; i++)
        {
            if (i != 0)
            {
                SetPrefs("AmountNinja" + (i + 1), 0);
            }
        }
        ObscuredPrefs.SetInt("LevelNinja1", 1); //닌자레벨
        for (int i = 1; i < 51; i++)
        {
            if (i != 0)
            {
                SetPrefs("LevelNinja" + (i + 1), 0);
            }
        }
        ObscuredPrefs.SetInt("AttackLevelNinja1", 1); //닌자 공격력 레벨
        for (int i = 1; i < 51; i++)
        {
            if (i != 0)
            {
                SetPrefs("AttackLevelNinja" + (i + 1), 0);
            }
        }
        ObscuredPrefs.SetInt("EnergyLevelNinja1", 1); //닌자 에너지획득 레벨
        for (int i = 1; i < 51; i++)
        {
            if (i != 0)
            {
                SetPrefs("EnergyLevelNinja" + (i + 1), 0);
            }
        }
        // Indexes 1 through 50 here, unlike the 2 through 51 range of the loops above.
        for (int i = 0; i < 50; i++) //자동진화 false;
        {
            SetPrefs("DontEvoNinja" + (i + 1), 0);
        }
        //닌자정보 초기값

        //닌자에 상응하는 유물 초기값
        for (int i = 0; i < 50; i++)
        {
            SetPrefs("AttachSoul" + (i + 1), 0);
        }
        ObscuredPrefs.SetInt("spawnNowNumSaved", 5); //닌자 소환 개수
        //닌자에 상응하는 유물 초기값


        //스테이지 초기값
        ObscuredPrefs.SetInt("ClearStageRecord", 0);
        ObscuredPrefs.SetInt("PlayingStage", 1); //일반 수련의 방(연습실) 스테이지
        //스테이지 초기값

        //우주의 닌자, 수호닌자 팀 위치 초기화
        for (int i = 0; i < 30; i++)
        {
            // All 30 positions are cleared first, then slot 1 is set so the starting ninja has a
            // place.
            SetPrefs("ninjaTeamPosition" + (i + 1), 0);
        }
        SetPrefs("ninjaTeamPosition1", 1); //최초 닌자 위치
        SetPrefs("ninjaTeamPosition2", 0);
        SetPrefs("ninjaTeamPosition3", 0);
        SetPrefs("ninjaTeamPosition4", 0);
        SetPrefs("ninjaTeamPosition5", 0);
        SetPrefs("ninjaTeamPosition6", 0);
        SetPrefs("ninjaTeamPosition7", 0);
        SetPrefs("ninjaTeamPosition8", 0);
        SetPrefs("ninjaTeamPosition9", 0);
        SetPrefs("ninjaTeamPosition10", 0);
        SetPrefs("lockedSlotAmount", 0); //잠긴슬롯 개수
        //우주의 닌자, 수호닌자 팀 위치 초기화

        //영웅정보 초기값
        ObscuredPrefs.SetInt("heroTeamPosition", 1); //지정한 영웅위치 초기화
        // Hero 1 starts active. Heroes 2 through 30 start inactive, and all 30 start at attack,
        // energy and skill level 0.
        ObscuredPrefs.SetInt("ActivateHero1", 1); //영웅활성화 여부
        for (int i = 1; i < 30; i++)
        {
            SetPrefs("ActivateHero" + (i + 1), 0);
        }
        for (int i = 0; i < 30; i++)
        {
            SetPrefs("LevelHeroAttack" + (i + 1), 0); //영웅공격력레벨
        }
        for (int i = 0; i < 30; i++)
        {
            SetPrefs("LevelHeroEnergy" + (i + 1), 0); //영웅에너지레벨
        }
        for (int i = 0; i < 30; i++)
        {
            SetPrefs("LevelHeroSkill" + (i + 1), 0); //영웅필살기레벨
        }

        ObscuredPrefs.SetInt("currentTime_heroskill", 0); 
        ObscuredPrefs.SetInt("soulCountNum", 1); //추가영혼 개수. 전체적으로 똑같이 봉인가능함
        ObscuredPrefs.SetInt("availibleSlotAmount", 9); //활성화된 추가영혼 슬롯. 기본 9개

        for (int i = 0; i < 50; i++)
        {
            SetPrefs("SoulAmount" + (i + 1), 0);
        }

        // 120 soul data entries, each starting as an empty string.
        for (int i = 0; i < 120; i++)
        {
            SetPrefs("soulData" + (i + 1), string.Empty);
        }

        ObscuredPrefs.SetInt("skill_amount", 1); //판매자 누적 판매량
        ObscuredPrefs.SetInt("skill_cooltime", 1); //필살기 눈에딜
        ObscuredPrefs.SetInt("skill_count", 1); //판매자 필살기량
        ObscuredPrefs.SetInt("skill_levelup", 1); //막타 눈에딜
        ObscuredPrefs.SetInt("skill_autospawn", 0); //자동닌자 소환 활성화 여부
        ObscuredPrefs.SetInt("skill_autoevolution", 0); //자동진화 활성화 여부
        ObscuredPrefs.SetInt("skill_autoruby", 0); //판매자 루비량

        ObscuredPrefs.SetInt("skillActivation_autospawn", 0); //스킬사용 여부
        ObscuredPrefs.SetInt("skillActivation_autoevolution", 0); //스킬사용 여부
        ObscuredPrefs.SetInt("skillActivation_autoruby", 0); //스킬사용 여부

        ObscuredPrefs.SetInt("skillOnOff_autospawn", 1); //스킬사용 여부
        ObscuredPrefs.SetInt("skillOnOff_autoevolution", 1); //스킬사용 여부
        ObscuredPrefs.SetInt("spawnNowNumSaved", 5); //자동 소환 개수

        ObscuredPrefs.SetInt("moveSkillActivate", 0); //이동복구 스킬사용 여부
        ObscuredPrefs.SetString("moveOnOff", "on"); //이동스킬 ON OFF
        ObscuredPrefs.SetInt("currentTime_autoruby", 0); //판매자의 은혜 시전시간 초기화

        for (int i = 0; i < 20; i++)
        {
            SetPrefs("magicLevel" + (i + 1), 0);
        }
        //영웅정보 초기값

        //리뷰요청
        ObscuredPrefs.SetInt("reviewRequestCheck", 0);
        //리뷰요청

        //업적 초기값
        ObscuredPrefs.SetInt("evolutionNowAchiv", 0);
        ObscuredPrefs.SetInt("evolutionMaxAchiv", 5);
        ObscuredPrefs.SetInt("spawnNowAchiv", 0);
        ObscuredPrefs.SetInt("spawnMaxAchiv", 50);
        ObscuredPrefs.SetInt("stageClearNowAchiv", 0);
        ObscuredPrefs.SetInt("stageClearMaxAchiv", 100);
        ObscuredPrefs.SetInt("soulSpawnNowAchiv", 0);
        ObscuredPrefs.SetInt("soulSpawnMaxAchiv", 10);
        ObscuredPrefs.SetString("pvpMyNickName", "none");
        ObscuredPrefs.SetInt("bossClear", 0); //첫보스를 잡은 경우 1이됨
        ObscuredPrefs.SetInt("bossCallTimeNow", 0); //보스 나타나는 시간 표시하기
        ObscuredPrefs.SetInt("bossCallTimeMax", 600); //보스 나타나는 시간 표시하기
        for (int i = 0; i < 50; i++)
        {
            ObscuredPrefs.SetInt("bossKill" + (i + 1), 0); //닌자 킬 카운트 적립
        }
        for (int i = 0; i < 50; i++)
        {
            ObscuredPrefs.SetInt("bossReward" + (i + 1), 0); //닌자 보상에 사용되는 정보들
        }
        //업적 초기값

        //수호닌자 초기값
        ObscuredPrefs.SetInt("idefSpeedUp", 0);
        //수호닌자 초기값

        ObscuredPrefs.Save();
    }

    public void SetPrefs(string PrefsKey, int intValue)
    {
        ObscuredPrefs.SetInt(PrefsKey, intValue);
    }
    public void SetPrefs(string PrefsKey, long longValue)
    {
        ObscuredPrefs.SetLong(PrefsKey, longValue);
    }
    public void SetPrefs(string PrefsKey, string strValue)
    {
        ObscuredPrefs.SetString(PrefsKey, strValue);
    }
    /// <summary>
    /// An int literal such as 0 picks the int overload. Only a float argument, or no value at all,
    /// reaches this one, which then writes 0f.
    /// </summary>
    public void SetPrefs(string PrefsKey, float fltValue = 0)
    {
        ObscuredPrefs.SetFloat(PrefsKey, fltValue);
    }



    public void DeletePrefs(string PrefsKey)
    {
        ObscuredPrefs.DeleteKey(PrefsKey);
    }


    /// <summary>
    /// A missing key reads as 0, so unset flags such as 2xplayCondition count as off.
    /// </summary>
    public int GetPrefsInt(string PrefsKey)
    {
        int num = 0;
        if (ObscuredPrefs.HasKey(PrefsKey))
        {
            num = ObscuredPrefs.GetInt(PrefsKey);
        }
        return num;
    }

    public float GetPrefsFloat(string PrefsKey)
    {
        float num = 0;
        if (ObscuredPrefs.HasKey(PrefsKey))
        {
            num = ObscuredPrefs.GetFloat(PrefsKey);
        }
        return num;
    }
    public long GetPrefsLong(string PrefsKey)
    {
        long num = 0;
        if (ObscuredPrefs.HasKey(PrefsKey))
        {
            num = ObscuredPrefs.GetLong(PrefsKey);
        }
        return num;
    }

    /// <summary>
    /// A missing key reads as an empty string, not null.
    /// </summary>
    public string GetPrefsString(string PrefsKey)
    {
        string str = string.Empty;
        if (ObscuredPrefs.HasKey(PrefsKey))
        {
            str = ObscuredPrefs.GetString(PrefsKey);
        }
        return str;
    }

    public void SaveAllPrefs()
    {
        ObscuredPrefs.Save();
    }

    void Update () {
    }
}
