/*
 * Places ninja objects in the scene and keeps the on-field ninja count and its cap on screen.
 * NinjaInitialize rebuilds every cleared level's ninjas at start, at saved or random positions.
 * AddNinjaInstantiate adds a single spawned ninja, and EvolutionNinja merges pairs of one level
 * into the next. All three read and write counts through NinjaInfoManager and StatController
 * prefs, then end in NinjaAmountCheck to refresh the labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NinjaManager : MonoBehaviour {

    /// <summary>
    /// Prefabs indexed by zero-based ninja level, so level n uses element n - 1.
    /// </summary>
    public GameObject[] ninjaObjectList;
    public GameObject ninjaSpawnEffect;
    public GameObject ninjaEvolutionEffect;
    /// <summary>
    /// evolutionSourceNum and evolutionTargetNum are one-based levels, and evolutionHeroAmount is
    /// the number of source ninjas to merge.
    /// </summary>
    public int limitNinjaNum, nowSelectedNinjaList, nowSelectedHeroList, evolutionSourceNum, evolutionTargetNum, evolutionHeroAmount;
    /// <summary>
    /// Working values of EvolutionNinja: pairs formed, leftover, and the target's stored count
    /// before the merge.
    /// </summary>
    private int ninjaShareNum, ninjaRestNum, ninjaGetNum;
    private Vector3 ninjaPosition, effectPosition;

    [Header ("UI_LEFT_TOP_for_Ninja_AMOUNT")]
    public UILabel ninjaAmountNowNum;
    public UILabel ninjaAmountMaxNum;
    public int ninjaAmountNow, ninjaAmountMax;

    private NavigationManager navigationManagerScript;
    private SkillManager skillManagerScript;

    void Awake() {
        navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
        skillManagerScript = GameObject.Find("SkillManager").GetComponent<SkillManager>();
    }

    // Use this for initialization
    void Start() {
        // Number of ninja kinds in the loaded CSV data.
        limitNinjaNum = CsvLoader.Instance.ninjaData.Count;

        NinjaInitialize();

        nowSelectedNinjaList = 1;
        nowSelectedHeroList = 1;
    }
    public void NinjaInitialize() {

        // Outer loop runs over cleared levels and the inner loop over that level's saved count, so
        // level i creates ninjaAmount[i] copies of prefab i.
        for (int i = 0; i < NinjaInfoManager.Instance.clearNinjaLevelNum; i++) {
            for (int j = 0; j < NinjaInfoManager.Instance.ninjaAmount[i]; j++) {
                // A saved position is only used when one exists and moveCheck is "off"; otherwise
                // the ninja gets a random spot.
                if (NinjaInfoManager.Instance.ninjaPositionData[i, j] != null && NinjaInfoManager.Instance.moveCheck == "off") {
                    char splitter = ';';
                    // Saved positions are stored as "x;y" text.
                    string[] piece = NinjaInfoManager.Instance.ninjaPositionData[i, j].Split(splitter);
                    float tempPos1 = float.Parse(piece[0]);
                    float tempPos2 = float.Parse(piece[1]);
                    ninjaPosition = new Vector3(tempPos1, tempPos2, 0);
                }
                else {
                    float ranPos1 = Random.Range(-2.0f, 2.0f);
                    float ranPos2 = Random.Range(0.5f, -3.5f);
                    ninjaPosition = new Vector3(ranPos1, ranPos2, 0);

                }
                Instantiate(ninjaObjectList[i], ninjaPosition, Quaternion.identity);
            }
        }
        NinjaAmountCheck();
    }

    void NinjaAmountCheck() {
        //닌자 합계 표시

        ninjaAmountNow = 0;
        // The total covers cleared levels only, so amounts at higher indexes are ignored.
        for (int i = 0; i < NinjaInfoManager.Instance.clearNinjaLevelNum; i++) {
            ninjaAmountNow += NinjaInfoManager.Instance.ninjaAmount[i];
        }
        ninjaAmountNowNum.text = ninjaAmountNow.ToString();
        NinjaInfoManager.Instance.NinjaStatLoad();
        // The cap label is filled 0.1 s later from the skill manager's current ninja-amount value.
        Invoke("RefreshCountLabel", 0.1f);
    }
    public void RefreshCountLabel() {
        ninjaAmountMax = skillManagerScript.skillNowNum_NinjaAmount;
        ninjaAmountMaxNum.text = ninjaAmountMax.ToString();
    }
    #region 닌자_생성
    /// <summary>
    /// ninjaNum is the zero-based prefab index; it is saved as level ninjaNum + 1 with an amount of
    /// 1.
    /// </summary>
    public void AddNinjaInstantiate(int ninjaNum) {
        SoundManager.Instance.PlaySound(SoundManager.Instance.ninja_spawn);

        float ranPos1 = Random.Range(-2.0f, 2.0f);
        float ranPos2 = Random.Range(-1.0f, -3.5f);
        ninjaPosition = new Vector3(ranPos1, ranPos2, 0);
        // The spawn effect sits 0.2 units below the new ninja.
        effectPosition = new Vector3(ranPos1, ranPos2 - 0.2f, 0);
        Instantiate(ninjaObjectList[ninjaNum], ninjaPosition, Quaternion.identity);
        Instantiate(ninjaSpawnEffect, effectPosition, Quaternion.identity);

        /* 생성되는 닌자의 데이터를 기록함.*/
        NinjaInfoManager.Instance.NinjaGetSave(ninjaNum + 1, 1);
        NinjaAmountCheck();
    }
    #endregion


    #region 닌자_진화
    public void EvolutionNinja() {
        SoundManager.Instance.PlaySound(SoundManager.Instance.ninja_evoEffect);

        // Two source ninjas make one target ninja, so 5 gives 2 new ninjas and a leftover of 1.
        ninjaShareNum = evolutionHeroAmount / 2;
        ninjaRestNum = evolutionHeroAmount % 2;
        ninjaGetNum = StatController.instance.GetPrefsInt("AmountNinja" + evolutionTargetNum);

        //생성될 닌자 숫자 저장
        StatController.instance.SetPrefs("AmountNinja" + evolutionTargetNum, ninjaGetNum + ninjaShareNum);
        //남은 닌자 재저장
        StatController.instance.SetPrefs("AmountNinja" + evolutionSourceNum, ninjaRestNum);

        // Evolving into a level past the highest cleared one unlocks it: it becomes the cleared
        // level, its level is set to 1, and the new-ninja popup opens.
        if (NinjaInfoManager.Instance.clearNinjaLevelNum < evolutionTargetNum) {
            StatController.instance.SetPrefs("ClearNinjaLevel", evolutionTargetNum);
            StatController.instance.SetPrefs("LevelNinja" + evolutionTargetNum.ToString(), 1);

            NinjaInfoManager.Instance.NinjaMemberInfoLoad();
            navigationManagerScript.NewNinjaPopOpen();
            SoundManager.Instance.PlaySound(SoundManager.Instance.newNinjaPop);
        }
        NinjaInfoManager.Instance.NinjaMemberInfoLoad();

        //진화된 닌자 생성
        for (int i = 0; i < ninjaShareNum; i++) {
            float ranPos1 = Random.Range(-1.0f, 1.0f);
            float ranPos2 = Random.Range(-1.0f, 1.0f);
            ninjaPosition = new Vector3(ranPos1, ranPos2, 0);
            effectPosition = new Vector3(0.0f, -1.0f, 0);
            // Target level is one-based, hence the - 1 for the prefab index.
            Instantiate(ninjaObjectList[(evolutionTargetNum - 1)], ninjaPosition, Quaternion.identity);
            Instantiate(ninjaEvolutionEffect, effectPosition, Quaternion.identity);
        }
        //나머지가 1일때, 1명 더 출력
        if (ninjaRestNum.Equals(1)) {
            float ranPos1 = Random.Range(-1.0f, 1.0f);
            float ranPos2 = Random.Range(-1.0f, 1.0f);
            ninjaPosition = new Vector3(ranPos1, ranPos2, 0);
            // One source-level ninja is spawned for the odd leftover, matching the remainder
            // stored above; its effect reuses effectPosition as the loop left it.
            Instantiate(ninjaObjectList[(evolutionSourceNum - 1)], ninjaPosition, Quaternion.identity);
            Instantiate(ninjaSpawnEffect, effectPosition, Quaternion.identity);
        }
        NinjaAmountCheck();
    }
    #endregion
    void Update() {

    }
}
