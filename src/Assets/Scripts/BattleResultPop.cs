/*
 * When the result popup is enabled, it counts round wins from NinjaInfoManager.roundResult and
 * shows the win, draw or lose label with battle points and a stone reward. Eight scaled seconds
 * later, BattleGameOver writes the outcome into NinjaInfoManager, adds the stones through
 * CoinManager and returns to the lounge through BattleManager. The labels are hidden and the
 * points are zeroed on every enable, so reopening the popup recomputes everything.
 */
using UnityEngine;

public class BattleResultPop : MonoBehaviour {

	string battleResult;
	int myWinPoint;
	int oppWinPoint;
	int battlePoint;
	int rewardPoint;

	public UILabel battleResultLabel_win;
	public UILabel battleResultLabel_draw;
	public UILabel battleResultLabel_lose;
	public UILabel battlePointLabel;
	public UILabel rewardLabel;

	private BattleManager battleManagerScript;

	void OnEnable()
	{
		battleManagerScript = GameObject.Find ("BattleManager").GetComponent<BattleManager> ();

		battleResultLabel_win.gameObject.SetActive (false);
		battleResultLabel_draw.gameObject.SetActive (false);
		battleResultLabel_lose.gameObject.SetActive (false);
		battlePoint = 0;
		rewardPoint = 0;
		BattleResultCheck ();
	}

	void BattleResultCheck(){
		myWinPoint = 0;
		oppWinPoint = 0;

		for (int i=0; i<10; i++) 
		{
			if (NinjaInfoManager.Instance.roundResult [i] == 1) 
			{
				myWinPoint++;
			} else if (NinjaInfoManager.Instance.roundResult [i] == 2)
			{
				oppWinPoint++;
			}
		}

		// A draw gives 10 points and 2 stones, and a win gives 20 points and 5 stones. When the
		// SpecialPack4 pref equals 1, the points double to 20 or 40. A loss always gives -3 points
		// and no stones, with no doubling.
		if (myWinPoint == oppWinPoint) 
		{
			battleResult = "draw";
			battleResultLabel_draw.gameObject.SetActive(true);
			battlePoint = 10;
			int specialPack4 = StatController.instance.GetPrefsInt("SpecialPack4");
			if(specialPack4 == 1){
				battlePoint = battlePoint * 2;
			}
			battlePointLabel.text = battlePoint.ToString();
			rewardPoint = 2;
			rewardLabel.text = rewardPoint.ToString();
		} else if (myWinPoint > oppWinPoint)
		{
			battleResult = "win";
			battleResultLabel_win.gameObject.SetActive(true);
			battlePoint = 20;
			int specialPack4 = StatController.instance.GetPrefsInt("SpecialPack4");
			if(specialPack4 == 1){
				battlePoint = battlePoint * 2;
			}
			battlePointLabel.text = battlePoint.ToString();
			rewardPoint = 5;
			rewardLabel.text = rewardPoint.ToString();
		}else{
			battleResult = "lose";
			battleResultLabel_lose.gameObject.SetActive(true);
			battlePoint = -3;
			battlePointLabel.text = battlePoint.ToString();
			rewardPoint = 0;
			rewardLabel.text = rewardPoint.ToString();
		}

		// Invoke counts in scaled time, so BattleManager's timeScale of 3 shortens this 8-second
		// delay in real time.
		Invoke ("BattleGameOver", 8f);
	}

	public void BattleGameOver(){
		// These NinjaInfoManager fields carry the battle outcome out of this scene, since the
		// lounge is loaded right after.
		NinjaInfoManager.Instance.battleResultString = battleResult;
		NinjaInfoManager.Instance.teamBattlePoint = battlePoint;
		NinjaInfoManager.Instance.ticketUsed = 1;
		NinjaInfoManager.Instance.battlePlayed = 1;
		// Stones are added only here, so leaving through BattleCancel before this runs skips both
		// the reward and these updates.
		CoinManager.Instance.AddStones ((long)rewardPoint);

		battleManagerScript.GoLounge ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
