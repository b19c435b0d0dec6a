/*
 * Runs one infinite-defense battle. It sets up the summon cap, the leaf currency and the wave
 * label, fills the hero and ninja summon lists one row per frame, and charges one leaf per scaled
 * second up to a cap. Id_NinjaListItem spends leaves and calls NinjaInstantiate, which places
 * ninjas under ninjaGroup and counts them against the cap. DefenseResultAction ends play by
 * stopping the leaf charge and sending hide messages to every monster, ninja and hero. The
 * speed-up buttons set Time.timeScale from stored preferences.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class InfiniteDefManager : MonoBehaviour
{

    public GameObject[] heroUnitObject;
    public GameObject[] ninjaUnitObject;
    public GameObject[] ninjaAttackObject;
    public GameObject[] ninjaAttackEffect;
    public GameObject[] heroAttackObject;
    public GameObject missEffectIcon;
    
    public UILabel monsterKillAmountLabel;
    public UILabel ninjaAmountLabel;
    public UILabel leafAmountLabel; //현재 보유 잎갯수 표시
    public UILabel waveNumLabel; //현재 진행중인 웨이브 넘버

    public int nowNinjaAmountNum; //현재 소환수 유닛 갯수
    public int maxNinjaAmountNum; //최대 소환수 유닛 갯수
   
    public int nowWaveNum;
    public int maxWaveNum;
   
    int monsterKillNum; //몬스터 사냥 횟수
    
    /// <summary>
    /// Holds "play" while the battle runs and "stop" after DefenseResultAction; summon clicks and
    /// the label refresh in Update act only on "play".
    /// </summary>
    public string defenseCondition; //경기 지속 유무 확인

    int rewardAmountNum; //지급 보상 보유량

    //히어로컨텐츠
    public UIGrid heroGridObject;
    public UIGrid ninjaGridObject;
    public GameObject heroListObject;
    public GameObject ninjaListObject;

    /// <summary>
    /// Set to "on" while LeafChargeAction runs and "off" once it stops at the cap; Id_NinjaListItem
    /// restarts charging when it sees "off".
    /// </summary>
    public string chargeCondition; //충전 가능여부 확인
    /// <summary>
    /// Holds the running charge coroutine so it can be stopped from inside itself and from
    /// DefenseResultAction; each StartLeafAction call replaces it.
    /// </summary>
    IEnumerator leafCououtine;

    public int nowLeafAmountNum; //현재 보유 잎갯수
    public int maxLeafAmountNum; //최대 보유 잎갯수


    GameObject monGroup;
    public GameObject ninjaGroup;
    public GameObject heroGroup;
    Vector3 NinjaPosition; //소환 포지션 설정
    Vector3 heroPosition; //소환 포지션 설정
    Vector3 skillEffectPosition; // 몬스터 스킬 이펙트 포지션

    public int monsterAmountNum;

    //드레곤 파이어 스킬
    int fireCountNum;
    public UILabel fireCountLabel;
    public GameObject dragonFireObject; //필살기 드레곤 부스트 파이어 이펙트

    //방어 결과 보상
    public GameObject defenseResultPopup;

    //스피드업 버튼
    public GameObject speedUpOnBt;
    public GameObject speedUpOffBt;
	
    //스피드업 상품 판매상태 불러오기
    int packageCheck;
	
    //스피드업 작동상태 확인
    int speedupOnOffCheck;
	
    //상품미구매시 알림 팝업
    public GameObject speedUpNoticePop;

    //돌아가기 팝업
    public GameObject exitPopUp;




    // Use this for initialization
	void Start () {
        
        // Both counts are set before nowNinjaAmountCheck so the first label reads "0/20".
        maxNinjaAmountNum = 20;
        nowNinjaAmountNum = 0;
        nowNinjaAmountCheck();

        // The battle begins with 70 of 500 leaves.
        maxLeafAmountNum = 500;
        nowLeafAmountNum = 70;

        leafAmountLabel.text = nowLeafAmountNum.ToString() + "/" + maxLeafAmountNum.ToString();

        // The wave total is the number of rows in the monster info table, so 30 rows show "0/30".
        maxWaveNum = CsvLoader.Instance.idmoninfoData.Count;
        nowWaveNum = 0;
        waveNumLabel.text = nowWaveNum.ToString() + "/" + maxWaveNum.ToString();

        StartLeafAction();
        StartCoroutine(HeroListInitialize());
        StartCoroutine(NinjaListInitialize());

        monsterAmountNum = 0;

        fireCountNum = 1;
        fireCountLabel.text = fireCountNum.ToString();

        defenseCondition = "play";

        //무한디펜스 스피드업 상태 불러오기
        CheckSpeedUp();
        
        //무한디펜스 서버전송 1회 작업
        NinjaInfoManager.Instance.iDefTicketUsed = 1;
        // Marks one played battle and one ticket used; Id_ServerManager reports these in the
        // lounge and then sets them back to 0.
        NinjaInfoManager.Instance.iDefPlayed = 1;

    }
    
    //무한디펜스 스피드업 상태 확인하는 함수
    void CheckSpeedUp()
    {
        //스피드업팩 상품판매 상태 확인
        packageCheck = StatController.instance.GetPrefsInt("SpeedItemActivation");
		
        //스피드업 가동상태 확인
        speedupOnOffCheck = StatController.instance.GetPrefsInt("idefSpeedUp");



        // Speed-up needs both the purchased pack flag and the saved toggle; if either is off the
        // game still runs at 1.8x.
        if (packageCheck == 1 && speedupOnOffCheck == 1)
        {
            speedUpOnBt.SetActive(true);
            speedUpOffBt.SetActive(false);
            // Time.timeScale also scales WaitForSeconds, so leaf charging speeds up too: at 3.0
            // one leaf arrives about every 0.33 real seconds, and at 1.8 about every 0.56.
            Time.timeScale = 3.0f;
        }
        else
        {
            speedUpOnBt.SetActive(false);
            speedUpOffBt.SetActive(true);
            Time.timeScale = 1.8f;
        }
    }

    //스피드업 버튼 On
    public void SpeedUpBtOn()
    {

        //스피드업팩 상품판매 상태 확인
        packageCheck = StatController.instance.GetPrefsInt("SpeedItemActivation");

        // Saving the toggle and then calling CheckSpeedUp applies the new speed at once. Without
        // the pack, only the notice popup opens and nothing is saved.
        if (packageCheck == 1)
        {
            //스피드업 활성화 상태 저장
            StatController.instance.SetPrefs("idefSpeedUp", 1);

            //스피드업 즉시반영
            CheckSpeedUp();
        }
        else
        {
            speedUpNoticePop.SetActive(true);
        }
        

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);


    }

    //스피드업 버튼 Off
    public void SpeedUpBtOff()
    {
        //스피드업 활성화 상태 저장
        StatController.instance.SetPrefs("idefSpeedUp", 0);

        //스피드업 즉시반영
        CheckSpeedUp();

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    //스피드업 상품판매 유무 체크
    public void SpeedUpNoticePopClose()
    {
        speedUpNoticePop.SetActive(false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }
    

    void ExitPopOpen()
    {
        exitPopUp.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
        
    }

    public void ExitPopClose()
    {
        exitPopUp.SetActive(false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public string GetCommaText(long number)
    {
        // '#,###' prints 0 as an empty string, which is why nowNinjaAmountCheck uses ToString for
        // values at or below 0.
        return string.Format("{0:#,###}", number);
    }
    
    public void StartLeafAction()
    {
        // Set before starting so list items do not start a second charge while this one runs.
        chargeCondition = "on";
        leafCououtine = LeafChargeAction();
        StartCoroutine(leafCououtine);
    }

    public IEnumerator LeafChargeAction()
    {
        // If started at or above the cap, the loop body never runs.
        while (nowLeafAmountNum < maxLeafAmountNum)
        {

            yield return new WaitForSeconds(1.0f);

            nowLeafAmountNum++;
            leafAmountLabel.text = nowLeafAmountNum.ToString() + "/" + maxLeafAmountNum.ToString();

            // Reaching the cap stops the coroutine and flags "off", so spending leaves later
            // restarts it.
            if (nowLeafAmountNum >= maxLeafAmountNum)
            {
                chargeCondition = "off";
                StopCoroutine(leafCououtine);
                break;
            }
        }

    }

    //히어로 프리팹 표시
    IEnumerator HeroListInitialize()
    {
        int count = 0;
        do
        {
            // Builds one row per frame, one for each hero table entry, with 1-based ids.
            GameObject slotItem = Instantiate(heroListObject) as GameObject;
            slotItem.transform.parent = heroGridObject.transform;
            slotItem.transform.localScale = Vector3.one;

            Id_HeroListItem id_HeroListItemScript = slotItem.GetComponent<Id_HeroListItem>();
            id_HeroListItemScript.heroIdNum = count + 1;

            count++;

            yield return null;
        } while (count < CsvLoader.Instance.heroData.Count);


        heroGridObject.Reposition();

    }

    //닌자 프리팹 표시
    IEnumerator NinjaListInitialize()
    {
        int count = 0;
        do
        {
            // Rows stop at clearNinjaLevelNum, so only that many ninjas, counted from id 1, can be
            // summoned.
            GameObject slotItem = Instantiate(ninjaListObject) as GameObject;
            slotItem.transform.parent = ninjaGridObject.transform;
            slotItem.transform.localScale = Vector3.one;

            Id_NinjaListItem id_NinjaListItemScript = slotItem.GetComponent<Id_NinjaListItem>();
            id_NinjaListItemScript.ninjaIdNum = count + 1;

            count++;

            yield return null;
        } while (count < NinjaInfoManager.Instance.clearNinjaLevelNum);


        ninjaGridObject.Reposition();

    }

    public void NinjaInstantiate(int ninjaNum)
    {
        
        // Picks a random spot in ninjaGroup's local space, with x from -3.3 to 0.8 and y from 2.6
        // to 3.0.
        float locationX = Random.Range(-3.3f, 0.8f);
        float locationY = Random.Range(2.6f, 3.0f);
        NinjaPosition = new Vector3(locationX, locationY, 0);

        // ninjaNum is 1-based, so ninja 1 uses ninjaUnitObject[0].
        GameObject ninja = Instantiate(ninjaUnitObject[ninjaNum - 1]) as GameObject;
        ninja.transform.parent = ninjaGroup.transform;
        ninja.transform.localPosition = NinjaPosition;
        // The negative x scale mirrors the ninja horizontally; heroes keep a scale of +1.
        ninja.transform.localScale = new Vector3(-1.0f, 1.0f, 0.0f);
        // This count is checked against maxNinjaAmountNum by Id_NinjaListItem before summoning;
        // heroes are not counted.
        nowNinjaAmountNum++;

        SoundManager.Instance.PlaySound(SoundManager.Instance.ninja_spawn);

    }



    public void nowNinjaAmountCheck()
    {

        // Values of zero or less use ToString because GetCommaText would print 0 as an empty
        // string.
        if(NinjaInfoManager.Instance.iDefMonsterKillAmount <= 0)
        {
            monsterKillAmountLabel.text = NinjaInfoManager.Instance.iDefMonsterKillAmount.ToString();
        }
        else
        {
            monsterKillAmountLabel.text = GetCommaText(NinjaInfoManager.Instance.iDefMonsterKillAmount);
        }

        ninjaAmountLabel.text = nowNinjaAmountNum.ToString() + "/" + maxNinjaAmountNum.ToString();

    }




    public void HeroInstantiate(int heroNum)
    {
        
        float locationX = Random.Range(-2.4f, 0.5f);
        float locationY = Random.Range(3.0f, 3.4f);
        heroPosition = new Vector3(locationX, locationY, 0);

        // heroNum is 1-based, so hero 1 uses heroUnitObject[0].
        GameObject hero = Instantiate(heroUnitObject[heroNum - 1]) as GameObject;
        hero.transform.parent = heroGroup.transform;
        hero.transform.localPosition = heroPosition;
        hero.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);

        SoundManager.Instance.PlaySound(SoundManager.Instance.ninja_spawn);
    }

    
    
    //디펜스 정지 -> 일시정지 모드
    public void DefenseResultAction()
    {
        //방어 결과 오픈
        defenseResultPopup.SetActive(true);

        //잎사귀 코루틴을 종료(정지모드)
        StopCoroutine(leafCououtine);

        //모든 활동 종료
        defenseCondition = "stop";
        
        //몬스터 정지
        monGroup = GameObject.Find("monsterGroup");
        
        if (monGroup.transform.childCount > 0)
        {
            for (int i = 0; i < monGroup.transform.childCount; i++)
            {
                // Each child receives its hide message by method name through SendMessage.
                monGroup.transform.GetChild(i).gameObject.SendMessage("HideMonsters");
                
            }
        }

        //닌자 정지
        ninjaGroup = GameObject.Find("ninjaGroup");
        
        if (ninjaGroup.transform.childCount > 0)
        {
            for (int f = 0; f < ninjaGroup.transform.childCount; f++)
            {
                ninjaGroup.transform.GetChild(f).gameObject.SendMessage("HideNinja");
            }
        }

        //히어로 정지
        heroGroup = GameObject.Find("heroGroup");

        if (heroGroup.transform.childCount > 0)
        {
            for (int f = 0; f < heroGroup.transform.childCount; f++)
            {
                heroGroup.transform.GetChild(f).gameObject.SendMessage("HideHero");
            }
        }
    }

    public void BackToLounge()
    {
        SceneManager.LoadScene("ID_lounge");
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void NowWaveLabelRefresh()
    {
        waveNumLabel.text = nowWaveNum.ToString() + "/" + maxWaveNum.ToString();
    }

    //드레곤 부스트 파이어 스킬 필살기
    public void DragonFireRun()
    {
        // fireCountNum starts at 1, so the fire skill can be used once per battle.
        if(fireCountNum > 0)
        {
            fireCountNum--;
            fireCountLabel.text = fireCountNum.ToString();
            StartCoroutine(FireFallAni());
            SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
        }

    }

    IEnumerator FireFallAni()
    {

        // Damage is applied in a single pass after 1.5 seconds while the flames keep falling.
        StartCoroutine(MonsterSkillAttack());

        int count = 0;
        do
        {
            float randomPositionX = Random.Range(-3.0f, 4.0f);
            float randomPositionY = Random.Range(4.4f, 5.2f);
            Vector3 effectPosition = new Vector3(randomPositionX, randomPositionY, 0);

            int randomChoice = Random.Range(0, 2);
            


            // 25 flames fall in all, spaced 0.1 to 0.3 scaled seconds apart, so the shower lasts
            // about 2.5 to 7.5 scaled seconds.
            Instantiate(dragonFireObject, effectPosition, Quaternion.identity);

            count++;
            float randomTime = Random.Range(0.1f, 0.3f);
            yield return new WaitForSeconds(randomTime);
        } while (count < 25);

    }

    IEnumerator MonsterSkillAttack()
    {
        yield return new WaitForSeconds(1.5f);

        monGroup = GameObject.Find("monsterGroup");

        for(int i = 0; i < monGroup.transform.childCount; i++)
        {
            // Each monster present at this moment gets a MonReduceEnergy message with
            // 10,000,000,000 as a long; monsters spawned after this pass are not hit.
            monGroup.transform.GetChild(i).gameObject.SendMessage("MonReduceEnergy", 10000000000L);

        }
    }


    // Update is called once per frame
    void Update () {

        // Labels refresh only during play, so they freeze once the result popup opens.
        if (defenseCondition == "play")
        {
            nowNinjaAmountCheck();
        }
	    
        if(Input.GetKeyDown(KeyCode.Escape))        
        {
            // The Escape key only opens the exit popup; leaving happens through BackToLounge.
            ExitPopOpen();
        }
    
    }
    
}
