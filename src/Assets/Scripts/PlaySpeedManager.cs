/*
 * Switches game speed between normal, 2x and 3x by setting Time.timeScale and the stage manager's
 * playSpeed and showing the matching button set. The speed state lives in StatController prefs, so
 * it survives scenes and restarts. Start restores whichever mode the saved flags allow, and the
 * public On/Off handlers write the 2xplayCondition or 3xplayCondition flag before re-running the
 * matching Action method. Timed boosts use two coroutines: a check coroutine starts a
 * once-per-second countdown, waits out the remaining seconds and then calls SpeedReset, while the
 * countdown writes the shrinking time back to prefs and updates the label. A permanent 2x item
 * (SpeedItemActivation == 1) skips the timer entirely.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class PlaySpeedManager : MonoBehaviour
{

    public GameObject speedUp2xSet;
    public GameObject speedUp3xSet;
    public GameObject speedUp2xPause;
    public GameObject speedUp3xPause;

    public UILabel speedUp2xLabel;
    public UILabel speedUp3xLabel;

    public GameObject messagePopUp;

    /// <summary>
    /// Kept as fields so StopCoroutine can halt the exact enumerator instances that were started
    /// earlier. Each Action call replaces them with fresh ones.
    /// </summary>
    System.Collections.IEnumerator coroutine_2xCheck;
    System.Collections.IEnumerator coroutine_2xPlaying;

    System.Collections.IEnumerator coroutine_3xCheck;
    System.Collections.IEnumerator coroutine_3xPlaying;


    DefenseStageManager defenseStageManagerScript;
    NavigationManager navigationManagerScript;
    /// <summary>
    /// Finds both managers by scene object name in Awake, so they are ready before Start or any
    /// button handler uses them.
    /// </summary>
    void Awake()
    {
        defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
        navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
    }

    void Start()
    {
        int speedItemActivation = StatController.instance.GetPrefsInt("SpeedItemActivation");
        int playCondition_2x = StatController.instance.GetPrefsInt("2xplayCondition");
        int playCondition_3x = StatController.instance.GetPrefsInt("3xplayCondition");

        int remainTime_2x = StatController.instance.GetPrefsInt("remain2xTime");
        int remainTime_3x = StatController.instance.GetPrefsInt("remain3xTime");

        // Priority order: timed 3x first, then the permanent 2x item, then timed 2x, otherwise
        // normal speed.
        if (playCondition_3x == 1 && remainTime_3x > 0) //3배는 켜있고 시간이 있는경우
        {
            SpeedUp3xAction();
        }
        else if (speedItemActivation == 1) //2배속 유지기능 아이템활성화된경우
        {
            SpeedUp2xAction();
        }
        else if (playCondition_2x == 1 && remainTime_2x > 0) //2배속이 켜있는 상태고 시간이 남아있을경우
        {
            SpeedUp2xAction();
        }
        else
        {
            SpeedReset();
        }
    }


    public void SpeedReset()
    {
        int remain_3xTime = StatController.instance.GetPrefsInt("remain3xTime"); //3배 시간을 확인

        // Normal speed runs timeScale at 1.1 while playSpeed reports 1.
        Time.timeScale = 1.1f;
        defenseStageManagerScript.playSpeed = 1;

        // If 3x time is still left, the idle state offers the 3x button; otherwise it offers the
        // 2x button.
        if (remain_3xTime > 0)
        {
            speedUp2xPause.SetActive(false);
            speedUp2xSet.SetActive(false);
            speedUp3xSet.SetActive(false);
            speedUp3xPause.SetActive(true);
        }
        else
        {
            speedUp2xPause.SetActive(true);
            speedUp2xSet.SetActive(false);
            speedUp3xSet.SetActive(false);
            speedUp3xPause.SetActive(false);
        }
    }


    public void SpeedUp2xAction()
    {
        int activation = StatController.instance.GetPrefsInt("SpeedItemActivation");
        int remainTime = StatController.instance.GetPrefsInt("remain2xTime");
        int condition = StatController.instance.GetPrefsInt("2xplayCondition");

        // A permanent item needs no timer, so the countdown label is hidden.
        if (activation == 1) //영구 적용 아이템을 사용했을경우
        {
            if (condition == 1)
            {
                Time.timeScale = 2f;
                defenseStageManagerScript.playSpeed = 2;
                speedUp2xPause.SetActive(false);
                speedUp2xSet.SetActive(true);
                speedUp2xLabel.gameObject.SetActive(false);
                speedUp3xSet.SetActive(false);
                speedUp3xPause.SetActive(false);
            }
            else
            {
                SpeedReset();
            }
        }
        else if (remainTime > 0) //유한 적용 아이템을 사용했을경우
        {
            if (condition == 1)
            {
                speedUp2xPause.SetActive(false);
                speedUp2xSet.SetActive(true);
                speedUp2xLabel.gameObject.SetActive(true);
                speedUp3xSet.SetActive(false);
                speedUp3xPause.SetActive(false);


                Time.timeScale = 2f;
                defenseStageManagerScript.playSpeed = 2;
                // Both enumerators must exist before the check starts. StartCoroutine runs the
                // check up to its first yield immediately, and that first step starts
                // coroutine_2xPlaying.
                coroutine_2xCheck = SpeedUp2xRemainCheck();
                coroutine_2xPlaying = SpeedUp2xPlayingTime();
                StartCoroutine(coroutine_2xCheck);
            }
            else
            {
                StopCoroutine(coroutine_2xCheck);
                StopCoroutine(coroutine_2xPlaying);
                SpeedReset();
            }
        }
        else
        {
            // With no permanent item and no time left, this opens the speed pack offer instead of
            // changing speed.
            navigationManagerScript.SpeedPackPopOpen();
        }
    }

    /// <summary>
    /// Each handler writes the flag first, because the Action methods read it back from prefs.
    /// </summary>
    public void SpeedUp2xOn()
    {
        StatController.instance.SetPrefs("2xplayCondition", 1);
        SpeedUp2xAction();
    }
    public void SpeedUp2xOff()
    {
        StatController.instance.SetPrefs("2xplayCondition", 0);
        SpeedUp2xAction();
    }


    System.Collections.IEnumerator SpeedUp2xRemainCheck()
    {
        while (true)
        {
            int remainTime = StatController.instance.GetPrefsInt("remain2xTime"); //시간을 불러온다.

            StartCoroutine(coroutine_2xPlaying); //코루틴을 실행합니다.
            // The wait is in real time, so the boost lasts the stored seconds of wall time
            // whatever timeScale is. For example, a 2x boost with 300 seconds stored ends after
            // 300 real seconds, not 150.
            yield return new WaitForSecondsRealtime(remainTime); //시간이 다되면 끝.

            SpeedReset();
            break;
        }
    }

    public IEnumerator SpeedUp2xPlayingTime()
    {
        int remainTime = StatController.instance.GetPrefsInt("remain2xTime"); //시간을 불러온다.

        // Counts down once per real second and saves each new value, so leaving mid-boost keeps
        // the remaining time for the next Start.
        while (remainTime > 0)
        {
            yield return new WaitForSecondsRealtime(1);

            remainTime--;
            StatController.instance.SetPrefs("remain2xTime", remainTime); //프리퍼런스에 남은 시간을 설정해준다.

            var time = remainTime;
            // time / 60 is integer division, so 125 seconds gives minute 2 and second 5, shown as
            // "02:05".
            float minute = Mathf.FloorToInt(time / 60);
            float second = time % 60;

            speedUp2xLabel.text = string.Format("{0:00}:{1:00}", minute, second);
        }
    }

    public void SpeedUp3xAction()
    {
        int remainTime = StatController.instance.GetPrefsInt("remain3xTime"); //시간을 불러온다.
        int condition = StatController.instance.GetPrefsInt("3xplayCondition");

        // Stops any running 2x timer so that its later SpeedReset cannot end the 3x boost early.
        if (coroutine_2xCheck != null)
        {
            StopCoroutine(coroutine_2xCheck);
        }
        if (coroutine_2xPlaying != null)
        {
            StopCoroutine(coroutine_2xPlaying);
        }

        if (condition == 1)
        {
            Time.timeScale = 3f;
            defenseStageManagerScript.playSpeed = 3;
            speedUp2xPause.SetActive(false);
            speedUp2xSet.SetActive(false);
            speedUp3xSet.SetActive(true);
            speedUp3xPause.SetActive(false);

            coroutine_3xCheck = SpeedUp3xRemainCheck();
            coroutine_3xPlaying = SpeedUp3xPlayingTime();

            StartCoroutine(coroutine_3xCheck);
        }
        else
        {
            StopCoroutine(coroutine_3xCheck);
            StopCoroutine(coroutine_3xPlaying);
            SpeedReset();
        }
    }


    System.Collections.IEnumerator SpeedUp3xRemainCheck()
    {
        while (true)
        {
            int remainTime = StatController.instance.GetPrefsInt("remain3xTime"); //시간을 불러온다.

            StartCoroutine(coroutine_3xPlaying); //코루틴을 실행합니다.
            yield return new WaitForSecondsRealtime(remainTime); //시간이 다되면 끝.

            // The 3x check zeroes remain3xTime itself, so the following SpeedReset shows the 2x
            // button rather than the 3x one.
            StatController.instance.SetPrefs("remain3xTime", 0);
            SpeedReset();
            break;
        }
    }

    public IEnumerator SpeedUp3xPlayingTime()
    {
        int remainTime = StatController.instance.GetPrefsInt("remain3xTime"); //시간을 불러온다.

        while (remainTime > 0)
        {
            yield return new WaitForSecondsRealtime(1);

            remainTime--;
            StatController.instance.SetPrefs("remain3xTime", remainTime); //프리퍼런스에 남은 시간을 설정해준다.

            var time = remainTime;
            float minute = Mathf.FloorToInt(time / 60);
            float second = time % 60;

            speedUp3xLabel.text = string.Format("{0:00}:{1:00}", minute, second);
        }
    }

    /// <summary>
    /// Same pattern as the 2x handlers: the flag is written before SpeedUp3xAction reads it.
    /// </summary>
    public void SpeedUp3xOn()
    {
        StatController.instance.SetPrefs("3xplayCondition", 1);
        SpeedUp3xAction();
    }
    public void SpeedUp3xOff()
    {
        StatController.instance.SetPrefs("3xplayCondition", 0);
        SpeedUp3xAction();
    }

    /// <summary>
    /// Hides the message popup and opens the shop screen.
    /// </summary>
    public void MpopUpClose()
    {
        messagePopUp.SetActive(false);
        navigationManagerScript.ShopManageUiOpen();
    }
    void Update()
    {
    }
}
