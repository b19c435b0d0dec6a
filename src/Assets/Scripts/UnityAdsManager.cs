/*
 * Runs rewarded ads from two sources: Unity Ads for the speed-up button and GoogleMobileAd for
 * stage gifts. Each grant path ends in SpeedUpMode, which either pays a pending gift named by
 * DefenseStageManager or starts 2x play speed. String flags, "no"/"yes" for rewardAdCheck and
 * "before"/"after" for rewardActionCheck, hold per-view reward state. GoogleMobileAd handlers are
 * added in Start, removed on pause and destroy, and added again with a fresh load on resume.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using UnityEngine.Advertisements;
using CodeStage;


public class UnityAdsManager : MonoBehaviour
{
    [SerializeField] bool testMode;
    [SerializeField] string androidGameId = "YOUR_ANDROID_GAME_ID";
    [SerializeField] string iosGameId = "YOUR_IOS_GAME_ID";
    public GameObject AdsViewButtion;

    int speedUpCountNowNum;
    string rewardAdCheck;
    string rewardAdBtClick;
    string rewardActionCheck;
    bool bPaused;

    PlaySpeedManager playSpeedManagerScript;
    NavigationManager navigationManagerScript;
    DefenseStageManager defenseStageManagerScript;


    private void Awake()
    {       
        playSpeedManagerScript = GameObject.Find("PlaySpeedManager").GetComponent<PlaySpeedManager>();
        navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
        defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();


        // Both ad wrappers are set up in Awake, before Start subscribes to their events and loads
        // a video.
        UM_AdManager.Init();

        GoogleMobileAd.Init();

        rewardActionCheck = "before";
        ResetAdView();
    }
    void Start()
    {
        string gameId = null;
        // Unity Ads is started with the Android id only.
        gameId = androidGameId;

        if (Advertisement.isSupported)
        {
       
             // Initializes only on supported platforms and only once.
             if(!Advertisement.isInitialized)
                {
                   Advertisement.Initialize(gameId, testMode);
                }
           
        }

        GoogleMobileAd.OnRewarded += this.HandleOnRewarded;
        GoogleMobileAd.OnRewardedVideoLoaded += this.HandleOnRewardedVideoLoaded;
        GoogleMobileAd.OnRewardedVideoAdClosed += this.HandleOnRewardedVideoAdClosed;
        GoogleMobileAd.OnRewardedVideoAdFailedToLoad += this.AOS_HandleRewardBasedVideoFailedToLoad;

        // Preloads a video so one is ready when a gift is offered.
        GoogleMobileAd.LoadRewardedVideo();

    }

    private void OnDestroy()
    {
        GoogleMobileAd.OnRewarded -= this.HandleOnRewarded;
        GoogleMobileAd.OnRewardedVideoLoaded -= this.HandleOnRewardedVideoLoaded;
        GoogleMobileAd.OnRewardedVideoAdClosed -= this.HandleOnRewardedVideoAdClosed;
        GoogleMobileAd.OnRewardedVideoAdFailedToLoad -= this.AOS_HandleRewardBasedVideoFailedToLoad;
    }

    private void OnApplicationPause(bool pause)
    {
       // Going to background removes the handlers and saves all prefs. The bPaused flag means a
       // resume call with no earlier pause does nothing, so the handlers added in Start are not
       // added twice.
       if (pause)
        {
            // App 백그라운드 이동
             bPaused = true;
             GoogleMobileAd.OnRewarded -= this.HandleOnRewarded;
             GoogleMobileAd.OnRewardedVideoLoaded -= this.HandleOnRewardedVideoLoaded;
             GoogleMobileAd.OnRewardedVideoAdClosed -= this.HandleOnRewardedVideoAdClosed;
             GoogleMobileAd.OnRewardedVideoAdFailedToLoad -= this.AOS_HandleRewardBasedVideoFailedToLoad;


            StatController.instance.SaveAllPrefs();
           
            
        }


      else if (bPaused)
        {
            bPaused = false;        
             GoogleMobileAd.OnRewarded += this.HandleOnRewarded;
             GoogleMobileAd.OnRewardedVideoLoaded += this.HandleOnRewardedVideoLoaded;
             GoogleMobileAd.OnRewardedVideoAdClosed += this.HandleOnRewardedVideoAdClosed;
             GoogleMobileAd.OnRewardedVideoAdFailedToLoad += this.AOS_HandleRewardBasedVideoFailedToLoad;

             GoogleMobileAd.LoadRewardedVideo();
           
        }
    }


    void HandleOnRewarded(string item, int amount)
    {
        // Grants through SpeedUpMode only while the flag is "no". It is "yes" during the grant and
        // set back to "no" afterwards either way.
        if(rewardAdCheck == "no")
        {
            rewardAdCheck = "yes";
            SpeedUpMode();
            
        }

            rewardAdCheck = "no";
    }

    public void PointReceive()
    {
        // Moves from "before" to "after" only once. It goes back to "before" when an ad closes or
        // a gift ad is shown.
        if(rewardActionCheck == "before")
        {
            rewardActionCheck = "after";

        }
        
    }

    void ResetAdView()
    {
        rewardAdCheck = "no";
        

    }

   


    private void HandleOnRewardedVideoAdClosed()
    {
        
        Debug.Log("닫힘");
        // Loads the next video and resets both flags, so the following view can reward again.
        GoogleMobileAd.LoadRewardedVideo();

        rewardAdCheck = "no";


        rewardActionCheck = "before";

    }


    private void HandleOnRewardedVideoLoaded()
    {
        Debug.Log("광고로드완료");

    }

  


    void AOS_HandleRewardBasedVideoFailedToLoad(int num)
    {

    }

        public void ShowRewardedAd()
    {
        // The Unity Ads speed-up runs only when the saved speedUpNowNumSaved is 0 and a
        // "rewardedVideo" placement is ready. Otherwise the call does nothing.
        speedUpCountNowNum =   StatController.instance.GetPrefsInt("speedUpNowNumSaved");

        if (speedUpCountNowNum == 0)
        {
            if (Advertisement.IsReady("rewardedVideo"))
                    {
                        var options = new ShowOptions { resultCallback = HandleShowResult };
                        Advertisement.Show("rewardedVideo", options);
                    }
        }
   
    }


    public void ShowRewardedAdForGift()
    {
        // A nonzero SpecialPack5 skips the ad and grants the reward directly, setting the flag
        // around SpeedUpMode in the same way HandleOnRewarded does. The gift popup is hidden in
        // both cases.
        int whetherNoAds = StatController.instance.GetPrefsInt("SpecialPack5");

        defenseStageManagerScript.giftCheckPop.SetActive(false);

        if(whetherNoAds == 0)
        {
            GoogleMobileAd.ShowRewardedVideo();

            // Asks for the next video right after showing this one.
            GoogleMobileAd.LoadRewardedVideo();
            rewardActionCheck = "before";

        }
        else
        {
            rewardAdCheck = "yes";
            SpeedUpMode();
            rewardAdCheck = "no";

        }
      
    }


    void HandleShowResult(ShowResult result)
    {
        // Only a finished view grants the reward. Skipped and failed views only log.
        switch (result)
        {
            case ShowResult.Finished:         
                       
               SpeedUpMode();

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void SpeedUpMode()
    {

        // The gift flag is set to "no" before paying, so each gift is paid once. Type 2 pays
        // rubies, type 3 pays stones, and any other type pays nothing.
        if(defenseStageManagerScript.giftForUnityAds == "yes")
        {
            rewardActionCheck = "after";
            defenseStageManagerScript.giftForUnityAds = "no";

         
            if (defenseStageManagerScript.giftTypeNum == 2)
                        {
                            //루비
                            CoinManager.Instance.AddRubys(defenseStageManagerScript.giftAmountNum);

                            Debug.Log("루비 지급.");
                        }              
                        else if (defenseStageManagerScript.giftTypeNum == 3)
                        {
                            //진화석
                            CoinManager.Instance.AddStones(defenseStageManagerScript.giftAmountNum);


                            Debug.Log("진화석 지급.");

                        }

            GoogleMobileAd.LoadRewardedVideo();

        }
        else
        {
            // Saves the 600 remaining 2x time and the active condition before SpeedUp2xAction
            // runs, then hides the sub UI.
            StatController.instance.SetPrefs("remain2xTime", 600);
            StatController.instance.SetPrefs("2xplayCondition", 1);
            playSpeedManagerScript.SpeedUp2xAction();

            navigationManagerScript.SubUiHide();
        }
        
    }
   

    void Update()
    {

    }
}
