using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

/// <summary>
/// Spawns a boss on a saved 600-second countdown and tracks its energy. Runs a 20-second fight
/// timer and pays kill rewards.
/// </summary>
public class BossmobDefenseManager : MonoBehaviour
{
    public GameObject[] bossMobPrefabs;

    public GameObject ninjaBossAttackObject;

    public GameObject[] bossmobDamageEffect;

    public GameObject bossmobDeadEffect;

    public GameObject bossSliderSet;

    public UISlider bossEnergySlider;

    public UISlider timeRemainSlider;

    public UILabel bossEnergyLabel;

    long[] bossEnergyNum;

    int[] bossRewardNum;

    public int bossClearLevel;

    int nowBossNum;

    int nowBossLevel;

    int nowBossRewardNum;

    int nowTimeNum;

    long bossBasicEnergy;

    long bossNowEnergy;

    GameObject targetBoss;

    BossmobControl bossmobControlScript;

    public string bossDefenseCondition;

    public string bossCallCondition;

    public UILabel timeLabel;

    public UILabel timeLabel2;

    int bossCallTimeNow;
    int bossCallTimeMax;

    IEnumerator bossCallBasicCououtine;
    IEnumerator bossCallTimeCououtine;

    IEnumerator bossTimeCoroutine;

    int currentTime;

    public GameObject rubyObject;
    public GameObject meatObject;

    string rewardTypeName;

    int rewardCount;

    NinjaManager ninjaManagerScript;

    NavigationManager navigationManagerScript;

    void Awake()
    {
        ninjaManagerScript = GameObject.Find("NinjaManager").GetComponent<NinjaManager>();
        navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();

        bossCallTimeMax = 600;

        // bossDefenseCondition is "play" only while a fight is running. bossCallCondition is "yes"
        // while a boss is on the field.
        bossDefenseCondition = "stop";
        bossCallCondition = "no";
    }

    // Start is called before the first frame update
    void Start()
    {
        // CSV data must load first, because BossCallManager indexes bossEnergyNum.
        CsvDataLoad();
        BossCallManager();
    }

    public void BgmPlay()
    {
        BgmManager.Instance.Stop();

        BgmManager.Instance.PlayMusic(BgmManager.Instance.bossDefenseBgm, true);
    }

    void BossStatSetting(int targetBossNum)
    {
        bossNowEnergy = 0;
        bossBasicEnergy = 0;

        nowBossNum = targetBossNum;

        // Kill keys are 1-based: boss index 0 reads "bossKill1".
        nowBossLevel = StatController.instance.GetPrefsInt("bossKill" + (nowBossNum + 1).ToString());

        // Energy grows with kills. For example, index 2 with base 1000 and 4 kills gives 1000 +
        // 50*3*4 = 1600.
        bossBasicEnergy = bossEnergyNum[nowBossNum] + 50 * (nowBossNum + 1) * nowBossLevel;

        nowBossRewardNum = bossRewardNum[nowBossNum];

        bossNowEnergy = bossBasicEnergy;
    }

    void CsvDataLoad()
    {
        int count = CsvLoader.Instance.bossMobData.Count;

        bossEnergyNum = new long[count];

        for(int count1 = 0; count1 < count; count1++)
        {
            // The Energy column goes through a string parse to reach long.
            bossEnergyNum[count1] = long.Parse(CsvLoader.Instance.bossMobData[count1]["Energy"].ToString());
        }

        bossRewardNum = new int[count];

        for (int count1 = 0; count1 < count; count1++)
        {
            bossRewardNum[count1] = (int)CsvLoader.Instance.bossMobData[count1]["Reward"];
        }
    }

    void BossmobInstantiate()
    {
        targetBoss = null;
        bossmobControlScript = null;

        Vector3 bossMobPosition = new Vector3(5.5f, -4.6f, 0);

        Instantiate(bossMobPrefabs[nowBossNum], bossMobPosition, Quaternion.identity);

        // Finds the boss by tag, so only one "bossmob_d" object should exist at a time.
        targetBoss = GameObject.FindGameObjectWithTag("bossmob_d");

        bossmobControlScript = targetBoss.GetComponent<BossmobControl>();

        BossSliderSetUp();

        // Setting "yes" ends the BossCallTime loop on its next tick.
        bossCallCondition = "yes";

        navigationManagerScript.SubUiHide();
    }

