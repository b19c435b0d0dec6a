/*
 * When enabled, shows the kill count and coin reward stored in NinjaInfoManager, then returns to
 * the lounge through InfiniteDefManager after 7 s.
 */
using UnityEngine;

public class Id_BattleResultPop : MonoBehaviour
{
    int killedMonsterAmount;
    int getCoinAmount;
    public UILabel killedMonsterNumLabel;
    public UILabel getCoinNumLabel;

    InfiniteDefManager infiniteDefManagerScript;
	
    void OnEnable()
    {
        infiniteDefManagerScript = GameObject.Find("InfiniteDefManager").GetComponent<InfiniteDefManager>();
        BattleResultCheck();
    }

    void BattleResultCheck()
    {
        killedMonsterAmount = NinjaInfoManager.Instance.iDefMonsterKillAmount;
        int sp4 = StatController.instance.GetPrefsInt("SpecialPack4");
        if(sp4 == 1)
        {
            // The displayed kill count is doubled when the "SpecialPack4" pref equals 1, so 15
            // shows as 30; the stored count is unchanged.
            killedMonsterAmount = killedMonsterAmount * 2;
        }
        killedMonsterNumLabel.text = killedMonsterAmount.ToString();
        getCoinAmount = NinjaInfoManager.Instance.iDefReward;
        getCoinNumLabel.text = getCoinAmount.ToString();
        // Invoke uses scaled time, so Time.timeScale changes this delay.
        Invoke("IdefGameOver", 7);
    }

    public void IdefGameOver()
    {
        infiniteDefManagerScript.BackToLounge();
    }
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
}
