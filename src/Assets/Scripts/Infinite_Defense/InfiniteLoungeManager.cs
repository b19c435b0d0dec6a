/*
 * Manages the infinite-defense lounge screen. On Start it pays out the gold earned in the last
 * battle and switches the music. Every frame it rewrites the gold, meat, ruby and stone labels
 * from CoinManager. Its buttons switch between the ranking and guide panels or load the battle or
 * village scene. Id_ServerManager fills remainTicketNum and nowKillPoint from the server and then
 * calls PlayBtSelection to choose between the free and ruby play buttons.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine.SceneManagement;

public class InfiniteLoungeManager : MonoBehaviour
{

    //무한디펜스 플레이 버튼
    public GameObject playBtFree;
    public GameObject playBtRuby;
    public UILabel playRemainLabel;

    //포인트 라벨
    public UILabel goldLabel;
    public UILabel meatLabel;
    public UILabel rubyLabel;
    public UILabel stoneLabel;

    //티켓 갯수*레디스값 갱신
    public int remainTicketNum;
    //킬포인트*레디스값 갱신
    public int nowKillPoint;

    //랭킹,가이드 UI오픈
    public GameObject contents_Ranking;
    public GameObject contents_Guide;

    //내비게이션 bt 색상 변경
    public UISprite menu1Sprite;
    public UISprite menu2Sprite;


    // Use this for initialization
    void Start()
    {
        GoldRewardAction();
        BgmPlay();
    }

    public void BgmPlay()
    {

        // Stops whatever track is playing before starting the lounge track.
        BgmManager.Instance.Stop();
        BgmManager.Instance.PlayMusic(BgmManager.Instance.iDefBgm, true);
    }

    // 무한디펜스 준비후 획득한 화면표시 골드 지급합니다.
    void GoldRewardAction()
    {
        CoinManager.Instance.AddCoins(NinjaInfoManager.Instance.iDefReward);
        // The reward is set to 0 after paying so that entering the lounge again does not pay the
        // same gold twice.
        NinjaInfoManager.Instance.iDefReward = 0;
    }

    public void PlayBtSelection()
    {
        // Any remaining ticket shows the free button with the count out of 20, such as "3 / 20".
        // With none, only the ruby button shows and the label is left as it was.
        if (remainTicketNum >= 1)
        {
            playBtFree.SetActive(true);
            playBtRuby.SetActive(false);
            playRemainLabel.text = remainTicketNum.ToString() + " / 20";
        }

        else
        {
            playBtFree.SetActive(false);
            playBtRuby.SetActive(true);
        }
    }

    //랭킹보상 오픈
    public void RankingUIOpen()
    {
        contents_Ranking.SetActive(true);
        contents_Guide.SetActive(false);

        menu1Sprite.spriteName = "bt_arr_green";
        menu2Sprite.spriteName = "bt_arr_grey";

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    //가이드 오픈
    public void GuideUIOpen()
    {
        contents_Ranking.SetActive(false);
        contents_Guide.SetActive(true);

        menu1Sprite.spriteName = "bt_arr_grey";
        menu2Sprite.spriteName = "bt_arr_green";

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    //무한디펜스 시작
    public void GoInfiniteDefenseBattle()
    {
        SceneManager.LoadScene("ID_battle");
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    //무한디펜스 루비 10개 지불 시작
    public void GoInfiniteDefenseBattleForRuby()
    {
        // With fewer than 10 rubies nothing happens: no rubies are taken and no scene loads.
        if(CoinManager.Instance.Rubys >= 10)
        {
            CoinManager.Instance.RemoveRubys(10);
            SceneManager.LoadScene("ID_battle");
            SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
        }

        
    }

    //마을로 버튼 처리
    public void GoToVillage()
    {
        SceneManager.LoadScene("Village");
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    //포인트 라벨 갱신
    void RefreshPointLabel()
    {
        //골드 갱신
        long goldCoins = CoinManager.Instance.Coins;
        // '#,###' formats 0 as empty text, so amounts of zero or less use ToString to stay
        // visible; 0 shows "0" and 12345 shows "12,345".
        if (goldCoins <= 0)
        {
            goldLabel.text = goldCoins.ToString();
        }
        else
        {
            goldLabel.text = GetCommaText(goldCoins);
        }

        //고기 갱신
        long meatCoins = CoinManager.Instance.Meats;
        if (meatCoins <= 0)
        {
            meatLabel.text = meatCoins.ToString();
        }
        else
        {
            meatLabel.text = GetCommaText(meatCoins);
        }

        //루비 갱신
        long rubyCoins = CoinManager.Instance.Rubys;
        if (rubyCoins <= 0)
        {
            rubyLabel.text = rubyCoins.ToString();
        }
        else
        {
            rubyLabel.text = GetCommaText(rubyCoins);
        }

        //챠크라 피스 갱신
        long stoneCoins = CoinManager.Instance.Stones;
        if (stoneCoins <= 0)
        {
            stoneLabel.text = stoneCoins.ToString();
        }
        else
        {
            stoneLabel.text = GetCommaText(stoneCoins);
        }



    }

    public string GetCommaText(long number)
    {
        return string.Format("{0:#,###}", number);
    }


    // Update is called once per frame
    void Update()
    {

        // Runs every frame so that changes from rewards or ruby spending show up without a
        // separate refresh call.
        RefreshPointLabel();


        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // The Escape key leaves the lounge straight to the village scene.
            GoToVillage();
        }

    }

}
