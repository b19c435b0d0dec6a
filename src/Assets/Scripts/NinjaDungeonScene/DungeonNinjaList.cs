/*
 * Sets up one slot in the dungeon's ninja list and shows whether that slot's ninja is at or below
 * the current progress, next in line, or locked. Start reads the slot's ninja number from
 * dungeonNinjaLevel, using ninjaListNum as a 1-based index. ItemConditionCheck then compares that
 * number with the manager's evoNinjaNum and switches sprites, labels and the ground stand.
 */
using UnityEngine;

public class DungeonNinjaList : MonoBehaviour {
	public int ninjaListNum;
	public int ninjaNum;

	public UILabel  statusLabel;
	public UILabel  statusLabelGrey;
	public UISprite ninjaSprite;
	public UISprite lockNinjaSprite;
	public UISprite groundSprite;

	NinjaDungeonManager ninjaDungeonManagerScript;
	// Use this for initialization
	void Start () {
		ninjaDungeonManagerScript = GameObject.Find ("NinjaDungeonManager").GetComponent<NinjaDungeonManager> ();
		ninjaNum = NinjaInfoManager.Instance.dungeonNinjaLevel [ninjaListNum - 1];
		ItemConditionCheck ();
	}

	void ItemConditionCheck () {
		// With evoNinjaNum 7, ninja 8 is next and shows its own sprite on the now stand under the
		// grey label. Ninja 9 and up show the lock sprite and lock stand. Ninja 7 and below take
		// the else branch with the active label.
		if (ninjaDungeonManagerScript.evoNinjaNum < ninjaNum) {
			ninjaSprite.gameObject.SetActive (false);
			lockNinjaSprite.gameObject.SetActive (true);
			statusLabel.gameObject.SetActive (false);
			statusLabelGrey.gameObject.SetActive (true);
			statusLabelGrey.text = ninjaNum.ToString () + " " + I2.Loc.LocalizationManager.GetTermTranslation ("Pvp/d_activate_off");
			if (ninjaDungeonManagerScript.evoNinjaNum + 1 == ninjaNum) {
				ninjaSprite.gameObject.SetActive (true);
				lockNinjaSprite.gameObject.SetActive (false);
				ninjaSprite.spriteName = "ninja" + ninjaNum.ToString ();
				groundSprite.spriteName = "ninjastand_now";
			} else {
				groundSprite.spriteName = "ninjastand_lock";
			}
		} else {
			ninjaSprite.gameObject.SetActive (true);
			lockNinjaSprite.gameObject.SetActive (false);
			ninjaSprite.spriteName = "ninja" + ninjaNum.ToString ();
			statusLabel.gameObject.SetActive (true);
			statusLabelGrey.gameObject.SetActive (false);
			statusLabel.text = ninjaNum.ToString () + " " + I2.Loc.LocalizationManager.GetTermTranslation ("Pvp/d_activate_on");
			groundSprite.spriteName = "ninjastand";
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
