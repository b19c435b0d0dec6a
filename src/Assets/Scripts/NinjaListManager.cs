/*
 * Manages the ninja list panel. On each enable it looks up the scene managers, spawns one list row
 * per frame up to limitNinjaNum, then shows the detail of the ninja in nowSelectedNinjaList.
 * NinjaInfoRefresh is the hub: it stores the selection, reloads levels and stats, prices the next
 * upgrades, finds the attached soul, moves the selection markers and updates the buttons. The
 * upgrade, reset and soul-panel steps all rely on it. Levels, evolution flags and ninja counts are
 * read from StatController prefs keyed by ninja number. Ninja numbers start at 1, so arrays are
 * read at ninjanum - 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NinjaListManager : MonoBehaviour
{
    //List Grid Variable
    public int limitNinjaNum;
    public int clearNinjaLevelNum;

    public GameObject ninjaListObject;
    public UIGrid gridObject;
    /// <summary>
    /// Reused for tag lookups in NinjaInfoRefresh and RemoveHeroAction.
    /// </summary>
    private GameObject[] target;

    //Info Variable
    public GameObject fullUpMessage;
    public UILabel ninjaNameLabel;
    public UILabel ninjaInfoLabel;
    public UISprite ninjaSprite;

    public UILabel ninjaLevelNum;
    public UILabel ninjaAttackNum;
    public UILabel ninjaEnergyNum;
    public UILabel ninjaSpeedNum;

    /// <summary>
    /// Cached by NinjaInfoRefresh for the selected ninja, and ManageBtCondition reads ninjaLevel
    /// from here.
    /// </summary>
    private int ninjaLevel;
    private int ninjaAttackLevel;
    private int ninjaEnergyLevel;
    private long ninjaPower;
    private long ninjaEnergy;
    private float attackSpeed;

    /// <summary>
    /// Prices from the last NinjaInfoRefresh. The level-up actions charge these values, so the
    /// refresh must have run for the current ninja first.
    /// </summary>
    private long attackLevelUpPriceNum;
    private long energyLevelUpPriceNum;

    /// <summary>
    /// The 1-based position of the attached soul in SoulManager.soulData, handed to the inventory
    /// by SoulBtClick.
    /// </summary>
    private int soulListCount;

    //Soul Slot Variable
    private int soulUniqueId;
    private int soulTypeNum;
    private int soulLevelNum;
    private int soulGradeNum;

    private int soulAbilityType;
    private long soulAbilityNum;
    private long soulUpgradeNum;
    private long abilityNumFinal;

    public UILabel soulAbilityNameLabel;
    public UILabel soulAbilityNumLabel;
    public UILabel noSoulLabel;
    public GameObject soulSpriteSet;
    public UISprite soulSprite;
    public GameObject addSoulButton;

    //Button and Message
    public UILabel upgradeAttackPrice;
    public UILabel upgradeEnergyPrice;
    public GameObject levelUpAttackBt;
    public GameObject levelUpEnergyBt;

    public GameObject ninjaUpgradeEffect;

    public GameObject levelReset_Bt;
    public GameObject levelReset_CheckPop;
    public GameObject levelReset_ResultPop;

    //In/Evolution Button
    public GameObject ninjaDeletePopUp;
    public GameObject ninjaDeleteEnabel;
    public GameObject ninjaDeleteDisabel;
    public GameObject ninjaDeleteResult;

    public GameObject doEvoBt;
    public GameObject dontEvoBt;

    private NinjaManager ninjaManagerScript;
    private NinjaDefenseManager ninjaDefenseManagerScript;
    private NavigationManager navigationManagerScript;

    /// <summary>
    /// Manager references are looked up by scene object name each time the panel is enabled, before
    /// the list is built.
    /// </summary>
    void OnEnable()
    {
        ninjaManagerScript = GameObject.Find("NinjaManager").GetComponent<NinjaManager>();
        ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
        navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();

        NinjaListInitializeAction();
    }

    public void NinjaListInitializeAction()
    {
        // Both limits are copied before the coroutine starts, since the loop bound and each row's
        // lock state read them.
        limitNinjaNum = ninjaManagerScript.limitNinjaNum;
        clearNinjaLevelNum = NinjaInfoManager.Instance.clearNinjaLevelNum;

        StartCoroutine(NinjaListInitialize());
    }

    //닌자가 순서대로 소환될 수 있도록 Coroutine을 이용한다.
    IEnumerator NinjaListInitialize()
    {
        int count = 0;

        do
        {
            GameObject listItem = Instantiate(ninjaListObject);
            listItem.transform.parent = gridObject.transform;
            listItem.transform.localScale = Vector3.one;

            NinjaListItem ninjaListItemScript = listItem.GetComponent<NinjaListItem>();
            // Set before the row's Start runs on a later frame, so the row has its id when
            // ItemSetting runs.
            ninjaListItemScript.ninjaIdNum = count + 1;

            count += 1;

            yield return null;

        } while (count < limitNinjaNum);//배치할 오브젝트 개수만큼 반복

        gridObject.Reposition();

        // After the rows exist, the previously selected ninja is shown and the marker on its row
        // is turned on.
        NinjaInfoRefresh(ninjaManagerScript.nowSelectedNinjaList);
    }

    //Ninja Info Refresh
    public void NinjaInfoRefresh(int ninjanum)
    {
        // Cleared first so that a soul from the previously shown ninja isn't kept when this one
        // has none.
        soulUniqueId = 0;

        // Writing the selection here makes the later actions and each row's SelectedNinjaCheck use
        // this ninja.
        ninjaManagerScript.nowSelectedNinjaList = ninjanum;
        soulSpriteSet.SetActive(true);

        ninjaAttackLevel = StatController.instance.GetPrefsInt("AttackLevelNinja" + ninjanum.ToString());
        ninjaEnergyLevel = StatController.instance.GetPrefsInt("EnergyLevelNinja" + ninjanum.ToString());
        ninjaLevel = ninjaAttackLevel + ninjaEnergyLevel;

        //닌자의 기본/보너스 능력치를 합산하여 최종 능력치를 산출하여 가져온다.
        NinjaStatLoad(ninjanum);

        ninjaNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Ninja/ninja_name" + ninjanum.ToString());
        ninjaInfoLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Ninja/ninja_info" + ninjanum.ToString());

        ninjaSprite.spriteName = "ninja" + ninjanum.ToString();

        ninjaLevelNum.text = ninjaLevel.ToString();
        ninjaAttackNum.text = ninjaPower.ToString();
        ninjaEnergyNum.text = ninjaEnergy.ToString();
        ninjaSpeedNum.text = attackSpeed.ToString();

        //Ninja LevelChecker
        if (ninjaLevel < 1000)
        {
            // Total level across attack and energy is capped at 1000. Below the cap, both upgrade
            // buttons show with prices.
            levelUpAttackBt.SetActive(true);
            levelUpEnergyBt.SetActive(true);

            fullUpMessage.SetActive(false);

            //다음 레벨업 비용 산출
            int stackPrice = NinjaInfoManager.Instance.ninjaAttackLevelUpBasic[ninjanum - 1];
            int addPrice = NinjaInfoManager.Instance.ninjaAttackLevelUpAdd[ninjanum - 1];

            // Price grows linearly with the current level, e.g. basic 100, add 20 and attack level
            // 5 give 100 + 20 × 5 = 200.
            attackLevelUpPriceNum = stackPrice + (addPrice * ninjaAttackLevel);
            upgradeAttackPrice.text = attackLevelUpPriceNum.ToString();

            stackPrice = NinjaInfoManager.Instance.ninjaEnergyLevelUpBasic[ninjanum - 1];
            addPrice = NinjaInfoManager.Instance.ninjaEnergyLevelUpAdd[ninjanum - 1];

            energyLevelUpPriceNum = stackPrice + (addPrice * ninjaEnergyLevel);
            upgradeEnergyPrice.text = energyLevelUpPriceNum.ToString();
        }
        else
        {
            // At the cap, the buttons are hidden and the full-level message is shown.
            levelUpAttackBt.SetActive(false);
            levelUpEnergyBt.SetActive(false);

            fullUpMessage.SetActive(true);
        }

        //Ninja Soul Checker
        for (int i = 0; i < SoulManager.Instance.soulData.Count; i++)
        {
            // If several souls name this ninja, the last one in the list is the one shown.
            if (SoulManager.Instance.soulData[i].useUnitNum == ninjanum)
            {
                soulUniqueId = SoulManager.Instance.soulData[i].uniqueID;
                soulTypeNum = SoulManager.Instance.soulData[i].soulNum;
                soulLevelNum = SoulManager.Instance.soulData[i].soulLevel;
                soulGradeNum = SoulManager.Instance.soulData[i].soulGrade;

                // Soul type numbers start at 1, so the per-type tables are read at soulTypeNum -
                // 1.
                soulAbilityType = SoulManager.Instance.abilityTypeCsv[soulTypeNum - 1];
                soulAbilityNum = SoulManager.Instance.abilityNumCsv[soulTypeNum - 1];
                soulUpgradeNum = SoulManager.Instance.upgradeNumCsv[soulTypeNum - 1];

                soulListCount = i + 1;
            }
        }

        if (soulUniqueId > 0)
        {
            soulSprite.spriteName = "hero" + soulTypeNum.ToString();

            soulAbilityNameLabel.gameObject.SetActive(true);
            soulAbilityNumLabel.gameObject.SetActive(true);

            // Runs before abilityNumNowSoul is read below, so the shown value belongs to the soul
            // found here.
            SoulManager.Instance.SoulStatNumRefresh(soulUniqueId);

            // Ability types 1 to 6 pick the name, and any other value leaves the label's earlier
            // text.
            switch (soulAbilityType)
            {
                case 1:
                    {
                        soulAbilityNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Soul/soul_stat_attack");
                        break;
                    }
                case 2:
                    {
                        soulAbilityNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Soul/soul_stat_energy");
                        break;
                    }
                case 3:
                    {
                        soulAbilityNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Soul/soul_stat_gold");
                        break;
                    }
                case 4:
                    {
                        soulAbilityNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Soul/soul_stat_meat");
                        break;
                    }
                case 5:
                    {
                        soulAbilityNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Soul/soul_stat_critical");
                        break;
                    }
                case 6:
                    {
                        soulAbilityNameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Soul/soul_stat_avoid");
                        break;
                    }
            }
            
            soulAbilityNumLabel.text = SoulManager.Instance.abilityNumNowSoul.ToString();

            addSoulButton.SetActive(false);
            noSoulLabel.gameObject.SetActive(false);
        }
        else
        {
            // soulSpriteSet was turned on at the start of the refresh, so it is hidden again here
            // when no soul is attached.
            soulSpriteSet.SetActive(false);

            soulAbilityNameLabel.gameObject.SetActive(false);
            soulAbilityNumLabel.gameObject.SetActive(false);

            addSoulButton.SetActive(true);
            noSoulLabel.gameObject.SetActive(true);
        }

        //Selected Icon Moving Refresh
        target = GameObject.FindGameObjectsWithTag("ninjalistitem");
        // Each tagged row re-checks whether it is the selected ninja. Objects without the method
        // are passed over because of DontRequireReceiver.
        foreach (GameObject item in target)
        {
            item.SendMessage("SelectedNinjaCheck", SendMessageOptions.DontRequireReceiver);
        }

        //Button Condition Manage
        ManageBtCondition();
    }

    //Ninja Num을 추적 노드롤 빼내어 각 스탯을 산출한다.
    void NinjaStatLoad(int ninjanum)
    {
        // NinjaStatSetting's result is read as power, attack speed times ten, and energy, in that
        // order, so a speed of 15 becomes 1.5.
        long[] ninjaStat = new long[3];
        ninjaStat = NinjaInfoManager.Instance.NinjaStatSetting(ninjanum);

        ninjaPower = ninjaStat[0];
        attackSpeed = (float)ninjaStat[1] * 0.1f;
        ninjaEnergy = ninjaStat[2];
    }

    public void AttackLevelUpAction()
    {
        int curNinjaNum = ninjaManagerScript.nowSelectedNinjaList;
        // Levels are re-read from prefs instead of the cached fields, and the total level is their
        // sum, as in NinjaInfoRefresh.
        int attackLevel = StatController.instance.GetPrefsInt("AttackLevelNinja" + curNinjaNum.ToString());
        int energyLevel = StatController.instance.GetPrefsInt("EnergyLevelNinja" + curNinjaNum.ToString());

        int ninjaLevel = attackLevel + energyLevel;

        // Attack upgrades cost gold. With too little gold below the cap, only a log line follows.
        // With enough gold at the cap, the panel is refreshed to hide the buttons. With too little
        // gold at the cap, no branch runs.
        if (CoinManager.Instance.Coins >= attackLevelUpPriceNum && ninjaLevel < 1000)
        {
            CoinManager.Instance.RemoveCoins(attackLevelUpPriceNum);

            int newAttackLevel = attackLevel + 1;

            StatController.instance.SetPrefs("AttackLevelNinja" + curNinjaNum.ToString(), newAttackLevel);

            // The refresh after saving raises the shown level and recomputes both prices for the
            // next purchase.
            NinjaInfoRefresh(curNinjaNum);
            StartCoroutine(NinjaUpgradeMotion(curNinjaNum));
            SoundManager.Instance.PlaySound(SoundManager.Instance.levelUpClip);
        }
        else if (CoinManager.Instance.Coins < attackLevelUpPriceNum && ninjaLevel < 1000)
        {
            Debug.Log("골드가 부족합니다.");
        }
        else if (CoinManager.Instance.Coins >= attackLevelUpPriceNum && ninjaLevel >= 1000)
        {
            Debug.Log("만렙입니다.");
            NinjaInfoRefresh(curNinjaNum);
        } 
    }

    public void EnergyLevelUpAction()
    {
        int curNinjaNum = ninjaManagerScript.nowSelectedNinjaList;
        int attackLevel = StatController.instance.GetPrefsInt("AttackLevelNinja" + curNinjaNum.ToString());
        int energyLevel = StatController.instance.GetPrefsInt("EnergyLevelNinja" + curNinjaNum.ToString());

        int ninjaLevel = attackLevel + energyLevel;

        // Energy upgrades are paid in meat at the energy price, and otherwise follow the same
        // steps as the attack upgrade.
        if (CoinManager.Instance.Meats >= energyLevelUpPriceNum && ninjaLevel < 1000)
        {
            CoinManager.Instance.RemoveMeats(energyLevelUpPriceNum);

            int newEnergyLevel = energyLevel + 1;

            StatController.instance.SetPrefs("EnergyLevelNinja" + curNinjaNum.ToString(), newEnergyLevel);

            NinjaInfoRefresh(curNinjaNum);
            StartCoroutine(NinjaUpgradeMotion(curNinjaNum));
            SoundManager.Instance.PlaySound(SoundManager.Instance.levelUpClip);
        }
        else if (CoinManager.Instance.Meats < energyLevelUpPriceNum && ninjaLevel < 1000)
        {
            Debug.Log("골드가 부족합니다.");
        }
        else if (CoinManager.Instance.Meats >= energyLevelUpPriceNum && ninjaLevel >= 1000)
        {
            Debug.Log("만렙입니다.");
            NinjaInfoRefresh(curNinjaNum);
        }
    }

    //닌자 업그레이드 연출
    IEnumerator NinjaUpgradeMotion(int ninjanum)
    {
        // Swaps to the "_1" sprite variant for 0.1 real seconds and spawns the effect at a fixed
        // world position, then restores the normal sprite.
        ninjaSprite.spriteName = "ninja" + ninjanum.ToString() + "_1";

        Vector3 effectPosition = new Vector3(-0.35f, 0.6f, 0);
        Instantiate(ninjaUpgradeEffect, effectPosition, Quaternion.identity);

        yield return new WaitForSecondsRealtime(0.1f);

        ninjaSprite.spriteName = "ninja" + ninjanum.ToString();
    }

    //Soul Button Action
    public void SoulBtClick()
    {
        // With a soul attached, its list position is passed as well. Without one, only the unit
        // type and number are set, and nowSelectedSoulNum keeps its earlier value.
        if (soulUniqueId > 0)
        {
            SoulManager.Instance.nowSelectUnitType = "ninja";
            SoulManager.Instance.nowSelectUnitNum = ninjaManagerScript.nowSelectedNinjaList;
            SoulManager.Instance.nowSelectedSoulNum = soulListCount;

            navigationManagerScript.InventoryOpen();
        }
        else
        {
            SoulManager.Instance.nowSelectUnitType = "ninja";
            SoulManager.Instance.nowSelectUnitNum = ninjaManagerScript.nowSelectedNinjaList;

            navigationManagerScript.InventoryOpen();
        }
    }

    void ManageBtCondition()
    {
        // A saved value of 1 for this ninja shows dontEvoBt, and any other value shows doEvoBt.
        int doEvoCheck = StatController.instance.GetPrefsInt("DontEvoNinja" + ninjaManagerScript.nowSelectedNinjaList.ToString());

        if (doEvoCheck == 1)
        {
            dontEvoBt.SetActive(true);
            doEvoBt.SetActive(false);
        }
        else
        {
            dontEvoBt.SetActive(false);
            doEvoBt.SetActive(true);
        }

        //Ninja Delete Button Setting
        if (NinjaInfoManager.Instance.ninjaAmount[(ninjaManagerScript.nowSelectedNinjaList) - 1] >= 1)
        {
            // Delete is enabled while at least one of the selected ninja is owned.
            ninjaDeleteEnabel.SetActive(true);
            ninjaDeleteDisabel.SetActive(false);
        }
        else
        {
            ninjaDeleteEnabel.SetActive(false);
            ninjaDeleteDisabel.SetActive(true);
        }

        //Ninja Level Reset Button Setting
        if (ninjaLevel >= 10)
        {
            // Uses the level cached by the last NinjaInfoRefresh, so a reset is offered from a
            // total level of 10.
            levelReset_Bt.SetActive(true);
        }
        else
        {
            levelReset_Bt.SetActive(false);
        }
    }

    public void OpenLevelResetPopup()
    {
        levelReset_CheckPop.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void CloseLevelResetPopup()
    {
        levelReset_CheckPop.SetActive(false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    //Ninja Level Reset
    public void LevelResetAction()
    {
        // Costs 50 rubies. With fewer, nothing happens and the check popup stays open.
        if (CoinManager.Instance.Rubys >= 50)
        {
            CoinManager.Instance.RemoveRubys(50);

            int curNinjaNum = ninjaManagerScript.nowSelectedNinjaList;
            // Both levels go back to 0, and the refresh then shows the base prices and hides the
            // reset button.
            StatController.instance.SetPrefs("AttackLevelNinja" + curNinjaNum.ToString(), 0);
            StatController.instance.SetPrefs("EnergyLevelNinja" + curNinjaNum.ToString(), 0);

            NinjaInfoRefresh(curNinjaNum);
            CloseLevelResetPopup();
            OpenLevelResetResultPopup();
        }
    }

    public void OpenLevelResetResultPopup()
    {
        levelReset_ResultPop.SetActive(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void CloseLevelResetResultPopup()
    {
        levelReset_ResultPop.SetActive(false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    public void OpenRemoveNinjaPopup()
    {
        ninjaDeletePopUp.SetActive(true);
    }

    public void RemoveHeroAction()
    {
        // Nothing is removed if ninjaAmountNow is 1 or less or none of the selected ninja is
        // owned. In that case the popup just closes.
        if (ninjaManagerScript.ninjaAmountNow <= 1 || NinjaInfoManager.Instance.ninjaAmount[ninjaManagerScript.nowSelectedNinjaList - 1] == 0)
        {
            ninjaDeletePopUp.SetActive(false);
        }
        else
        {
            int ninjaAmountBefore = NinjaInfoManager.Instance.ninjaAmount[ninjaManagerScript.nowSelectedNinjaList - 1];
            int ninjaAmountAfter = ninjaAmountBefore - 1;

            // The reduced count is saved to prefs before NinjaMemberInfoLoad is called.
            StatController.instance.SetPrefs("AmountNinja" + ninjaManagerScript.nowSelectedNinjaList.ToString(), ninjaAmountAfter);

            NinjaInfoManager.Instance.NinjaMemberInfoLoad();

            // Destroys every object tagged "ninja_v1" up to "ninja_v" plus clearNinjaLevelNum,
            // before NinjaManager.NinjaInitialize runs.
            for (int i = 1; i < NinjaInfoManager.Instance.clearNinjaLevelNum + 1; i++)
            {
                target = GameObject.FindGameObjectsWithTag("ninja_v" + (i));
                foreach (GameObject item in target)
                {
                    Destroy(item.gameObject);
                }
            }

            ninjaManagerScript.NinjaInitialize();

            ninjaDeletePopUp.SetActive(false);
            ninjaDeleteResult.SetActive(true);
            // Invoked by name, so RemoveResultLabel must keep its name. The result message hides
            // after 2.5 seconds.
            Invoke("RemoveResultLabel", 2.5f);

            // Updates the button states for the changed count.
            ManageBtCondition();
        }
    }

    public void CloseRemoveNinjaPopup()
    {
        ninjaDeletePopUp.SetActive(false);
    }

    //Ninja In/Evolution
    public void DontEvoNinjaOn()
    {
        // Stores 1 for this ninja and refreshes the buttons, while DontEvoNinjaOff stores 0.
        StatController.instance.SetPrefs("DontEvoNinja" + ninjaManagerScript.nowSelectedNinjaList.ToString(), 1);

        ManageBtCondition();
    }

    public void DontEvoNinjaOff()
    {
        StatController.instance.SetPrefs("DontEvoNinja" + ninjaManagerScript.nowSelectedNinjaList.ToString(), 0);

        ManageBtCondition();
    }

    /// <summary>
    /// Called by name from the Invoke in RemoveHeroAction.
    /// </summary>
    void RemoveResultLabel()
    {
        ninjaDeleteResult.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
