/*
 * Runs the server side of the infinite-defense lounge as a chain of coroutines started from Start.
 * It reads the Google Play player id, uploads the hero team position, then reports the last
 * battle's play, ticket and kill counts. That reply starts the ranking download and the ranking
 * reward collection. The player id is kept in ID, and every request except the player-rank query
 * carries a Key that is an MD5 hex of ID between fixed text. Replies are plain text split on ';'
 * or '#', and the results go into InfiniteLoungeManager, NinjaInfoManager, CoinManager and the
 * ranking rows that read rankerInfo.
 */
using UnityEngine;
using System.Collections;

using CodeStage.AntiCheat.ObscuredTypes;
using SA.GooglePlay;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class Id_ServerManager : MonoBehaviour {
	
    //임시 ID, GID
    ObscuredString ID = string.Empty;
    /// <summary>
    /// Filled with the Android device id in GetAnroidID; the requests in this class send only ID.
    /// </summary>
    ObscuredString GID = string.Empty;

    int playTicket;

    public UIGrid gridObject;
    public GameObject rankingListItem;

    int myRankingNum;
    public UILabel myRankingNumLabel;

    InfiniteLoungeManager infiniteLoungeScript;

    //array 선언
    //랭킹 유저정보 
    public string[] rankerInfo;

    //md5 암호화 method
    public static string getMD5(string value)
    {
        UTF8Encoding utf8 = new UTF8Encoding();
        
        byte[] bytes = utf8.GetBytes(value);
        
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        
        byte[] hashBytes = md5.ComputeHash(bytes);
        
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each of the 16 hash bytes becomes two lowercase hex digits (0x0a becomes "0a"),
            // giving a 32-character string.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        
        return hashString.PadLeft(32, '0');
    }

    void Awake()
    {
        // Looked up in Awake so it is already set before Start's coroutines write remainTicketNum
        // and nowKillPoint and call PlayBtSelection.
        infiniteLoungeScript = GameObject.Find("InfiniteLoungeManager").GetComponent<InfiniteLoungeManager>();
    }

	void GetAnroidID()
	{   
		//구글 플레이 아이디 획득
		ID = GooglePlayManager.Instance.player.playerId;

		// Reaches the Android Secure settings through Unity's Java bridge, using the current
		// activity's content resolver, to read the android_id value.
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
		
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		GID = secure.CallStatic<string>("getString",contentResolver, "android_id");

	}

    // Use this for initialization
    void Start()
    {
        // ID has to be set before the upload, because every request below builds its URL and key
        // from it.
        GetAnroidID();
        StartCoroutine(IdefDataUpload());

    }

    IEnumerator IdefDataUpload()
    {
        int teamHeroNum = StatController.instance.GetPrefsInt("heroTeamPosition"); //히어로 팀 포지션
        
        // The type and ID are escaped with Uri.EscapeUriString; the team number is an int and
        // needs no escaping.
        string url = string.Format("http://raldavo.kr/Defense/heroevo2_infiniteDef.php?Type={0}&ID={1}&HeroTeamNum={2}&Key={3}",
                                       Uri.EscapeUriString("idefdata_upload"),
                                       Uri.EscapeUriString(ID),
                                       teamHeroNum,
                                       getMD5("raldavo" + ID + "infinite") );
        
        WWW www = new WWW(url);
        yield return www;

        // Both the insert and update replies mean the server holds this user, so either one
        // continues to the play report. Key errors and any other reply end the chain here, and no
        // ranking or reward is fetched.
        if (www.text == "insert_OK")
        {
            StartCoroutine(PlayDataControl());
        }

        else if(www.text == "update_OK")
        {
            StartCoroutine(PlayDataControl());
        }
        else if (www.text == "Key_Error")
        {
            Debug.Log("키 에러가 발생하였습니다.");
        }

        else
        {
            Debug.Log("무한디펜스 정보 업로드가 실패하였습니다.");
            
        }

    }     

    IEnumerator PlayDataControl()
    {
        int playCount = NinjaInfoManager.Instance.iDefPlayed;
        int ticketUsed = NinjaInfoManager.Instance.iDefTicketUsed;
        int killPoint = NinjaInfoManager.Instance.iDefMonsterKillAmount;

        //특별팩 구매시 킬포인트를 2 배수 적용 한다.
        int checkPvpSupport = StatController.instance.GetPrefsInt("SpecialPack4");
        // Example: 150 kills with the pack flag set are reported as 300.
        if (checkPvpSupport == 1)
        {
            killPoint = killPoint * 2;
        }

        string url = string.Format("http://raldavo.kr/Defense/heroevo2_infiniteDef.php?Type_IdefPlay={0}&ID={1}&PlayCount={2}&TicketUsed={3}&GetMonsterKill={4}&Key={5}",
                                 Uri.EscapeUriString("idefPlayData"),
                                 Uri.EscapeUriString(ID),
                                 playCount,
                                 ticketUsed,
                                 killPoint,
                                 getMD5("raldavo" + ID + "infinite"));

        WWW www = new WWW(url);
        yield return www;

        // UserData_NO and Key_Error do nothing here, but they still fall through to the counter
        // reset and the ranking and reward steps below.
        if (www.text == "UserData_NO")
        {
        }

        else if (www.text == "Key_Error")
        {
        }

        else if (www.text.Split(';').Length < 3)
        {
            // A reply with fewer than three fields stops the coroutine before the reset, so the
            // counters are kept and sent again with the next report.
            yield break;
        }

        else
        {
            string fullData = www.text;
            char key = ';';
            string[] splitData = fullData.Split(key);

            // The expected reply is nickname;remaining tickets;kill points.
            NinjaInfoManager.Instance.pvpNickNamePlayer = splitData[0];
            
            infiniteLoungeScript.remainTicketNum = int.Parse(splitData[1]);
            infiniteLoungeScript.nowKillPoint = int.Parse(splitData[2]);
            
        }

        //게임 정보 갱신 초기화
        NinjaInfoManager.Instance.iDefPlayed = 0;
        // Counters are zeroed after reporting so the same battle is not counted twice;
        // InfiniteDefManager sets played and ticket used back to 1 at the next battle.
        NinjaInfoManager.Instance.iDefMonsterKillAmount = 0;
        NinjaInfoManager.Instance.iDefTicketUsed = 0;
        
        //보상 랭킹 데이터 실행
        infiniteLoungeScript.PlayBtSelection();
        // The ranking and reward requests run as separate coroutines and can finish in either
        // order.
        RankingRefresh();
        StartCoroutine(RewardReceive());
        
    }

    public void RankingRefresh()
    {
        StartCoroutine(RankingReceive());
    }

    IEnumerator RankingReceive()
    {
        string url = string.Format("http://raldavo.kr/Defense/heroevo2_infiniteDef.php?Type_Ranking={0}&ID={1}&Key={2}",
                                Uri.EscapeUriString("idefranking_receive"),
                                Uri.EscapeUriString(ID),
                                getMD5("raldavo" + ID + "infinite"));

        WWW www = new WWW(url);
        yield return www;

        if (www.text == "Ranker_NO")
        {
            //랭킹 데이터 업로드가 없음
            yield break;
        }

        else if (www.text == "Key_Error")
        {
            yield break;
        }

        else
        {
            //구분자로 상수값 split 
            char key = '#';
            // Each '#'-separated entry is one ranker in the form nickname;kill points;team hero
            // number;rank, which Id_RankingListItem parses.
            rankerInfo = www.text.Split(key);
        }

        // An empty reply still splits into one empty entry, so this check keeps rows from being
        // built for it.
        if (www.text != string.Empty)
        {
            //랭킹 리스트 프리팹 실행
            RankingListInitializeAction();
        }

    }

    public void RankingListInitializeAction()
    {
        // Both coroutines run together; RankingCheckPlayer uses the nowKillPoint that
        // PlayDataControl set from the server.
        StartCoroutine(RankingListInitialize());
        StartCoroutine(RankingCheckPlayer());
    }
    

    IEnumerator RankingListInitialize()
    {
        int count = 0;
        do
        {
            // One row is built per frame. Each row's Start reads rankerInfo at rankingListNum - 1,
            // so the rows depend on rankerInfo still holding this reply.
            GameObject listItem = Instantiate(rankingListItem) as GameObject;
            listItem.transform.parent = gridObject.transform;
            listItem.transform.localScale = Vector3.one;

            Id_RankingListItem idefRankingListItemScript = listItem.GetComponent<Id_RankingListItem>();
            idefRankingListItemScript.rankingListNum = count + 1;

            count++;

            yield return null;
        } while (count < rankerInfo.Length);
        

        // Lays out the grid once, after all rows exist.
        gridObject.Reposition();       

    }

    IEnumerator RankingCheckPlayer()
    {
        int playerKlillPointNum = infiniteLoungeScript.nowKillPoint; // 킬포인트 입력

        // This query sends only the kill point total, with no ID or key, and the reply is read as
        // the rank for that score.
        string url = string.Format("http://raldavo.kr/Defense/heroevo2_infiniteDef.php?Type_PlayerRanking={0}&GetMonsterKill={1}",
                                Uri.EscapeUriString("myranking"),
                                playerKlillPointNum);

        WWW www = new WWW(url);
        yield return www;

        // A reply that is not a number leaves myRankingNum at 0.
        int.TryParse(www.text, out myRankingNum);

        //갱신된 랭킹 정보 refresh
        myRankingNumLabel.text = GetCommaText(myRankingNum);


    }


    IEnumerator RewardReceive()
    {
        string url = string.Format("http://raldavo.kr/Defense/heroevo2_infiniteDef.php?Type_Reward={0}&ID={1}&Key={2}",
                                Uri.EscapeUriString("idefrankingreward_receive"),
                                Uri.EscapeUriString(ID),
                                getMD5("raldavo" + ID + "infinite"));
        
        WWW www = new WWW(url);
        yield return www;

        Debug.Log(www.text);

        // The reply needs at least four fields, in the order total rank;meats;gold;stones.
        if (www.text != string.Empty && www.text != null && www.text.Split(';').Length > 3)
        {
            //구분자로 상수값 split 
            char key = ';';
            string[] splitRewardData = www.text.Split(key);

            //보상 우편 획득
            int myTotalRanking = int.Parse(splitRewardData[0]);            
            int rewardMeats = int.Parse(splitRewardData[1]);
            int rewardGoldCoins = int.Parse(splitRewardData[2]);
            int rewardMonsterKillStone = int.Parse(splitRewardData[3]);

            //코인, 고기 갱신
            CoinManager.Instance.AddCoins(rewardGoldCoins);
            CoinManager.Instance.AddMeats(rewardMeats);

            //챠크라피스 갱신
            CoinManager.Instance.AddStones(rewardMonsterKillStone);


        }
        
    }
  
    public string GetCommaText(int number)
    {
        // Unlike the ranking rows' version, '#,###' prints 0 as an empty string, so a rank of 0
        // shows no text.
        return string.Format("{0:#,###}", number);
    }

	
    // Update is called once per frame
    void Update () {
	
	}
}
