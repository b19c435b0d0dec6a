/*
 * One row in the skill upgrade list. When enabled it finds SkillManager and NinjaManager, chooses
 * the unit text and cost icon, and reads its base, upgrade, max and cost values from
 * SkillManager's arrays. From the saved level it then works out the current stat, writes that into
 * SkillManager and fills its labels. A purchase takes gold or rubies, raises the saved level by
 * one, recomputes the row and asks SkillManager and NinjaManager to reload. The first purchase of
 * the three auto skills also sets an activation pref and runs SkillManager's matching check.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SkillListItem : MonoBehaviour
{
    /// <summary>
    /// A 1-based position in SkillManager's per-skill arrays, so it must be at least 1.
    /// BaseDataLoad subtracts one, which means item 1 reads element 0.
    /// </summary>
    public int skillListNum;
    /// <summary>
    /// Chooses the case in RefreshSkillListInfo and builds the level pref key "skill_" + skillName.
    /// </summary>
    public string skillName;
    /// <summary>
    /// Only "gold" and "ruby" can be bought. Any value other than "ruby" shows the gold icon and
    /// uses the linear cost formula.
    /// </summary>
    public string costType;
    /// <summary>
    /// Only "int" uses the integer label. Any other value shows the float fields.
    /// </summary>
    public string skillNumDataType;

    public UILabel skillStatLabel;
    public GameObject levelUpBt;
    public UISprite costIcon;
    public UILabel skillLevelUpCostLabel;


    int skillLevelNum;

    int nowNumInt;
    int upgradeNumInt;

    float nowNumFloat;
    float upgradeNumFloat;

    int baseData;
    int upgradeData;
    int maxData;

    /// <summary>
    /// Set only in the cooltime case. The other skills compare against maxData instead.
    /// </summary>
    float maxFloatData;

    int baseCost;
    int addCost;
    int nowCost;

    int nowSkillStatNum;
    int upgradeSkillStatNum;

    /// <summary>
    /// The cooldown numbers come from FloatDataSet, not from SkillManager's arrays.
    /// </summary>
    float coolTime_base;
    float coolTime_upgrade;
    float coolTime_max;

    float floatNowNum;
    float floatUpgradeNum;

    string meterText;
    string finalLevelText;


    SkillManager skillManagerScript;
    NinjaManager ninjaManagerScript;

    /// <summary>
    /// The order matters. BaseDataLoad needs skillManagerScript, and RefreshSkillListInfo needs
    /// both the loaded data and meterText. Because this runs on every enable, the row shows fresh
    /// values whenever the list reopens.
    /// </summary>
    private void OnEnable()
    {
        skillManagerScript = GameObject.Find("SkillManager").GetComponent<SkillManager>();
        ninjaManagerScript = GameObject.Find("NinjaManager").GetComponent<NinjaManager>();

        MeterTextSetting();

        BaseDataLoad();

        FloatDataSet();

        RefreshSkillListInfo();

    }

    void MeterTextSetting()
    {
        // amount, count and levelup each have their own unit term. cooltime and the auto skills
        // share meter2.
        if(skillName == "amount")
        {
            meterText = LocalizationManager.GetTermTranslation ("Skill/meter1");
        }
        else if(skillName == "count")
        {
            meterText = LocalizationManager.GetTermTranslation ("Skill/meter3");
        }
        else if(skillName == "levelup")
        {
             meterText = LocalizationManager.GetTermTranslation ("Skill/meter4");
        }
        else
        {
            meterText = LocalizationManager.GetTermTranslation ("Skill/meter2");

        }

        finalLevelText = LocalizationManager.GetTermTranslation ("Skill/finallevel");


        if(costType == "ruby")
        {
            costIcon.spriteName = "icon_point_ruby";
        }
        else
        {
            costIcon.spriteName = "icon_point_gold";
        }

    }

    void StatLabelSetting(string datatype)
    {
        if(datatype == "int")
        {
            // Gives "current unit --> next-level unit". RefreshSkillListInfo may overwrite it
            // straight after.
            skillStatLabel.text = nowSkillStatNum.ToString() + meterText + " --> " + upgradeSkillStatNum.ToString() + meterText;
        }
        else
        {
            skillStatLabel.text = floatNowNum.ToString() + meterText + " --> " + floatUpgradeNum.ToString() + meterText;
        }

    }

    void BaseDataLoad()
    {
        baseData = skillManagerScript.skillBaseNum[skillListNum -1];
        upgradeData = skillManagerScript.skillUpgradeNum[skillListNum -1];
        maxData = skillManagerScript.skillMaxNum[skillListNum -1];

        baseCost = skillManagerScript.baseCostNum[skillListNum -1];
        addCost = skillManagerScript.addCostNum[skillListNum -1];
        

    }

    void FloatDataSet()
    {
        coolTime_base = 5.6f;
        coolTime_upgrade = 0.1f;
        coolTime_max = 1.0f;

    }


    /// <summary>
    /// Level 1 gives the base value, and each further level adds upgradeData, or subtracts it for
    /// the auto skills. For example, base 3, upgrade 2 and level 4 give 3+2*3=9, with 11 shown as
    /// the next value.
    /// </summary>
    void RefreshSkillListInfo()
    {
        skillLevelNum =  StatController.instance.GetPrefsInt("skill_" + skillName);

        switch (skillName)
        {
            case "amount":

                skillManagerScript.skillNowNum_NinjaAmount = baseData + upgradeData * (skillLevelNum -1);
                nowSkillStatNum = skillManagerScript.skillNowNum_NinjaAmount;
                upgradeSkillStatNum = nowSkillStatNum + upgradeData;

                break;
            case "cooltime":
            
                // At level 5 this is 5.6-0.1*4=5.2. Rounding to two decimals removes float noise
                // such as 5.1999998, since Mathf.Round(519.99998)/100 gives 5.2.
                float PrefsCoolTime = (coolTime_base - coolTime_upgrade * (skillLevelNum -1));
                float rountCoolTime = Mathf.Round(PrefsCoolTime * 100f);
                rountCoolTime = rountCoolTime /100f;
              
                skillManagerScript.skillNowNum_SpawnCoolTime = rountCoolTime;

                floatNowNum = skillManagerScript.skillNowNum_SpawnCoolTime;
                floatUpgradeNum = floatNowNum - coolTime_upgrade;
                maxFloatData = coolTime_max;

            break;
            case "count":

                skillManagerScript.skillNowNum_SpawnCount = baseData + upgradeData * (skillLevelNum -1);
                nowSkillStatNum = skillManagerScript.skillNowNum_SpawnCount;
                upgradeSkillStatNum = nowSkillStatNum + upgradeData;

                break;

            case "levelup":
            
                skillManagerScript.skillNowNum_SpawnLevel = baseData + upgradeData * (skillLevelNum -1);
                nowSkillStatNum = skillManagerScript.skillNowNum_SpawnLevel;
                upgradeSkillStatNum = nowSkillStatNum + upgradeData;
                
                break;

            case "autospawn" :

                 // For the auto skills the stat falls as the level rises, so their cap checks
                 // below use <= instead of >=.
                 skillManagerScript.skillNowNum_AutoSpawn = baseData - upgradeData * (skillLevelNum -1);
                nowSkillStatNum = skillManagerScript.skillNowNum_AutoSpawn;
                upgradeSkillStatNum = nowSkillStatNum - upgradeData;


            break;
            case "autoevolution" :
            
                 skillManagerScript.skillNowNum_AutoEvolution = baseData - upgradeData * (skillLevelNum -1);
                nowSkillStatNum = skillManagerScript.skillNowNum_AutoEvolution;
                upgradeSkillStatNum = nowSkillStatNum - upgradeData;

            break;

             case "autoruby" :
                skillManagerScript.skillNowNum_AutoRuby = baseData - upgradeData * (skillLevelNum - 1);
                nowSkillStatNum = skillManagerScript.skillNowNum_AutoRuby;
                upgradeSkillStatNum = nowSkillStatNum - upgradeData;


            break;
            default:
                break;
            
        }

       // The next/current label is written first. The branches below may then replace it.
       StatLabelSetting(skillNumDataType);


    // Level 0 means not yet bought. This check comes first, so it wins over every cap check and
    // leaves the button as it is.
    if(skillLevelNum == 0)
    {
        skillStatLabel.text = LocalizationManager.GetTermTranslation("Skill/notactivate");

    }

    else if (nowSkillStatNum >= maxData  && skillNumDataType == "int" && skillName == "amount")
    {
        // Reaching or passing the cap shows the cap value with the final-level text and hides the
        // upgrade button. For example, base 3, upgrade 2 and max 9 reach the cap at level 4.
        skillStatLabel.text = maxData.ToString() + meterText + finalLevelText;
        levelUpBt.SetActive(false);
    }
    else if (floatNowNum <= maxFloatData  && skillNumDataType == "float" && skillName == "cooltime")
    {
        // Cooldown reaches its 1.0 cap at level 47: 5.6-0.1*46 comes to about 0.9999995, which
        // rounds to 1.0.
        skillStatLabel.text = maxFloatData.ToString() + meterText + finalLevelText;
        levelUpBt.SetActive(false);
    }

    else if (nowSkillStatNum >= maxData && skillNumDataType == "int" && skillName == "count")
    {
        skillStatLabel.text = maxData.ToString() + meterText + finalLevelText;
        levelUpBt.SetActive(false);
           
    }

    else if (nowSkillStatNum >= maxData && skillNumDataType == "int" && skillName == "levelup")
    {
        skillStatLabel.text = maxData.ToString() + meterText + finalLevelText;
        levelUpBt.SetActive(false);
               
    }

     else if (nowSkillStatNum <= maxData && skillNumDataType == "int" && skillName == "autoevolution")
    {
        skillStatLabel.text = maxData.ToString() + meterText + finalLevelText;
        levelUpBt.SetActive(false);
               
    }

     else if (nowSkillStatNum <= maxData && skillNumDataType == "int" && skillName == "autospawn")
    {
        skillStatLabel.text = maxData.ToString() + meterText + finalLevelText;
        levelUpBt.SetActive(false);
               
    }

     else if (nowSkillStatNum <= maxData && skillNumDataType == "int" && skillName == "autoruby")
    {
        skillStatLabel.text = maxData.ToString() + meterText + finalLevelText;
        levelUpBt.SetActive(false);
               
    }

   else
   {
   }
       

        // The price is for going from the current level to the next. Gold grows quadratically and
        // rubies linearly. With base 100 and add 10 at level 3, gold is 100+10*2*3=160 and ruby is
        // 100+10*2=120, and level 1 costs the base in both cases.
        if(costType == "gold")
        {
        nowCost = baseCost + addCost * (skillLevelNum -1) * (skillLevelNum);
        }
        else
        {  
        nowCost = baseCost + addCost * (skillLevelNum -1);
        }

        skillLevelUpCostLabel.text = nowCost.ToString();

  
    }

    
    /// <summary>
    /// Checks nowCost from the last refresh against the balance of the currency named by costType,
    /// and takes it before PurchaseAction. Too little balance or an unknown costType only logs.
    /// </summary>
    public void PurchseSkill()
    {


        if (nowCost <= CoinManager.Instance.Coins && costType == "gold")
        {
            CoinManager.Instance.RemoveCoins(nowCost);
            PurchaseAction();

        }

        else if (nowCost <= CoinManager.Instance.Rubys && costType == "ruby")
        {
            CoinManager.Instance.RemoveRubys(nowCost);
            PurchaseAction();


        }

        else
        {
            Debug.Log("No Coins~~!!!");
        }
    }


    void PurchaseAction()
    {

        SoundManager.Instance.PlaySound(SoundManager.Instance.skillUpClip);


      // The effect appears at a random offset near the world origin: x from -0.3 to 0.3, y from
      // -0.4 to 0.2.
      float vec_x = Random.Range(-0.3f, 0.3f);
      float vec_y = Random.Range(-0.4f, 0.2f);

      Vector3 randomPosition = new Vector3(vec_x, vec_y, 0f);

      GameObject go = Instantiate(skillManagerScript.skillLevelUpEffect, randomPosition, Quaternion.identity);

        int beforeCount = skillLevelNum;
        int currentCount = beforeCount + 1;

        // The new level must be saved before RefreshSkillListInfo, which reads it back from prefs.
        StatController.instance.SetPrefs("skill_" + skillName, currentCount);
        RefreshSkillListInfo();
        // Runs after this row has written its new stat into SkillManager, so the reload sees the
        // upgraded value.
        skillManagerScript.ReloadSkillData();

        ninjaManagerScript.RefreshCountLabel();

      // Only the first purchase of an auto skill finds its activation pref at 0. It sets the pref
      // to 1 and starts that skill, and later purchases skip this.
      switch (skillName)
        {
            case ("autospawn"):
             int activateChk = StatController.instance.GetPrefsInt("skillActivation_" + skillName);

             if(activateChk == 0)
             {
                StatController.instance.SetPrefs("skillActivation_" + skillName, 1);
                skillManagerScript.AutoSpawnActivationCheck();

             }

            break;

             case ("autoevolution"):
             int activateChk2 = StatController.instance.GetPrefsInt("skillActivation_" + skillName);

             if(activateChk2 == 0)
             {
                StatController.instance.SetPrefs("skillActivation_" + skillName, 1);
                skillManagerScript.AutoEvolutionActivationCheck();
             }

            break;
            
             case ("autoruby"):
             int activateChk3 = StatController.instance.GetPrefsInt("skillActivation_" + skillName);

             if(activateChk3 == 0)
             {
                StatController.instance.SetPrefs("skillActivation_" + skillName, 1);
                skillManagerScript.AutoRubyActivationCheck();
             }

            break;


            default:
             break;


      }
   



    }





    void Update()
    {

    }   
}
