/*
 * Spawns monster, attack-monster and boss waves under one shared parent object, counts down the
 * monsters left until the stage is cleared, turns table rows into per-stage stat arrays and spawns
 * bursts of reward pickups. Start loads every stat table from CsvLoader into long arrays. The
 * three stat-setting methods later read those arrays at the current stage divided by 10 and scale
 * the values by percentages from NinjaInfoManager.Instance.magicFinalStat. SoulRewardCheck fills
 * soulReward_gold and soulReward_meat, which the stat methods add into rewards, so soul bonuses
 * count only after it has run. Each spawn coroutine resets monsterAmountNow, which
 * MonsterAmountCheck counts down for each defeated monster.
 */
using UnityEngine;
using System.Collections;

public class MonsterManager : MonoBehaviour {

    public GameObject[] basicMonsterSet;      // 기본몬스터 세트
    public GameObject[] attackMonsterSet;     // 공격몬스터 세트
    public GameObject[] bossMonsterSet;       // 보스몬스터 세트

    public GameObject[] monsterDamageEffect;   // 몬스터 데미지 이펙트

    public GameObject monsterGroup;            // 몬스터 부모(그룹)
    public GameObject[] monsterSet;            // 몹 랜덤 세트

    public GameObject monsterAttackObject;     // 몬스터 어택 오브젝트

    public GameObject[] bossCharacterSet;      // 보스 몬스터 세트
    public GameObject[] finalBossCharacterSet; // 파이널보스 세트
    public GameObject[] bossAttackEffect;      // 보스 어택 이펙트

    private int monsterAmountTotal;            // 토탈몹
    /// <summary>
    /// Set to the wave size by each spawn coroutine and lowered by one on each MonsterAmountCheck
    /// call; once it is 1 or less, the next call reports the stage clear instead.
    /// </summary>
    public int monsterAmountNow;               // 지금몹

    //몬스터 관련 수치들
    public long[] monPowerNum;                 // 몬스터 공격력
    public long[] monSpeedNum;                 // 몬스터 공격속도
    public long[] monEnergyNum;                // 몬스터 체력
    public long[] monRewardNum;                // 던전 클리어 보상

    public long[] bossPowerNum;                // 보스몹 공격력
    public long[] bossSpeedNum;                // 보스몹 공격속도
    public long[] bossEnergyNum;               // 보스몹 체력
    public long[] bossRubyNum;                 // 보스몹 클리어 보상(루비)
    public long[] bossGoldNum;                 // 보스몹 클리어 보상(골드)

    public long[] finalBossPowerNum;           // 파이널 보스몹 공격력
    public long[] finalBossSpeedNum;           // 파이널 보스몹 공격속도
    public long[] finalBossEnergyNum;          // 파이널 보스몹 체력
    public long[] finalBossRubyNum;            // 파이널 보스 루비
    public long[] finalBossGoldNum;            // 파이널 보스 골드

    /// <summary>
    /// Index into finalBossCharacterSet, derived from DefenseStageManager.finalBossNum by folding
    /// its number ranges back to start at 0.
    /// </summary>
    private int targetFinalBossNum;            // 파이널 보스 타겟번호

    public GameObject rubyObject;              // 루비 오브젝트
    public GameObject meatObject;              // 고기 오브젝트
    public GameObject goldObject;              // 골드 오브젝트

    /// <summary>
    /// Shared by both reward-burst coroutines; each spawned pickup adds one, and the burst stops at
    /// 15.
    /// </summary>
    private int rewardCount;                   // 루비 카운트

    private float bossPositionX;               // 보스 X위치
    private float bossPositionY;               // 보스 Y위치

    private string rewardTypeName;              // 루비타입명
    /// <summary>
    /// Fixed spawn point for gift rewards, set in CoinObjectStartGift.
    /// </summary>
    private float gPositionX;
    private float gPositionY;

    /// <summary>
    /// Sums filled by SoulRewardCheck; they keep their last values until it runs again and are
    /// added to rewards in the stat methods.
    /// </summary>
    private long soulReward_gold;               // 소울쿠로 추가되는 골드량
    private long soulReward_meat;               // 소울쿠로 추가되는 고기량

    public GameObject criticalIcon;             // 크리티컬 아이콘

