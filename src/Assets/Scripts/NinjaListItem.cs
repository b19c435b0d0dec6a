/*
 * Sets up one row of the ninja list. It finds the list and ninja managers by object name, then
 * shows the ninja picture or a blank, a lock, a selection marker and the attached soul's icon. The
 * row's ninjaIdNum must be set before Start runs, which NinjaListManager does right after
 * instantiating it.
 */
using UnityEngine;

public class NinjaListItem : MonoBehaviour
{
    //Ninja Info
    public int ninjaIdNum;
    public UISprite ninjaSprite;
    public UISprite lockSprite;
    public UISprite soulSprite;
    public UISprite selectedIcon;

    private int evoNinjaNum;

    //Soul Info
    private int soulUniqueId;
    private int soulTypeNum;

    private NinjaListManager ninjaListManagerScript;
    private NinjaManager ninjaManagerScript;

    // Start is called before the first frame update
    void Start()
    {
        ninjaListManagerScript = GameObject.Find("NinjaManage").GetComponent<NinjaListManager>();
        ninjaManagerScript = GameObject.Find("NinjaManager").GetComponent<NinjaManager>();

        evoNinjaNum = NinjaInfoManager.Instance.evoNinjaNum;

        ItemSetting();
    }

    void ItemSetting()
    {
        // Cleared ids show their art. Later ids show a blank and are locked only beyond
        // evoNinjaNum, e.g. with clear 3 and evo 5, id 4 is blank and unlocked while id 6 is
        // locked.
        if (ninjaIdNum <= ninjaListManagerScript.clearNinjaLevelNum)
        {
            lockSprite.gameObject.SetActive(false);
            ninjaSprite.spriteName = "ninja" + ninjaIdNum.ToString();
        }
        else
        {
            if (evoNinjaNum >= ninjaIdNum)
            {
                lockSprite.gameObject.SetActive(false);
            }
            else
            {
                lockSprite.gameObject.SetActive(true);
            }
            ninjaSprite.spriteName = "ninja_blank";
        }

        SelectedNinjaCheck();
        SoulAttachCheck();
    }

    public void NinjaDatailViewAction()
    {
        // Only cleared ninjas open the detail panel, and tapping any other row does nothing.
        if (ninjaIdNum <= ninjaListManagerScript.clearNinjaLevelNum)
        {
            ninjaListManagerScript.NinjaInfoRefresh(ninjaIdNum);
        }
    }

    /// <summary>
    /// Also called by name through SendMessage from NinjaListManager whenever the selection
    /// changes.
    /// </summary>
    void SelectedNinjaCheck()
    {
        if (ninjaManagerScript.nowSelectedNinjaList == ninjaIdNum)
        {
            selectedIcon.gameObject.SetActive(true);
        }
        else
        {
            selectedIcon.gameObject.SetActive(false);
        }
    }

    void SoulAttachCheck()
    {
        // If several souls match, the last soul whose useUnitNum equals this id wins. A uniqueID
        // above 0 means a soul is attached.
        for (int i = 0; i < SoulManager.Instance.soulData.Count; i++)
        {
            if (SoulManager.Instance.soulData[i].useUnitNum == ninjaIdNum)
            {
                soulUniqueId = SoulManager.Instance.soulData[i].uniqueID;
                soulTypeNum = SoulManager.Instance.soulData[i].soulNum;
            }
        }

        if (soulUniqueId > 0)
        {
            soulSprite.spriteName = "hero" + soulTypeNum.ToString();
            soulSprite.gameObject.SetActive(true);
        }
        else
        {
            soulSprite.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
