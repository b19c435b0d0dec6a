/*
 * Sets up one entry in the boss list with its portrait, ruby call cost, call button and stored
 * kill count. It also lets the player spend rubies to summon that boss. Unlock state and whether
 * calling is allowed come from BossmobDefenseManager, and kill counts come from saved prefs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BossmobListItem : MonoBehaviour {
	public int bossMobNum;
	public UISprite bossMobSprite;
	public GameObject bossCallBt;
	public int bossCallCostNum;
	public UILabel bossCallCostLabel;

	public int bossKillNum;
	public UILabel bossKillLabel;

	private BossmobDefenseManager bossDefenseManagerScript;


	void Awake(){
		bossDefenseManagerScript = GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();
	}

	// Use this for initialization
	void Start () {
		BossmobListSetting();
	}

	private void BossmobListSetting(){
		// Bosses numbered below 50 cost 5 rubies to call; from 50 up they cost 10.
		if(bossMobNum < 50){
			bossCallCostNum = 5;
		}else{
			bossCallCostNum = 10;
		}

		// The next uncleared boss also counts as open: with bossClearLevel 3, bosses 1 to 4 show a
		// full portrait.
		if(bossDefenseManagerScript.bossClearLevel + 1  >= bossMobNum){
			//이미 깬 보스몹인 경우
			bossMobSprite.spriteName = "boss_profile"+bossMobNum.ToString();
			if(bossDefenseManagerScript.bossCallCondition == "no"){
				bossCallBt.SetActive(true);
				bossCallCostLabel.text = bossCallCostNum.ToString();
			}
		}else{
			//아직 안깬 보스몹인 경우
			bossMobSprite.spriteName = "boss_profile"+bossMobNum.ToString()+"_1";
			bossCallBt.SetActive(false);
		}

		//쌓인 킬수 표시하기
		bossKillNum = StatController.instance.GetPrefsInt("bossKill"+bossMobNum.ToString());
		bossKillLabel.text = bossKillNum.ToString();

		// While a boss call is in progress, every entry's call button is hidden, even for unlocked
		// bosses.
		if(bossDefenseManagerScript.bossCallCondition == "yes"){
			bossCallBt.SetActive(false);
		}
	}

	public void RequestBossCallByRuby(){
		if(CoinManager.Instance.Rubys >= bossCallCostNum){
			CoinManager.Instance.RemoveRubys(bossCallCostNum);
			// Boss numbers here start at 1, while the manager is passed a zero-based index.
			bossDefenseManagerScript.BossCallByRuby(bossMobNum-1);
			SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
		}else{
			Debug.Log("Let's go Shop foy Ruby~!!");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