    public void BossMobDamage(long attackNum)
    {
        bossNowEnergy = bossNowEnergy - attackNum;

        // The win is checked before clamping, and only while "play". This keeps hits after a win
        // or fail from triggering it again.
        if (bossNowEnergy <= 0 && bossDefenseCondition == "play")
        {
            BossDefenseWin();
        }

        float bossSliderValue = (float)bossNowEnergy / (float)bossBasicEnergy;

        bossEnergySlider.value = bossSliderValue;

        // Only the label uses the clamped value; the slider was already set from the raw energy.
        if(bossNowEnergy < 0)
        {
            bossNowEnergy = 0;
        }
        bossEnergyLabel.text = GetCommaText(bossNowEnergy);

        // Range(0, 2) returns 0 or 1, so bossmobDamageEffect needs at least two entries.
        int effectRandom = UnityEngine.Random.Range(0, 2);

        // With fewer than 10 ninjas, every hit shows an effect, sound and reaction. Otherwise only
        // rolls of 6 to 10 out of 1 to 10 (about half) do.
        if (ninjaManagerScript.ninjaAmountNow < 10)
        {
            float randomX = UnityEngine.Random.Range(-0.8f, 0.8f);
            float randomY = UnityEngine.Random.Range(-4.3f, -2.8f);

            Vector3 effectPosition = new Vector3(randomX, randomY, 0);

            Instantiate(bossmobDamageEffect[effectRandom], effectPosition, Quaternion.identity);


            bossmobControlScript.BossHit();


            int soundRandom = UnityEngine.Random.Range(0, 2);

            if (soundRandom == 0)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.damage_normal);
            }
            else
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.damage_sword);
            }
        }
        else
        {
            int randomCount = UnityEngine.Random.Range(1, 11);

            if (randomCount > 5)
            {
                float randomX = UnityEngine.Random.Range(-0.8f, 0.8f);
                float randomY = UnityEngine.Random.Range(-4.3f, -2.8f);

                Vector3 effectPosition = new Vector3(randomX, randomY, 0);

                Instantiate(bossmobDamageEffect[effectRandom], effectPosition, Quaternion.identity);

                bossmobControlScript.BossHit();


                int soundRandom = UnityEngine.Random.Range(0, 2);

                if (soundRandom == 0)
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.damage_normal);
                }
                else
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.damage_sword);
                }
            }
        }
    }

    IEnumerator TimeReduce()
    {
        yield return new WaitForSecondsRealtime(1f);
    }

    void BossSliderSetUp()
    {
        timeLabel.gameObject.SetActive(false);

        SliderReset();

        // The panel rises 0.37 here and drops 0.37 in BossSliderSetDown. Both distances must stay
        // equal for it to return to rest.
        bossSliderSet.gameObject.transform.DOMove(new Vector3(0, 0.37f, 0), 1).SetEase(Ease.InOutCirc).SetRelative(true).SetUpdate(true);
    }

    public void BossSliderSetDown()
    {
        bossSliderSet.gameObject.transform.DOMove(new Vector3(0, -0.37f, 0), 1).SetEase(Ease.Linear).OnComplete(SliderReset).SetRelative(true).SetUpdate(true);

        timeLabel.gameObject.SetActive(true);
    }

    void SliderReset()
    {
        bossEnergySlider.value = 1;
        timeRemainSlider.value = 1;

        // This is the fight-timer field, not the local counter inside BossCallTime.
        currentTime = 0;

        bossEnergyLabel.text = GetCommaText(bossNowEnergy);
    }

    public void BossDefenseTimeStart()
    {
        bossTimeCoroutine = BossDefenseTimeReduce();

        StartCoroutine(bossTimeCoroutine);
    }

    IEnumerator BossDefenseTimeReduce()
    {
        while (true)
        {
            if (bossDefenseCondition == "play")
            {
                yield return new WaitForSecondsRealtime(1f);

                currentTime++;
                // A 20-second fight. After tick n the slider is 1 - n/20, so tick 5 gives 0.75.
                // Tick 21 is a fail.
                if (currentTime < 21)
                {
                    float sliderValue = 1f - currentTime / 20f;
                    timeRemainSlider.value = sliderValue;
                }
                else
                {
                    BossDefenseFail();
                    break;
                }
            }
        }
    }

    void BossDefenseWin()
    {
        bossDefenseCondition = "stop";

        navigationManagerScript.BgmPlay();

        // Stopping the timer prevents a fail from following a win.
        StopCoroutine(bossTimeCoroutine);

        bossmobControlScript.BossDead();

        BossSliderSetDown();

        // Resets the saved countdown so the next boss waits the full 600 seconds.
        StatController.instance.SetPrefs("bossCallTimeNow", 0);

        BossClearReward();
    }

    void BossDefenseFail()
    {
        bossDefenseCondition = "stop";

        navigationManagerScript.BgmPlay();

        StopCoroutine(bossTimeCoroutine);

        bossmobControlScript.BossOut();

        BossSliderSetDown();

        StatController.instance.SetPrefs("bossCallTimeNow", 0);

        // A failed fight still pays 100 meats.
        CoinManager.Instance.AddMeats(100);
    }

    public String GetCommaText(long number)
    {
        // "#,0" adds group separators, so 1234567 becomes "1,234,567" in cultures that use commas.
        return String.Format("{0:#,0}", number);
    }

    public void CoinObjectStart(string rewardType)
    {
        GameObject sound_c = GameObject.FindGameObjectWithTag("mon");

        rewardCount = 0;

        rewardTypeName = rewardType;

        StartCoroutine(CoinObjectAction());
    }

    /// <summary>
    /// Spawns 15 reward objects, one every 0.01 seconds of realtime. Each pass starts the next one.
    /// CoinObjectStart resets rewardCount.
    /// </summary>
    IEnumerator CoinObjectAction()
    {
        Vector3 effectPosition = new Vector3(0, -3.5f, 0);

        if (rewardTypeName == "meat")
        {
            Instantiate(meatObject, effectPosition, Quaternion.identity);
        }
        else
        {
            Instantiate(rubyObject, effectPosition, Quaternion.identity);
        }

        rewardCount++;

        yield return new WaitForSecondsRealtime(0.01f);

        if (rewardCount < 15)
        {
            StartCoroutine(CoinObjectAction());
        }
    }

    public void BossClearReward()
    {
        // "bossClear" holds the highest 1-based boss number beaten and is only ever raised.
        if (bossClearLevel < nowBossNum + 1)
        {
            StatController.instance.SetPrefs("bossClear", (nowBossNum + 1));
        }

        var bossLevel = nowBossNum + 1;
        var bossKillTemp = StatController.instance.GetPrefsInt("bossKill" + bossLevel.ToString());
        var bossKill = bossKillTemp + 1;
        StatController.instance.SetPrefs("bossKill" + bossLevel.ToString(), bossKill);

        var rewardLevelTemp = StatController.instance.GetPrefsInt("bossReward" + bossLevel.ToString());

        // Milestone rewards pay once each and in order, since each tier needs the previous one:
        // kill 1 pays 20 rubies, kill 40 pays 200, kill 100 pays 1000, kill 500 pays 2000. Other
        // kills pay 200 meats.
        if (rewardLevelTemp == 3 && bossKill >= 500)
        {
            StatController.instance.SetPrefs("bossReward" + bossLevel.ToString(), 4);
            CoinManager.Instance.AddRubys(2000);
            CoinObjectStart("ruby");
        }
        else if (rewardLevelTemp == 2 && bossKill >= 100)
        {
            StatController.instance.SetPrefs("bossReward" + bossLevel.ToString(), 3);
            CoinManager.Instance.AddRubys(1000);
            CoinObjectStart("ruby");
        }
        else if (rewardLevelTemp == 1 && bossKill >= 40)
        {
            StatController.instance.SetPrefs("bossReward" + bossLevel.ToString(), 2);
            CoinManager.Instance.AddRubys(200);
            CoinObjectStart("ruby");
        }
        else if (rewardLevelTemp == 0 && bossKill >= 1)
        {
            StatController.instance.SetPrefs("bossReward" + bossLevel.ToString(), 1);
            CoinManager.Instance.AddRubys(20);
            CoinObjectStart("ruby");
        }
        else
        {
            CoinManager.Instance.AddMeats(200);
            CoinObjectStart("meat");
        }

        // Stones are paid on every win.
        CoinManager.Instance.AddStones(5);
    }

    public void BossCallManager()
    {
        bossClearLevel = StatController.instance.GetPrefsInt("bossClear");

        // Picks a random index among bosses already cleared, from 0 to bossClearLevel-1. When
        // bossClearLevel is 0, Range(0, 0) returns 0.
        nowBossNum = UnityEngine.Random.Range(0, bossClearLevel);

        BossStatSetting(nowBossNum);

        bossCallBasicCououtine = BossCallAction();
        // Created here but started inside BossCallAction. The references are kept so
        // BossCallByRuby can stop both.
        bossCallTimeCououtine = BossCallTime(bossCallTimeMax);

        StartCoroutine(bossCallBasicCououtine);

        timeLabel.gameObject.SetActive(true);
    }

    public void BossCallByRuby(int boss)
    {
        // Skips the countdown and immediately spawns the chosen boss instead of the random one.
        StopCoroutine(bossCallBasicCououtine);

        StopCoroutine(bossCallTimeCououtine);

        BossStatSetting(boss);

        BossmobInstantiate();
    }

    IEnumerator BossCallAction()
    {
        while (true)
        {
            bossCallTimeNow = StatController.instance.GetPrefsInt("bossCallTimeNow");

            StartCoroutine(bossCallTimeCououtine);
            // Waits out the rest of the saved countdown. For example, a saved 450 means a
            // 150-second wait.
            yield return new WaitForSecondsRealtime(bossCallTimeMax - bossCallTimeNow);

            BossmobInstantiate();
            break;
        }
    }

    public IEnumerator BossCallTime(int maxTime)
    {
        int currentTime = StatController.instance.GetPrefsInt("bossCallTimeNow");

        while (currentTime < maxTime)
        {
            yield return new WaitForSecondsRealtime(1f);
            currentTime++;

            // Progress is saved every second so the countdown resumes after a restart.
            StatController.instance.SetPrefs("bossCallTimeNow", currentTime);

            // Integer math reduces this to bossCallTimeMax - currentTime. For example, 450 leaves
            // 150, shown as "02:30".
            var imsiTime = bossCallTimeMax - bossCallTimeMax * currentTime / bossCallTimeMax;

            float minute = Mathf.FloorToInt(imsiTime / 60);
            float second = imsiTime % 60;

            timeLabel.text = string.Format("{0:00}:{1:00}", minute, second);
            timeLabel2.text = string.Format("{0:00}:{1:00}", minute, second);

            if (bossCallCondition == "yes")
            {
                Debug.Log("Defense mode!!!");
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
