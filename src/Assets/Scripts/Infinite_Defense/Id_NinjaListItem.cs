/*
 * Drives one button in the battle's summon list. It shows a ninja portrait and its leaf cost, and
 * every frame it greys the portrait while the shared leaf count in InfiniteDefManager is below
 * that cost. On click it spends the leaves and asks the manager to spawn that ninja.
 * InfiniteDefManager creates these items and sets the 1-based ninjaIdNum before Start runs.
 */
using UnityEngine;

public class Id_NinjaListItem : MonoBehaviour
{
    public int ninjaIdNum;
    public UISprite ninjaSprite;
    public UILabel needLeafNumLabel;
    public int needLeafNum;
    int heroGenerateNum;

    InfiniteDefManager infiniteDefManagerScript;


    // Use this for initialization
    void Start()
    {
        infiniteDefManagerScript = GameObject.Find("InfiniteDefManager").GetComponent<InfiniteDefManager>();
        ListItemSetting();

    }

    void ListItemSetting()
    {
        ninjaSprite.spriteName = "ninja" + ninjaIdNum.ToString() + "_2";
        // The cost table is 0-based while ninja ids start at 1, so ninja 1 reads entry 0.
        needLeafNum = NinjaInfoManager.Instance.needLeafNum[ninjaIdNum - 1];
        needLeafNumLabel.text = needLeafNum.ToString();
        heroGenerateNum = 0;
    }


    void EnabelGenerateCheck()
    {
        if (infiniteDefManagerScript.nowLeafAmountNum >= needLeafNum)
        {
            ninjaSprite.spriteName = "ninja" + ninjaIdNum.ToString();
            // Acts as a flag: 1 means the ninja is affordable this frame, and NinjaListClickAction
            // only spawns while it is above 0.
            heroGenerateNum = 1;
        }
        else
        {
            ninjaSprite.spriteName = "ninja" + ninjaIdNum.ToString() + "_2";
            heroGenerateNum = 0;
        }
    }

    public void NinjaListClickAction()
    {
        if (heroGenerateNum > 0 && infiniteDefManagerScript.defenseCondition == "play" && infiniteDefManagerScript.nowNinjaAmountNum < infiniteDefManagerScript.maxNinjaAmountNum)
        {
            heroGenerateNum = 0;
            infiniteDefManagerScript.nowLeafAmountNum = infiniteDefManagerScript.nowLeafAmountNum - needLeafNum;
            ninjaSprite.spriteName = "ninja" + ninjaIdNum.ToString() + "_2";

            // Charging stops once leaves reach the maximum, and spending brings the count below it
            // again, so charging has to restart. Example: with 500 of 500 and a cost of 100, 400
            // remain and the charge coroutine resumes.
            if (infiniteDefManagerScript.chargeCondition == "off")
            {
                infiniteDefManagerScript.StartLeafAction();
            }

            infiniteDefManagerScript.NinjaInstantiate(ninjaIdNum);

        }

    }


    // Update is called once per frame
    void Update()
    {
        EnabelGenerateCheck();
    }
}
