using UnityEngine;
using UnityEngine.SceneManagement;
using I2.Loc;

public class BossListManager : MonoBehaviour
{
    public int targetStageNum;

    public UILabel stageTargetLabel;

    public GameObject StageMovePop;

    string meterText;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// targetStageNum must already be set (BossListItem.StageMoveAction does this) because it is
    /// saved as "PlayingStage" before the scene changes.
    /// </summary>
    public void SceneMovingAction()
    {
        StatController.instance.SetPrefs("PlayingStage", targetStageNum);
        SceneManager.LoadScene("Village");
    }

    public void StageMovePopOpen()
    {
        StageMovePop.SetActive(true);

        meterText = LocalizationManager.GetTermTranslation("boss_mment", true);

        // The label shows the stage number, a space, and then the localized "boss_mment" term.
        stageTargetLabel.text = targetStageNum.ToString() + " " + meterText;
    }

    public void StageMovePopClose()
    {
        StageMovePop.SetActive(false);
    }
}
