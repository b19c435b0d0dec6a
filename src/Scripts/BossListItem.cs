using UnityEngine;

public class BossListItem : MonoBehaviour
{
    public int bossListNum;

    public UILabel stageSetNum;

    public UISprite bossSprite;

    public UISprite groundSprite;

    string stageMoveEnable;

    int clearedStageNum;

    int targetStageNum;

    BossListManager bossListManagerScript;

    void OnEnable()
    {
        bossListManagerScript = GameObject.Find("BossListManager").GetComponent<BossListManager>();

        clearedStageNum = StatController.instance.GetPrefsInt("ClearStageRecord");
        
        // Sprite numbers repeat in blocks of 18. Items 1–18 use their own number, 19–36 subtract
        // 18, and 37 and up subtract 36. For example, item 20 shows "finaboss2_1". Grey variants
        // are shown until StageClearCheck unlocks the item.
        if (bossListNum < 19)
        {
            bossSprite.spriteName = "finaboss" + bossListNum.ToString() + "_1";
            groundSprite.spriteName = "bosslist_ground_grey";
        }
        else if (bossListNum >= 19 && bossListNum < 37)
        {
            bossSprite.spriteName = "finaboss" + (bossListNum - 18).ToString() + "_1";
            groundSprite.spriteName = "boss_bg_crazy_grey";
        }
        else
        {
            bossSprite.spriteName = "finaboss" + (bossListNum - 36).ToString() + "_1";
            groundSprite.spriteName = "boss_bg_crazy_grey";
        }

        // Starts locked. StageClearCheck may switch it to "on".
        stageMoveEnable = "off";

        StageClearCheck();
    }

    void StageClearCheck()
    {
        // Item 1 is always unlocked, whatever the saved record says.
        if (bossListNum == 1)
        {
            bossSprite.spriteName = "finaboss" + bossListNum.ToString();
            groundSprite.spriteName = "bosslist_ground";
            stageMoveEnable = "on";
        }
        else
        {
            // Integer division gives 100 stages per item. For example, a record of 250 unlocks
            // items up to 250/100 + 1 = 3.
            if (bossListNum <= (clearedStageNum / 100 + 1))
            {
                if (bossListNum < 19)
                {
                    bossSprite.spriteName = "finaboss" + bossListNum.ToString();
                    groundSprite.spriteName = "bosslist_ground";
                }
                else if (bossListNum >= 19 && bossListNum < 37)
                {
                    bossSprite.spriteName = "finaboss" + (bossListNum - 18).ToString();
                    groundSprite.spriteName = "boss_bg_crazy";
                }
                else
                {
                    bossSprite.spriteName = "finaboss" + (bossListNum - 36).ToString();
                    groundSprite.spriteName = "boss_bg_crazy";
                }
                stageMoveEnable = "on";
            }
        }
    }

    public void StageMoveAction()
    {
        // Locked items ignore the tap.
        if (stageMoveEnable == "on")
        {
            if(bossListNum == 1)
            {
                targetStageNum = 1;
            }
            else
            {
                // Targets the first stage of the item's 100-stage block. For example, item 3 gives
                // 100*3 - 100 + 1 = 201.
                targetStageNum = 100 * bossListNum - 100 + 1;
            }

            bossListManagerScript.targetStageNum = targetStageNum;

            bossListManagerScript.StageMovePopOpen();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
