/*
 * Manages spawn charges and turns a spawn press into a new ninja of a weighted random level.
 * Update drives Cooltime, which refills one charge each time unscaled time reaches the skill-based
 * cool time, up to the skill-based maximum, and saves the count to prefs. NijaSpawnAction spends a
 * charge only while the field is below NinjaManager's cap, picks a zero-based level, and passes it
 * to NinjaManager.AddNinjaInstantiate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NinjaSpawnManager : MonoBehaviour {

    [Header ("UI_LEFT_TOP_for_Spawn_AMOUNT")]
    public UILabel spawnNowAvailibleNumLabel;
    public UISlider ninjaSpawnCountSlider;

    private int spawnNowNum, spawnMaxNum;
    private float time, createTime;
    private NinjaManager ninjaManagerScript;
    private DefenseStageManager defenStageManagerScript;
    private SkillManager skillManagerScript;
    private NavigationManager navigationManagerScript;

    void Awake() {
        ninjaManagerScript = GameObject.Find("NinjaManager").GetComponent<NinjaManager>();
        defenStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
        skillManagerScript = GameObject.Find("SkillManager").GetComponent<SkillManager>();
        navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
    }

    void Start() {
        // Charges persist between sessions under "spawnNowNumSaved".
        spawnNowNum = StatController.instance.GetPrefsInt("spawnNowNumSaved");
        // Max charges and cool time come from the skill manager 0.1 s after start; until then both
        // stay 0.
        Invoke("RefreshSpawnCountLabel", 0.1f);
    }

    public void RefreshSpawnCountLabel() {
        spawnMaxNum = skillManagerScript.skillNowNum_SpawnCount;
        createTime = skillManagerScript.skillNowNum_SpawnCoolTime;
        spawnNowAvailibleNumLabel.text = spawnNowNum.ToString() + " / " + spawnMaxNum.ToString();
    }

    void Cooltime() {
        // At the cap the slider stays full and the timer is left where it was.
        if (spawnNowNum >= spawnMaxNum) {
            ninjaSpawnCountSlider.value = 1.0f;
        }

        else if (spawnNowNum < spawnMaxNum)
        {
            if (time < createTime)
            {
                // Unscaled time keeps the refill running even when Time.timeScale is 0.
                time += Time.unscaledDeltaTime;
                ninjaSpawnCountSlider.value = time / createTime;
            }
            else {
                time = 0;
                ninjaSpawnCountSlider.value = 0;
                spawnNowNum++;
                StatController.instance.SetPrefs("spawnNowNumSaved", spawnNowNum);
                RefreshSpawnCountLabel();
            }
        }
    }
    public void NijaSpawnAction() {

        int NinjaAmountOnField = ninjaManagerScript.ninjaAmountNow;
        int NinjaAmountMax = ninjaManagerScript.ninjaAmountMax;

        // The cap is NinjaManager's ninjaAmountMax, filled from its delayed refresh.
        if (NinjaAmountOnField < NinjaAmountMax) {
            if(spawnNowNum>0)
            { 
                int spawnSkillLevel = skillManagerScript.skillNowNum_SpawnLevel;
                // Levels of 1 or less become 1, so Random.Range(0, 1) gives 0.
                if (spawnSkillLevel <= 1)
                {
                    spawnSkillLevel = 1;
                }
                // Integer Random.Range excludes the upper bound, so this picks 0 to level - 1.
                int probShow = Random.Range(0, spawnSkillLevel);


                // Values above 4 (only possible from level 6 up) are rerolled: 60% into 0 to 5,
                // 40% into 3 to level - 1.
                if (probShow > 4)
                {
                    int probShow2 = Random.Range(0, 10);

                    if (probShow2 < 6)
                    {
                        probShow = Random.Range(0, 6);
                    }
                    else {
                        probShow = Random.Range(3, spawnSkillLevel);
                    }
                }

                //가지고 있는 닌자 묶음 숫자 적용
                if (probShow >= NinjaInfoManager.Instance.clearNinjaLevelNum - 1) {

                    if (6 < NinjaInfoManager.Instance.clearNinjaLevelNum)
                    {
                        probShow = Random.Range(0, NinjaInfoManager.Instance.clearNinjaLevelNum - 3);
                    }
                    else {
                        probShow = 0;
                    }
                }



                //래어 닌자의 경우 한번 더 확률적용
                if (probShow >= 6) {
                    int probShow2 = Random.Range(0, 10);

                    if (probShow2 < 7) {
                        probShow--;
                    }
                }
                
                // probShow is a zero-based prefab index.
                ninjaManagerScript.AddNinjaInstantiate(probShow);
                spawnNowNum -= 1;
                StatController.instance.SetPrefs("spawnNowNumSaved", spawnNowNum);
                RefreshSpawnCountLabel();
            }
        }
        else if (NinjaAmountOnField >= NinjaAmountMax) {
            defenStageManagerScript.MentShow("amountfull");
        }   

    }
    void Update() {
        Cooltime();
    }
}
