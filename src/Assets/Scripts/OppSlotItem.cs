/*
 * Draws one opponent slot of a round-based battle: Start picks the ninja sprite from
 * NinjaInfoManager's opponent lineup, then ResetSlotCondition styles the slot from the shared
 * current round and round results.
 */
using UnityEngine;

public class OppSlotItem : MonoBehaviour
{
	// this script exist on battle round slot item


	public int slotNum;
	public UISprite slotBgSprite;
	public UISprite ninjaSprite;
	public UISprite coverSprite;

	void Start()
	{

		coverSprite.gameObject.SetActive(false);
		// slotNum is 1-based, so slot 1 reads oppTeamPositionData[0].
		ninjaSprite.spriteName = "ninja" + NinjaInfoManager.Instance.oppTeamPositionData[slotNum-1];

		ResetSlotCondition();

	}


	/// <summary>
	/// With nowRoundNum 3, slot 3 gets the "now" background, slots 4 and up stay plain, and slots 1
	/// and 2 show their win or defeat cover.
	/// </summary>
	void ResetSlotCondition()
	{

		// play, win 구분
		if(NinjaInfoManager.Instance.nowRoundNum == slotNum)
		{
			slotBgSprite.spriteName = "ninjalist_bg_now";
			coverSprite.gameObject.SetActive(false);
		}
		else if(NinjaInfoManager.Instance.nowRoundNum < slotNum)
		{
			slotBgSprite.spriteName = "ninjalist_bg";
			coverSprite.gameObject.SetActive(false);
		}
		else
		{

			// 라운드 결과(1=defeat,2=win)
			if(NinjaInfoManager.Instance.roundResult[slotNum-1] == 2)
			{
				slotBgSprite.spriteName = "ninjalist_bg";
				coverSprite.gameObject.SetActive(true);
				coverSprite.spriteName = "ninjalist_bg_win";
			}
			else
			{
				// Any result other than 2, including the 0 of a round not yet recorded, shows the
				// defeat cover.
				slotBgSprite.spriteName = "ninjalist_bg";
				coverSprite.gameObject.SetActive(true);
				coverSprite.spriteName = "ninjalist_bg_defeat";
			}

		}



	}



}
