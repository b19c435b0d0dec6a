/*
 * Runs the team battle scene round by round and holds the prefabs and effect lists that the attack
 * scripts read. Start speeds time up and sets up the first round. RoundSetting rebuilds both
 * teams' slot sets and recounts win points from NinjaInfoManager.roundResult. It then starts
 * BattleInitialize, which shows the last round's result and the round number before setting
 * battleCondition to "play". After round ten, that coroutine opens the result popup instead.
 * Update redraws the currency labels every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BattleManager : MonoBehaviour {

	public string battleCondition;
	public string roundCondition;

	public GameObject myTeamSlotSet;
	public GameObject oppTeamSlotSet;

	public GameObject myTeamNinja;
	public GameObject oppTeamNinja;

	public UILabel myTeamNameLabelTop;
	public UILabel oppTeamNameLabelTop;
	public UILabel myTeamNameLabelList;
	public UILabel oppTeamNameLabelList;

	private int myWinPoint;
	private int oppWinPoint;

	public UILabel myWinPointLabel;
	public UILabel oppWinPointLabel;

	public GameObject resultPopUpObject;
	public GameObject battleStopPopUp;
	public UILabel battleResultLabel;
	public UILabel battlePointLabel;
	public UILabel battleRewardLabel;

	public UILabel goldLabel;
	public UILabel meatLabel;
	public UILabel rubyLabel;
	public UILabel stoneLabel;

	public UISprite roundNumSprite;
	public UISprite myResultSprite;
	public UISprite oppResultSprite;

	public GameObject attackObject_Linear;
	public GameObject attackObject_Parabola;

	public GameObject[] damagaEffect;
	public GameObject criticalEffect;
	public GameObject avoidEffect;

	public GameObject slotParent;

	void Awake () {

	}

	// Use this for initialization
	void Start () {
        //for battle speed up
        Time.timeScale = 3;
        // WaitForSeconds uses scaled time, so at a timeScale of 3 each one-second wait in
        // BattleInitialize lasts about a third of a real second.
        RoundSetting ();
		// There is one entry per round. A value of 1 means the player won, 2 means the opponent
		// won, and any other value counts for neither.
		NinjaInfoManager.Instance.roundResult = new int[10];

		myTeamNameLabelTop.text = NinjaInfoManager.Instance.pvpNickNamePlayer;
		myTeamNameLabelList.text = NinjaInfoManager.Instance.pvpNickNamePlayer;
		oppTeamNameLabelTop.text = NinjaInfoManager.Instance.oppTeamNickName;
		oppTeamNameLabelList.text = NinjaInfoManager.Instance.oppTeamNickName;

		BgmPlay ();
	}

	public void BgmPlay(){
		BgmManager.Instance.Stop ();
		BgmManager.Instance.PlayMusic (BgmManager.Instance.teamBattlePlay, true);
	}

	void TeamSlotSetIntantiate(){

		// These positions are local to slotParent, with the player's set on the left and the
		// opponent's set 366 units to the right.
		Vector3 mySlotPos = new Vector3 (-20f, 10f, 0f);
		Vector3 oppSlotPos = new Vector3 (346f, 10f, 0f);

		GameObject mySlotSet = Instantiate (myTeamSlotSet) as GameObject;
		// localScale is reset after parenting so that the new set does not keep a scale inherited
		// from the reparent.
		mySlotSet.transform.parent = slotParent.transform;
		mySlotSet.transform.localPosition = mySlotPos;
		mySlotSet.transform.localScale = Vector3.one;

		GameObject oppSlotSet = Instantiate (oppTeamSlotSet) as GameObject;
		oppSlotSet.transform.parent = slotParent.transform;
		oppSlotSet.transform.localPosition = oppSlotPos;
		oppSlotSet.transform.localScale = Vector3.one;
	}

	void TeamSlotClear(){
		// This runs before TeamSlotSetIntantiate, so the tag lookups find the previous round's
		// sets instead of the freshly created ones.
		GameObject mySlotSetClear = GameObject.FindGameObjectWithTag ("myteamslot");
		GameObject oppSlotSetClear = GameObject.FindGameObjectWithTag ("oppteamslot");
		Destroy (mySlotSetClear);
		Destroy (oppSlotSetClear);
	}

	public void RoundSetting(){

		TeamSlotClear ();
		TeamSlotSetIntantiate ();

		// The battle stays in "stop" until BattleInitialize has shown the result and round
		// banners.
		battleCondition = "stop";
		CheckWinPoint ();
		StartCoroutine (BattleInitialize ());
	}

	void CheckWinPoint(){
		myWinPoint = 0;
		oppWinPoint = 0;
		for(int i=0;i<10;i++){
			if(NinjaInfoManager.Instance.roundResult[i] == 1){
				myWinPoint++;
			}else if(NinjaInfoManager.Instance.roundResult[i] == 2){
				oppWinPoint++;
			}
		}
		myWinPointLabel.text = myWinPoint.ToString ();
		oppWinPointLabel.text = oppWinPoint.ToString ();
	}

	IEnumerator BattleInitialize(){
		//for beter performance
		RefreshNinjaSlot();

		// A round number of 11 or more means all ten rounds are done. Rounds 2 to 10 show the
		// previous round's result, and round 1 has nothing to show.
		if (NinjaInfoManager.Instance.nowRoundNum >= 11) {
			roundCondition = "end";
			ResultSpriteShow();
		}else if (NinjaInfoManager.Instance.nowRoundNum == 1) {
			roundCondition = "first";
		}else if(NinjaInfoManager.Instance.nowRoundNum > 1 && NinjaInfoManager.Instance.nowRoundNum < 11){
			roundCondition = "ing";
			ResultSpriteShow();
		}
		 
		yield return  new WaitForSeconds(1f);
		
		myResultSprite.gameObject.SetActive (false);
		oppResultSprite.gameObject.SetActive (false);
		
		if(roundCondition == "ing"){
			RefreshNinjaObject();
		}
		
		if (roundCondition == "ing") {
			roundNumSprite.gameObject.SetActive (true);
			roundNumSprite.spriteName = "round" + NinjaInfoManager.Instance.nowRoundNum;
		}else if(roundCondition == "first"){
			roundNumSprite.gameObject.SetActive (true);
			roundNumSprite.spriteName = "round1";
		}
		yield return  new WaitForSeconds(1f);
		roundNumSprite.gameObject.SetActive (false);
		
		// At "end", battleCondition stays "stop". Enabling the popup runs
		// BattleResultPop.OnEnable, which tallies the results and schedules the return to the
		// lounge.
		if (roundCondition == "end") {
			resultPopUpObject.SetActive(true);
		}else if(roundCondition == "ing") {
			battleCondition = "play";
		}else if(roundCondition == "first"){
			battleCondition = "play";
		}
	}

	void ResultSpriteShow(){
		myResultSprite.gameObject.SetActive(true);
		oppResultSprite.gameObject.SetActive(true);

		// nowRoundNum - 2 gives the previous round's slot. For example, in round 3 it reads index
		// 1, which holds round 2's result, and at 11 it reads index 9 for round ten. Any other
		// value leaves the sprite names as they were.
		if(NinjaInfoManager.Instance.roundResult[NinjaInfoManager.Instance.nowRoundNum -2] == 1){
			myResultSprite.spriteName = "result_win";
			oppResultSprite.spriteName = "result_lose";
		}else if(NinjaInfoManager.Instance.roundResult[NinjaInfoManager.Instance.nowRoundNum -2] == 2){
			myResultSprite.spriteName = "result_lose";
			oppResultSprite.spriteName = "result_win";
		}
	}

	void RefreshNinjaObject(){
		// Turning each object off and on again re-runs its OnDisable and OnEnable, which resets
		// the ninjas between rounds.
		myTeamNinja.SetActive (false);
		oppTeamNinja.SetActive (false);
		myTeamNinja.SetActive (true);
		oppTeamNinja.SetActive (true);
	
	}

	void RefreshNinjaSlot(){
		myTeamSlotSet.SetActive (false);
		oppTeamSlotSet.SetActive (false);
		myTeamSlotSet.SetActive (true);
		oppTeamSlotSet.SetActive (true);
	}


	public void BattleStopCheck(){
		battleStopPopUp.SetActive (true);
	}

	public void BattleContinue(){
		battleStopPopUp.SetActive (false);
	}

	/// <summary>
	/// The cancel path and the finish path do the same thing: play the button sound and load the
	/// lounge scene.
	/// </summary>
	public void BattleCancel(){
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
		SceneManager.LoadScene ("Pvp_lounge");
	}

	public void GoLounge(){
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
		SceneManager.LoadScene ("Pvp_lounge");
	}

	void RefreshPointLabel()
	{
		long goldNum = CoinManager.Instance.Coins;
		// The "#,###" format turns zero into an empty string, so zero and negative amounts use
		// plain ToString. Positive amounts get separators, so 1234567 becomes "1,234,567".
		if (goldNum <= 0) {
			goldLabel.text = goldNum.ToString ();
		} else {
			goldLabel.text = GetCommaText (goldNum);
		}

		long meatNum = CoinManager.Instance.Meats;
		if (meatNum <= 0) {
			meatLabel.text = meatNum.ToString ();
		} else {
			meatLabel.text = GetCommaText (meatNum);
		}

		long rubyNum = CoinManager.Instance.Rubys;
		if (rubyNum <= 0) {
			rubyLabel.text = rubyNum.ToString ();
		} else {
			rubyLabel.text = GetCommaText (rubyNum);
		}

		long stoneNum =  CoinManager.Instance.Stones;
		if (stoneNum <= 0) {
			stoneLabel.text = stoneNum.ToString ();
		} else {
			stoneLabel.text = GetCommaText (stoneNum);
		}
	}
	
	public string GetCommaText(long number)
	{
		// The group separator comes from the current culture.
		return string.Format("{0:#,###}", number);
	}
	
	// Update is called once per frame
	void Update () {
		// The labels follow CoinManager every frame, so rewards added at the end of the battle
		// show up right away.
		RefreshPointLabel ();
	}
}