    //외부 스크립트 사용
    private DefenseStageManager defenseStageManagerScript;

    /// <summary>
    /// Runs before Start, so defenseStageManagerScript is ready when CsvDataLoad reads it; Find
    /// returns null if no object named DefenseStageManager exists, and this line then throws.
    /// </summary>
    void Awake()
    {
        //외부 스크립트 가져오기
        defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
    }

    void Start()
    {
        // The stat arrays are filled only here, so the stat-setting methods depend on Start having
        // run first.
        CsvDataLoad();
    }

    //데이터 셋팅
    public void CsvDataLoad()
    {
        // 몬스터 공격력
        monPowerNum = new long[CsvLoader.Instance.monData.Count];
        // Each monData row gives one entry to every stat array, so row n holds the values for
        // stages 10n to 10n+9 as MonsterStatSetting reads them.
        for (int monCountNum = 0; monCountNum < CsvLoader.Instance.monData.Count; monCountNum++)
        {
            // Int64.Parse throws on an empty or non-numeric cell, which stops the rest of the
            // load.
            monPowerNum[monCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[monCountNum]["MonPower"].ToString());
        }

        // 몬스터 지구력
        monEnergyNum = new long[CsvLoader.Instance.monData.Count];
        for (int monCountNum = 0; monCountNum < CsvLoader.Instance.monData.Count; monCountNum++)
        {
            monEnergyNum[monCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[monCountNum]["MonEnergy"].ToString());
        }

        // 몬스터 스피드
        monSpeedNum = new long[CsvLoader.Instance.monData.Count];
        for (int monCountNum = 0; monCountNum < CsvLoader.Instance.monData.Count; monCountNum++)
        {
            monSpeedNum[monCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[monCountNum]["MonSpeed"].ToString());
        }

        // 보상
        monRewardNum = new long[CsvLoader.Instance.monData.Count];
        for (int monCountNum = 0; monCountNum < CsvLoader.Instance.monData.Count; monCountNum++)
        {
            monRewardNum[monCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[monCountNum]["MonReward"].ToString());
        }

        //보스몬스터 초기화(몬스터 10으로 나누어야 보스 갯수 정확히 나옴)
        int bossArrayAmount = defenseStageManagerScript.maxStageNum / 10;

        // 보스몹 공격력
        bossPowerNum = new long[CsvLoader.Instance.monData.Count];
        // Boss arrays are also sized by the monData rows and read from the same rows' Boss
        // columns, so boss stats use the same stage/10 indexing.
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.monData.Count; bossCountNum++)
        {
            bossPowerNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[bossCountNum]["BossPower"].ToString());
        }

        // 보스몹 지구력
        bossEnergyNum = new long[CsvLoader.Instance.monData.Count];
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.monData.Count; bossCountNum++)
        {
            bossEnergyNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[bossCountNum]["BossEnergy"].ToString());
        }

        // 보스몹 스피드
        bossSpeedNum = new long[CsvLoader.Instance.monData.Count];
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.monData.Count; bossCountNum++)
        {
            bossSpeedNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[bossCountNum]["BossSpeed"].ToString());
        }

        // 보스몹 보상(루비)
        bossRubyNum = new long[CsvLoader.Instance.monData.Count];
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.monData.Count; bossCountNum++)
        {
            bossRubyNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[bossCountNum]["BossRuby"].ToString());
        }

        // 보스몹 보상(골드)
        bossGoldNum = new long[CsvLoader.Instance.monData.Count];
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.monData.Count; bossCountNum++)
        {
            bossGoldNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.monData[bossCountNum]["BossGold"].ToString());
        }

        //파이널보스 초기화
        int finalBossTableLength = CsvLoader.Instance.finalBossData.Count;

        // 파이널보스몹 공격력
        finalBossPowerNum = new long[CsvLoader.Instance.finalBossData.Count];
        // Final boss arrays come from a separate table and are indexed directly by the number
        // passed to FinalBossStatSetting, not by stage.
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.finalBossData.Count; bossCountNum++)
        {
            finalBossPowerNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.finalBossData[bossCountNum]["FBPower"].ToString());
        }

        // 파이널보스몹 지구력
        finalBossEnergyNum = new long[CsvLoader.Instance.finalBossData.Count];
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.finalBossData.Count; bossCountNum++)
        {
            finalBossEnergyNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.finalBossData[bossCountNum]["FBEnergy"].ToString());
        }

        // 파이널보스몹 스피드
        finalBossSpeedNum = new long[CsvLoader.Instance.finalBossData.Count];
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.finalBossData.Count; bossCountNum++)
        {
            finalBossSpeedNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.finalBossData[bossCountNum]["FBSpeed"].ToString());
        }

        // 파이널보스몹 보상(루비)
        finalBossRubyNum = new long[CsvLoader.Instance.finalBossData.Count];
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.finalBossData.Count; bossCountNum++)
        {
            finalBossRubyNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.finalBossData[bossCountNum]["FBRuby"].ToString());
        }

        // 파이널보스몹 보상(골드)
        finalBossGoldNum = new long[CsvLoader.Instance.finalBossData.Count];
        for (int bossCountNum = 0; bossCountNum < CsvLoader.Instance.finalBossData.Count; bossCountNum++)
        {
            finalBossGoldNum[bossCountNum] = System.Int64.Parse(CsvLoader.Instance.finalBossData[bossCountNum]["FBGold"].ToString());
        }
    }

    //----------------------------------------------- 몬스터 생성 관련--------------------------------------------------

    //일반몹 생성
    public void BasicMonsterInstantiate(int monAmount)
    {
        // Returns at once; the monsters appear over time while the coroutine runs.
        StartCoroutine(BasicMonsterWaveSetting(monAmount));
    }

    //일반몹 웨이브 셋팅
    IEnumerator BasicMonsterWaveSetting(int monAmount)
    {
        // Overwrites the counters even if an earlier wave is still spawning, so only the latest
        // wave's size is tracked.
        monsterAmountTotal = monAmount;
        monsterAmountNow = monsterAmountTotal;

        int count = 0;

        // Because this is a do-while loop, at least one monster spawns even when monAmount is 0 or
        // less.
        do
        {
            // The int overload of Random.Range excludes its maximum, so the index always falls
            // inside basicMonsterSet.
            int monCountRandom = Random.Range(0, basicMonsterSet.Length);
            float randomPositionX = Random.Range(4.4f, 4.6f);
            float randomPositionY = Random.Range(3.3f, 3.8f);
            Vector3 MonsterPosition = new Vector3(randomPositionX, randomPositionY, 0.0f);

            GameObject monObj = Instantiate(basicMonsterSet[monCountRandom]) as GameObject;
            monObj.transform.parent = monsterGroup.transform;
            monObj.transform.localPosition = MonsterPosition;
            // The negative X scale mirrors the prefab horizontally.
            monObj.transform.localScale = new Vector3(-1.0f, 1.0f, 0);
            count++;
            // Basic spawns are 0.1 to 1.5 seconds apart, so a wave of 10 takes roughly 1 to 15
            // seconds to finish.
            float randomTime = Random.Range(0.1f, 1.5f);
            yield return new WaitForSeconds(randomTime);  //생성후 을 기다리기
        }
        while (count < monAmount);
    }


    //공격몹 생성
    public void AttackMonsterInstantiate(int monAmount)
    {
        StartCoroutine(AttackMonsterWaveSetting(monAmount));
    }

    //공격몹 웨이브 셋팅
    IEnumerator AttackMonsterWaveSetting(int monAmount)
    {
        monsterAmountTotal = monAmount;
        monsterAmountNow = monsterAmountTotal;

        int count = 0;

        do
        {
            int monCountRandom = Random.Range(0, attackMonsterSet.Length);
            // Attack monsters spawn across a wider X band (1.0 to 3.1) than basic ones and arrive
            // 0.1 to 0.2 seconds apart.
            float randomPositionX = Random.Range(1.0f, 3.1f);
            float randomPositionY = Random.Range(3.2f, 3.7f);
            Vector3 MonsterPosition = new Vector3(randomPositionX, randomPositionY, 0.0f);

            GameObject monObj = Instantiate(attackMonsterSet[monCountRandom]) as GameObject;
            monObj.transform.parent = monsterGroup.transform;
            monObj.transform.localPosition = MonsterPosition;
            monObj.transform.localScale = new Vector3(-1.0f, 1.0f, 0);
            count++;
            float randomTime = Random.Range(0.1f, 0.2f);
            yield return new WaitForSeconds(randomTime);  //생성후 을 기다리기
        }
        while (count < monAmount);
    }


    //보스몹 생성
    public void BossInstantiate(int bossAmount)
    {
        StartCoroutine(BossStageSetting(bossAmount));
    }

    //보스 웨이브 셋팅
    IEnumerator BossStageSetting(int bossAmount)
    {
        monsterAmountTotal = bossAmount;
        monsterAmountNow = monsterAmountTotal;

        int count = 0;

        do
        {
            // A new index is drawn on every pass, but only the "boss" branch uses it; the final
            // boss picks its prefab from finalBossNum.
            int monCountRandom = Random.Range(0, bossCharacterSet.Length);

            //몬스터 위치 셋팅
            Vector3 MonsterPosition;

            // Prefabs at indexes 1, 2 and 4 are placed higher (Y 3.9) than the rest (Y 3.6).
            if (monCountRandom == 1 || monCountRandom == 2 || monCountRandom == 4)
            {
                MonsterPosition = new Vector3(4.8f, 3.9f, 0.0f);
            }
            else
            {
                MonsterPosition = new Vector3(4.8f, 3.6f, 0.0f);
            }

            // If stageBattleType is neither "boss" nor "finalboss", nothing spawns, yet count
            // still advances and monsterAmountNow still holds bossAmount.
            if (defenseStageManagerScript.stageBattleType == "boss")
            {
                GameObject monObj = Instantiate(bossCharacterSet[monCountRandom]) as GameObject;
                monObj.transform.parent = monsterGroup.transform;
                monObj.transform.localPosition = MonsterPosition;
                monObj.transform.localScale = new Vector3(-1.0f, 1.0f, 0);
            }
            else if (defenseStageManagerScript.stageBattleType == "finalboss")
            {
                // Final bosses use one fixed position, whatever the random index was.
                MonsterPosition = new Vector3(4.8f, 3.8f, 0.0f);

                //파이널보스타겟팅 설정
                if (defenseStageManagerScript.finalBossNum > 17 && defenseStageManagerScript.finalBossNum <= 35)
                {
                    // finalBossNum values 18 to 35 map to 0 to 17; for example, 20 gives 2.
                    targetFinalBossNum = defenseStageManagerScript.finalBossNum - 18;
                }
                else if (defenseStageManagerScript.finalBossNum > 35)
                {
                    // Numbers above 35 drop by 36, so 40 gives 4; the result must stay below
                    // finalBossCharacterSet.Length.
                    targetFinalBossNum = defenseStageManagerScript.finalBossNum - 36;
                }
                else
                {
                    // Numbers 17 and below are used as they are.
                    targetFinalBossNum = defenseStageManagerScript.finalBossNum;
                }

                GameObject monObj = Instantiate(finalBossCharacterSet[targetFinalBossNum]) as GameObject;
                monObj.transform.parent = monsterGroup.transform;
                monObj.transform.localPosition = MonsterPosition;
                monObj.transform.localScale = new Vector3(-1.0f, 1.0f, 0);

            }

            count++;
            float randomTime = Random.Range(0.1f, 0.2f);
            yield return new WaitForSeconds(randomTime);  //생성후 을 기다리기
        }
        while (count < bossAmount);
    }


    //------------------------------------------------ 몹 소멸 --------------------------------------------------------

    //몬스터 소멸시 클리어 적인지 확인 하기
    public void MonsterAmountCheck()
    {
        // The call for the final monster does not decrement; with a wave of 3, two calls take the
        // count from 3 to 1 and the third call triggers StageClearCheck.
        if (monsterAmountNow <= 1)
        {
            // Outside "play" mode, the last defeat neither reports a clear nor changes the count.
            if (defenseStageManagerScript.defensePlayMode == "play")
            {
                // 여기서 스테이지 클리어 체크
                defenseStageManagerScript.StageClearCheck("clear");
            }
        }
        else
        {
            monsterAmountNow--;
        }
    }


    //------------------------------------------------ 몹 스텟 셋팅 ---------------------------------------------------

    //몬스터 스텟 셋팅
    public long[] MonsterStatSetting(string monType)
    {
        //배열 초기화
        long[] arrayReset = new long[5];

        //배열의 10으로 나눠진 값만 필요
        int monArrayAmount = defenseStageManagerScript.stageNumNow/10;

        //현재 스테이지 값
        int monNowStageAmount = defenseStageManagerScript.stageNumNow;

        // stageNumNow / 10 is integer division, so stage 25 reads row 2; a stage whose row index
        // reaches monData.Count throws IndexOutOfRangeException.
        arrayReset[0] = monPowerNum[monArrayAmount];        //공격력
        arrayReset[1] = monSpeedNum[monArrayAmount];        //공격속도

        //몹 체력 계산식
        long monEnergy = monEnergyNum[monArrayAmount];
        // Energy is cut by magicFinalStat[5] percent; energy 1000 with a stat of 10 gives 1000 -
        // 100 = 900, and the cast truncates toward zero.
        arrayReset[2] = (long)(monEnergy - (monEnergy * ((float)NinjaInfoManager.Instance.magicFinalStat[5] * (float)0.01)));

        //몹 보상 골드 계산식(발자국 4)
        long monGold = monRewardNum[monArrayAmount] + soulReward_gold;
        // Gold is the row reward plus soul gold, raised by magicFinalStat[2] percent, plus 1; a
        // reward of 50, soul gold of 10 and a stat of 20 give 60 + 12 + 1 = 73.
        arrayReset[3] = (long)(monGold + (monGold * ((float)NinjaInfoManager.Instance.magicFinalStat[2] * (float)0.01)) + (float)1);

        //고기 보상 계산식 셋팅
        long range = Random.Range(15, 40); //15-40사이의 난수 발생
        long monMeat = range + soulReward_meat;

        // Meat starts from a random 15 to 39 (int Random.Range excludes 40) plus soul meat, then
        // magicFinalStat[3] percent and 1 are added; 30 with a stat of 10 gives 30 + 3 + 1 = 34.
        arrayReset[4] = (long)(monMeat + (monMeat * ((float)NinjaInfoManager.Instance.magicFinalStat[3] * (float)0.01)) + (float)1);

        return arrayReset;
    }


    //보스몬스터 스텟 셋팅
    public long[] BossStatSetting(string bossType)
    {
        // Slots are 0 power, 1 speed, 2 energy, 3 ruby and 4 gold, filled in that order below.
        long[] arrayReset = new long[5];

        //배열의 10으로 나눠진 값만 필요
        int monArrayAmount = defenseStageManagerScript.stageNumNow/10;

        //현재 스테이지 값
        int monNowStageAmount = defenseStageManagerScript.stageNumNow;

        arrayReset[0] = bossPowerNum[monArrayAmount];    //공격력
        arrayReset[1] = bossSpeedNum[monArrayAmount];    //공격속도

        //체력 계산식(마성의힘 6번)
        long bossEnergy = bossEnergyNum[monArrayAmount];

        // Same energy reduction as for normal monsters, but using magicFinalStat[6].
        arrayReset[2] = (long)(bossEnergy - (bossEnergy * ((float)NinjaInfoManager.Instance.magicFinalStat[6] * (float)0.01)));

        //다음 스텟 계산(루비량)
        long bossRuby = bossRubyNum[monArrayAmount];
        // Ruby is the table value plus magicFinalStat[4] percent, plus 1; 10 rubies with a stat of
        // 21 give 10 + 2.1 + 1 = 13.1, stored as 13.
        arrayReset[3] = (long)(bossRuby + (bossRuby * ((float)NinjaInfoManager.Instance.magicFinalStat[4] * (float)0.01)) + 1.0f);  //루비곱: +21%(마성의힘 5번)


        //다음 스텟 계산(골드량)
        long bossGold = bossGoldNum[monArrayAmount] + soulReward_meat;
        
        // Slot 4 adds soulReward_meat to the table gold and scales the sum by magicFinalStat[3].
        arrayReset[4] = (long)(bossGold + (bossGold * ((float)NinjaInfoManager.Instance.magicFinalStat[3] * (float)0.01)) + 1); //고기곱 전용의 발자국(마성의힘 7번)

        return arrayReset;
    }



    //파이널 보스몬스터 스텟 셋팅
    public long[] FinalBossStatSetting(int bossnum)
    {
        // bossnum indexes the final boss arrays directly and must be below their length.
        long[] arrayReset = new long[5];          //마지막 5는 표시하지 않고 끝나기 때문에 0~4까지로 한다.

        //bossnum = 고유번호로 (18-35번까지는 1지역, 36번-53번까지는 2지역)
        //배열을 만들때도 18-35번을 배열 0번부터 만들도록 한다.
        arrayReset[0] = finalBossPowerNum[bossnum];    //공격력
        arrayReset[1] = finalBossSpeedNum[bossnum];    //공격속도

        //체력 계산식(마성의힘 6번)
        long bossEnergy = finalBossEnergyNum[bossnum];

        // Uses the same energy, ruby and gold formulas as BossStatSetting, applied to the final
        // boss table row.
        arrayReset[2] = (long)(bossEnergy - (bossEnergy * ((float)NinjaInfoManager.Instance.magicFinalStat[6] * (float)0.01)));
        
        //다음 스텟 계산(루비량)
        long bossRuby = finalBossRubyNum[bossnum];
        arrayReset[3] = (long)(bossRuby + (bossRuby*((float)NinjaInfoManager.Instance.magicFinalStat[4] * (float)0.01)) + 1.0f);  //루비곱 증폭  +21%(마성의힘 5번)

        //다음 스텟 계산(골드량)
        long bossGold = finalBossGoldNum[bossnum] + soulReward_meat;
        
        arrayReset[4] = (long)(bossGold + (bossGold*((float)NinjaInfoManager.Instance.magicFinalStat[3] * (float)0.01)) + 1); //고기곱 증폭(마성의힘 7번)

        return arrayReset;

    }

    //---------------------------------------------------- 보상 획득 생성 -------------------------------------------

    //몬스터 위치에 보상 오브젝트 생성
    public void CoinObjectStart(string rewardType)
    {
        //생성된 타겟 몬스터의 위치를 받아온다.
        GameObject monObject = GameObject.FindGameObjectWithTag("mon");
               
        // The position is captured once, so every pickup in the burst appears where the monster
        // stood at this call, even if it later moves or is destroyed; FindGameObjectWithTag
        // returns null when no "mon" object exists, and this line then throws.
        bossPositionX = monObject.transform.position.x;
        bossPositionY = monObject.transform.position.y;
      

        // Resetting the shared counter means that a new call while a burst is running also
        // restarts the count for the running chain.
        rewardCount = 0;

        rewardTypeName = rewardType;

        StartCoroutine(CoinObjectAction());
    }

    /// <summary>
    /// Each pass spawns one pickup, waits, then starts a fresh copy of itself until 15 have
    /// spawned; 0.005 seconds is shorter than a frame, so pickups arrive about one per frame.
    /// </summary>
    IEnumerator CoinObjectAction()
    {
        //몬스터의 위치에 코인 오브젝트 instantiate
        Vector3 effectPosition = new Vector3(bossPositionX, bossPositionY, 0.0f);

        //이펙트의 카운트가 15회 까지 발생하도록 한다.
        if (rewardTypeName == "meat")
        {
            Instantiate(meatObject, effectPosition, Quaternion.identity);
        }
        else
        {
            // Any type other than "meat" spawns ruby here.
            Instantiate(rubyObject, effectPosition, Quaternion.identity);
        }

        rewardCount++;

        yield return new WaitForSeconds(0.005f);

        if (rewardCount < 15)
        {
            StartCoroutine(CoinObjectAction());
        }
    }

    //선물(리프레시 박스 등) 시전시 보상 등장
    public void CoinObjectStartGift(string rewardType)
    {
        // Gift pickups always appear at the fixed point (2.0, 5.2) rather than at a monster's
        // position.
        gPositionX = 2.0f;
        gPositionY = 5.2f;

        rewardCount = 0;

        rewardTypeName = rewardType;

        StartCoroutine(CoinObjectActionGift());
    }

    /// <summary>
    /// Runs the same 15-step self-restarting chain as CoinObjectAction and shares rewardCount and
    /// rewardTypeName with it.
    /// </summary>
    IEnumerator CoinObjectActionGift()
    {
        //지정 위치에 코인 오브젝트 instantiate
        Vector3 effectPosition = new Vector3(gPositionX, gPositionY, 0.0f);

        //이펙트의 카운트가 15회 까지 발생하도록 한다.
        if (rewardTypeName == "meat")
        {
            Instantiate(meatObject, effectPosition, Quaternion.identity);
        }
        else
        {
            // Non-meat gifts spawn gold rather than ruby.
            Instantiate(goldObject, effectPosition, Quaternion.identity);
        }

        rewardCount++;

        yield return new WaitForSeconds(0.005f);

        if (rewardCount < 15)
        {
            StartCoroutine(CoinObjectActionGift());
        }
    }

    //현재 소울쿠로 적용되는 소울이 있는지 확인하기
    public void SoulRewardCheck()
    {
        // The totals restart from zero on each call, so repeated calls do not accumulate.
        soulReward_gold = 0;
        soulReward_meat = 0;

        //닌자 소울이 골드 주는것인지 확인하기
        for (int i = 0; i < 10; i++)
        {
            //소울 타입 확인(골드류)
            if (NinjaInfoManager.Instance.ninjaSoulTypeNum[i] == 3)
            {
                // All 10 ninja soul slots are scanned; type 3 adds to gold, type 4 adds to meat,
                // and any other type adds nothing.
                soulReward_gold = soulReward_gold + NinjaInfoManager.Instance.ninjaSoulAbilityNum[i];
            }

            //소울 타입 확인(고기류)
            if (NinjaInfoManager.Instance.ninjaSoulTypeNum[i] == 4)
            {
                soulReward_meat = soulReward_meat + NinjaInfoManager.Instance.ninjaSoulAbilityNum[i];
            }
        }



        //리더 용병 번호
        int heroPosition = NinjaInfoManager.Instance.leaderHeroNum;

        //리더 용병의 소울만 계산한다.
        if (heroPosition == 1)
        {
            // Only the leader hero's four soul slots count; a leaderHeroNum other than 1, 2 or 3
            // adds no hero souls.
            for (int i = 0; i < 4; i++)
            {
                //소울 타입 확인(골드류)
                if (NinjaInfoManager.Instance.heroSoulTypeNum1[i] == 3)
                {
                    soulReward_gold = soulReward_gold + NinjaInfoManager.Instance.heroSoulAbilityNum1[i];
                }

                //소울 타입 확인(고기류)
                if (NinjaInfoManager.Instance.heroSoulTypeNum1[i] == 4)
                {
                    soulReward_meat = soulReward_meat + NinjaInfoManager.Instance.heroSoulAbilityNum1[i];
                }
            }
        }
        else if (heroPosition == 2)
        {
            for (int i = 0; i < 4; i++)
            {
                //소울 타입 확인(골드류)
                if (NinjaInfoManager.Instance.heroSoulTypeNum2[i] == 3)
                {
                    soulReward_gold = soulReward_gold + NinjaInfoManager.Instance.heroSoulAbilityNum2[i];
                }

                //소울 타입 확인(고기류)
                if (NinjaInfoManager.Instance.heroSoulTypeNum2[i] == 4)
                {
                    soulReward_meat = soulReward_meat + NinjaInfoManager.Instance.heroSoulAbilityNum2[i];
                }
            }
        }
        else if (heroPosition == 3)
        {
            for (int i = 0; i < 4; i++)
            {
                //소울 타입 확인(골드류)
                if (NinjaInfoManager.Instance.heroSoulTypeNum3[i] == 3)
                {
                    soulReward_gold = soulReward_gold + NinjaInfoManager.Instance.heroSoulAbilityNum3[i];
                }

                //소울 타입 확인(고기류)
                if (NinjaInfoManager.Instance.heroSoulTypeNum3[i] == 4)
                {
                    soulReward_meat = soulReward_meat + NinjaInfoManager.Instance.heroSoulAbilityNum3[i];
                }
            }
        }
    }

    //---------------------------------------------- 업데이트 ------------------------------------------------

    void Update()
    {

    }
}
