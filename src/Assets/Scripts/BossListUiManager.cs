/*
 * Switches the boss list screen among three tabs (normal, crazy and extreme). Each open method
 * lights one tab button, greys the other two and shows only the matching list set. Enabling the
 * object always resets the screen to the normal tab.
 */
using UnityEngine;

public class BossListUiManager : MonoBehaviour {

	public UnityEngine.GameObject bossListSet1;
	public UnityEngine.GameObject bossListSet2;
	public UnityEngine.GameObject bossListSet3;

	public UISprite btSprite_normalBoss;
	public UISprite btSprite_crazyBoss;
	public UISprite btSprite_extreamBoss;

	/// <summary>
	/// Looked up on each enable; no method shown here reads it.
	/// </summary>
	private NavigationManager navigationManagerScript;

	void OnEnable () {
		navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
		// Each time the screen is shown it opens on the normal tab, whichever tab was open before.
		NormalBossUiOpen();
	}

	public void NormalBossUiOpen(){
		btSprite_normalBoss.spriteName = "boss_bt_world";
		btSprite_crazyBoss.spriteName = "boss_bt_world_grey";
		btSprite_extreamBoss.spriteName = "boss_bt_world_grey";
		bossListSet1.SetActive(true);
		bossListSet2.SetActive(false);
		bossListSet3.SetActive(false);
	}

	public void CrazyBossUiOpen(){
		btSprite_normalBoss.spriteName = "boss_bt_world_grey";
		btSprite_crazyBoss.spriteName = "boss_bt_world";
		btSprite_extreamBoss.spriteName = "boss_bt_world_grey";
		bossListSet1.SetActive(false);
		bossListSet2.SetActive(true);
		bossListSet3.SetActive(false);
	}

	public void ExtreamBossUiOpen(){
		btSprite_normalBoss.spriteName = "boss_bt_world_grey";
		btSprite_crazyBoss.spriteName = "boss_bt_world_grey";
		btSprite_extreamBoss.spriteName = "boss_bt_world";
		bossListSet1.SetActive(false);
		bossListSet2.SetActive(false);
		bossListSet3.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
