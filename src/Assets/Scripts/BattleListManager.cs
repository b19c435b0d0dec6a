/*
 * Handles the buttons for entering battle modes by forwarding them to ServerDataManager. The PvP
 * entry first checks that every team position holds a ninja, and otherwise opens the team-check
 * popup through NavigationManager.
 */
using UnityEngine;

public class BattleListManager : MonoBehaviour {
	
	private ServerDataManager serverDataManagerScript;
	private NavigationManager navigationManagerScript;

	private int blackSlot;
	
	void Awake(){
		serverDataManagerScript = GameObject.Find ("ServerDataManager").GetComponent<ServerDataManager> ();
		navigationManagerScript = GameObject.Find ("NavigationManager").GetComponent<NavigationManager> ();
	}
	
	public void NinjaTeamCheck(){
		// The count is reset on each call so that an earlier check cannot block a later one.
		blackSlot = 0;
		// All ten team positions are scanned, and any value of zero or below counts as empty. A
		// single empty slot sends the player to the popup instead of into PvP.
		for(int i=0;i<10;i++){
			if(NinjaInfoManager.Instance.ninjaTeamPositionData[i] <=0){
				blackSlot++;
			}
		}
		if (blackSlot <= 0) {
			SaveDataCheck();
		}else{
			navigationManagerScript.TeamCheckPopOpen();
		}
	}
	
	private void SaveDataCheck(){
		serverDataManagerScript.PvpEnterButton();
	}
	
	public void IdefEnterCheck(){
		serverDataManagerScript.IdefEnterButton ();
	}
	public void TagMatchEnterCheck()
	{
		serverDataManagerScript.TagMatchEnterButton();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
