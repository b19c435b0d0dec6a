/*
 * Shows or hides the move-skill toggle depending on whether that skill has been bought, and
 * switches the move behaviour between "on" and "off". The on/off state is a string read from
 * StatController prefs at start. Every change writes that state back to prefs and into
 * NinjaInfoManager.moveCheck, and also updates the toggle's sprite and localized label, so all of
 * them stay in step.
 */
using UnityEngine;
using BackEnd;
using UnityEngine.UI;
using I2.Loc;

public class MoveManager : MonoBehaviour
{
    public GameObject iconMoveController;
    public UISprite iconSprite;
    public UILabel iconConditionLabel;

    public int activateCheckNum;
    public string onOffCondition;



    void Start()
    {  
        ActivationCheck();     
    }

    /// <summary>
    /// Runs from Start, and SkillListItem_Once calls it again after a purchase, so the icon appears
    /// without reloading the scene.
    /// </summary>
    public void ActivationCheck()
    {

        activateCheckNum = StatController.instance.GetPrefsInt("moveSkillActivate");
        onOffCondition = StatController.instance.GetPrefsString("moveOnOff");
        // moveCheck gets the raw saved string first. OnOffUiRefresh below then overwrites it with
        // exactly "on" or "off".
        NinjaInfoManager.Instance.moveCheck = onOffCondition;

       
        // Only the exact value 1 shows the toggle. Any other saved value, including 0, hides it.
        if (activateCheckNum == 1)
        {
            iconMoveController.SetActive(true);
        }
        else
        {
            iconMoveController.SetActive(false);
        }

        OnOffUiRefresh();

    }

    public void MoveOnOff()
    {

        // Any value other than "on", such as an empty or never-saved pref, becomes "on" on the
        // first press.
        if(onOffCondition == "on")
        {
            onOffCondition = "off";
            OnOffUiRefresh();
        }
        else
        {
            onOffCondition = "on";
            OnOffUiRefresh();

        }

        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);


    } 

    /// <summary>
    /// Treats anything not exactly "on" as off and saves "off" for it. A toggle made with MoveOnOff
    /// is therefore saved right away.
    /// </summary>
    void OnOffUiRefresh()
    {
    
        if(onOffCondition == "on")
        {
            iconSprite.spriteName = "icon_ingame_skill3";
            iconConditionLabel.text = LocalizationManager.GetTermTranslation("Skill/move_on");
            StatController.instance.SetPrefs("moveOnOff", "on");
           
            NinjaInfoManager.Instance.moveCheck = "on";

        }
        else
        {
            iconSprite.spriteName = "icon_ingame_skill3_1";
            iconConditionLabel.text = LocalizationManager.GetTermTranslation("Skill/move_off");
            StatController.instance.SetPrefs("moveOnOff", "off");
            NinjaInfoManager.Instance.moveCheck = "off";
        }

    }

    void Update()
    {


    }
}
