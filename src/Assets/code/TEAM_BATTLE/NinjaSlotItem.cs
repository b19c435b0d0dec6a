/*
 * Shows one slot of the player's lineup in the battle list: the fighter sprite for slotNum, plus a
 * background and cover that reflect that round's state. slotNum counts from 1 like nowRoundNum,
 * and the state is read only once, in Start.
 */
using SimpleJSON;
using SA.Common.Pattern;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NinjaSlotItem : MonoBehaviour
{
		public int slotNum;
		public UISprite slotBgSprite;
		public UISprite ninjaSprite;
		public UISprite coverSprite;

		// Use this for initialization
		void Start ()
		{
				coverSprite.gameObject.SetActive (false);
				ninjaSprite.spriteName = "ninja" + NinjaInfoManager.Instance.ninjaTeamPositionData [slotNum - 1];

				ResetSlotCondition ();

		}

		/// <summary>
		/// The current round is highlighted and later rounds are plain. Finished rounds get a win
		/// cover for roundResult 1 or a defeat cover for any other value; e.g. at round 4, slot 2
		/// with result 2 shows defeat.
		/// </summary>
		void ResetSlotCondition ()
		{

				if (NinjaInfoManager.Instance.nowRoundNum == slotNum) {

						slotBgSprite.spriteName = "ninjalist_bg_now";
						coverSprite.gameObject.SetActive (false);
			
				} else if (NinjaInfoManager.Instance.nowRoundNum < slotNum) {

						slotBgSprite.spriteName = "ninjalist_bg";
						coverSprite.gameObject.SetActive (false);

				} else if (NinjaInfoManager.Instance.roundResult [slotNum - 1] == 1) {

						slotBgSprite.spriteName = "ninjalist_bg";
						coverSprite.gameObject.SetActive (true);
						coverSprite.spriteName = "ninjalist_bg_win";

				} else {

						slotBgSprite.spriteName = "ninjalist_bg";
						coverSprite.gameObject.SetActive (true);
						coverSprite.spriteName = "ninjalist_bg_defeat";
				}

		}

		
		// Update is called once per frame
		void Update ()
		{
	
		}
}
