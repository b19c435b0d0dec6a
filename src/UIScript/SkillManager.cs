/*
 * Drives the upgradeable skills: Start reads per-skill base, upgrade, max and cost values from
 * seven CsvLoader rows, derives current values from the saved skill levels, then starts one
 * endless realtime coroutine per unlocked auto skill. Auto spawn and auto evolution act each cycle
 * only while their saved on/off pref is 1, which the toggle methods flip, so a switch takes effect
 * at the next tick without restarting anything. Auto ruby runs a single fill cycle, spawns a
 * reward, and starts again only after AutoRubyRewardAction pays out, either on a tap or when the
 * 1200-second claim countdown runs out.
 */
using UnityEngine;
using System.Collections;

public class SkillManager : MonoBehaviour {
	
	/// <summary>
	/// Indexed by CSV skill row: 0 unit amount, 2 spawn count, 3 spawn level, 4 auto spawn, 5 auto
	/// evolution, 6 auto ruby; row 1 is loaded, but the cooldown formula below uses fixed constants
	/// instead.
	/// </summary>
	public int[] skillBaseNum;
	public int[] skillUpgradeNum;
	public int[] skillMaxNum;
	public int[] baseCostNum;
	public int[] addCostNum;
	
	private int skillListAmount;
	
	public int skillNowNum_NinjaAmount;
	public float skillNowNum_SpawnCoolTime;
	public int skillNowNum_SpawnCount;
	public int skillNowNum_SpawnLevel;
	
	public int skillNowNum_AutoSpawn;
	public int skillNowNum_AutoEvolution;
	public int skillNowNum_AutoRuby;
	
	public GameObject autoSpawnObject;
	public GameObject autoEvolutionObject;
	public GameObject autoRubyObject;
	
	public UISlider autoSpawnSlider;
	public UISlider autoEvolutionSlider;
	public UISlider autoRubySlider;
	
	public int autoRubyAmountNum;
	public GameObject autoRubyReward;
	
	public UISprite autoSpawnSprite;
	public UISprite autoEvolutionSprite;
	
	public GameObject autoGetSet;
	public UILabel timeLabel;
	
	/// <summary>
	/// Seconds elapsed in the current auto-ruby claim countdown; separate from the local variables
	/// of the same name that track the saved fill progress.
	/// </summary>
	private int currentTime;
	private IEnumerator timeCoroutine;
	private IEnumerator autoRubyCoroutine;
	
	public GameObject skillLevelUpEffect;
	
	private GameObject[] target;
	
	private NinjaManager ninjaManagerScript;
	
	void Awake() {
		ninjaManagerScript=GameObject.Find("NinjaManager").GetComponent<NinjaManager>();
	}
	
	// Use this for initialization
	void Start () {
		skillListAmount=7;
		CsvDataLoad();
		ReloadSkillData();
		
		AutoSkillRun();
	}
	
	private void CsvDataLoad() {
		skillBaseNum=new int[skillListAmount];
		for(int i=0;i<skillListAmount;i++) {
			skillBaseNum[i]=(int)CsvLoader.Instance.skillLevelData[i]["BaseData"];
		}
		skillUpgradeNum=new int[skillListAmount];
		for(int i=0;i<skillListAmount;i++) {
			skillUpgradeNum[i]=(int)CsvLoader.Instance.skillLevelData[i]["UpgradeData"];
		}
		skillMaxNum=new int[skillListAmount];
		for(int i=0;i<skillListAmount;i++) {
			skillMaxNum[i]=(int)CsvLoader.Instance.skillLevelData[i]["MaxData"];
		}
		baseCostNum=new int[skillListAmount];
		for(int i=0;i<skillListAmount;i++) {
			baseCostNum[i]=(int)CsvLoader.Instance.skillLevelData[i]["BaseCost"];
		}
		addCostNum=new int[skillListAmount];
		for(int i=0;i<skillListAmount;i++) {
			addCostNum[i]=(int)CsvLoader.Instance.skillLevelData[i]["AddCost"];
		}
	}
	
	public void ReloadSkillData() {
		// 최대 동시 소환 수, baseData + upgradeData*(nowLevel-1)
		int amountSkillLevelNum=StatController.instance.GetPrefsInt("skill_amount");
		// Level 1 gives the base value and each further level adds one upgrade step, e.g. base 10,
		// upgrade 2, level 4 gives 16.
		skillNowNum_NinjaAmount=skillBaseNum[0]+skillUpgradeNum[0]*(amountSkillLevelNum-1);
		// 주기 쿨타임, (5.60~2.1)-(nowLevel-1)*0.1
		int spawnCoolSkillLevelNum=StatController.instance.GetPrefsInt("skill_cooltime");
		// Rounds to two decimals to drop float error: level 1 gives 5.6, level 6 gives 5.1.
		float skillCoolTime=Mathf.Round((5.6f-(0.1f*(spawnCoolSkillLevelNum-1)))*100f);
		skillCoolTime=skillCoolTime/100f;
		skillNowNum_SpawnCoolTime=skillCoolTime;
		// 소환시 생성하는 유닛 수, baseData + upgradeData*(nowLevel-1)
		int spawnCountSkillLevelNum=StatController.instance.GetPrefsInt("skill_count");
		skillNowNum_SpawnCount=skillBaseNum[2]+skillUpgradeNum[2]*(spawnCountSkillLevelNum-1);
		// 소환시 유닛 레벨 획득 확률 증가, baseData + upgradeData*(nowLevel-1)
		int spawnLevelSkillLevelNum=StatController.instance.GetPrefsInt("skill_levelup");
		skillNowNum_SpawnLevel=skillBaseNum[3]+skillUpgradeNum[3]*(spawnLevelSkillLevelNum-1);
		// 자동 소환 쿨타임, baseData - upgradeData*(nowLevel-1)
		int autospawnLevelSkillLevelNum=StatController.instance.GetPrefsInt("skill_autospawn");
		// Auto skills count down instead: each level above 1 subtracts one upgrade step from the
		// base interval in seconds.
		skillNowNum_AutoSpawn=skillBaseNum[4]-skillUpgradeNum[4]*(autospawnLevelSkillLevelNum-1);
		// 자동 진화 쿨타임, baseData - upgradeData*(nowLevel-1)
		int autoevolutionLevelSkillLevelNum=StatController.instance.GetPrefsInt("skill_autoevolution");
		skillNowNum_AutoEvolution=skillBaseNum[5]-skillUpgradeNum[5]*(autoevolutionLevelSkillLevelNum-1);
	}
	
	public void AutoSkillRun() {
		AutoSpawnActivationCheck();
		AutoEvolutionActivationCheck();
		AutoRubyActivationCheck();
	}
	
	public void AutoSpawnActivationCheck() {
		int autoSpawnActivation=StatController.instance.GetPrefsInt("skillActivation_autospawn");
		// Any nonzero activation flag unlocks the skill; the sprite only reflects the on/off pref,
		// and the coroutine starts either way.
		if(autoSpawnActivation!=0) {
			autoSpawnObject.SetActive(true);
			int autoSpawnOnOff=StatController.instance.GetPrefsInt("skillOnOff_autospawn");
			if(autoSpawnOnOff==1) {
				autoSpawnSprite.spriteName="icon_ingame_skill2";
			} else {
				autoSpawnSprite.spriteName="icon_ingame_skill2_1";
			}
			StartCoroutine(AutoSpawn());
		}
	}
	
	private IEnumerator AutoSpawn() {
		while(true) {
			int autospawn_skillLevelNum=StatController.instance.GetPrefsInt("skill_autospawn");
			skillNowNum_AutoSpawn=skillBaseNum[4]-skillUpgradeNum[4]*(autospawn_skillLevelNum-1);
			// Runs the progress bar alongside the wait; the interval is recomputed every cycle, so
			// an upgrade applies from the next one.
			StartCoroutine(AutoSpawnTime(skillNowNum_AutoSpawn));
			// Realtime wait, so the cycle keeps its pace when Time.timeScale changes.
			yield return new WaitForSecondsRealtime((float)skillNowNum_AutoSpawn);
			int onOffCheck=StatController.instance.GetPrefsInt("skillOnOff_autospawn");
			int nowNinja=ninjaManagerScript.ninjaAmountNow;
			int maxNinja=ninjaManagerScript.ninjaAmountMax;
			if(nowNinja<maxNinja && onOffCheck==1) {
				int skillLevelProb=skillNowNum_SpawnLevel;
				// Level roll: values 0-4 stand; a higher roll is rerolled, 70% into 0-5 and 30%
				// across the full range again, e.g. SpawnLevel 10 and a first roll of 7 usually
				// ends in 0-5.
				int ranVal=Random.Range(0,skillLevelProb);
				if(ranVal>4) {
					int ranVal2=Random.Range(0,10);
					if(ranVal2<7) {
						ranVal=Random.Range(0,6);
					}  else {
						ranVal=Random.Range(0,skillLevelProb);
					}
				} 
				// Rolls at or above clearNinjaLevelNum-1 fall back to level 0.
				if(ranVal>=NinjaInfoManager.Instance.clearNinjaLevelNum-1) {
					ranVal=0; // v1소환
				}
				ninjaManagerScript.AddNinjaInstantiate(ranVal);
			}
		}
	}
	
	public IEnumerator AutoSpawnTime(float maxTime) {
		float time=0.0f;
		// Fills the slider in whole-second steps, e.g. maxTime 5 shows 0.2, 0.4 up to 1.0; a
		// maxTime of 0 or less leaves it untouched.
		while(time < maxTime){
			yield return new WaitForSecondsRealtime(1.0f);
			time++;
			autoSpawnSlider.value=time/maxTime;
		}
	}
	
	public void AutoSpawnOnOff() {
		int autoSpawnOnOff=StatController.instance.GetPrefsInt("skillOnOff_autospawn");
		// Only 0 switches on; any other stored value switches off.
		if(autoSpawnOnOff==0) {
			StatController.instance.SetPrefs("skillOnOff_autospawn",1);
			autoSpawnSprite.spriteName="icon_ingame_skill2";
		} else {
			StatController.instance.SetPrefs("skillOnOff_autospawn",0);
			autoSpawnSprite.spriteName="icon_ingame_skill2_1";
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}
	
	public void AutoEvolutionActivationCheck() {
		int autoEvolutionActivation=StatController.instance.GetPrefsInt("skillActivation_autoevolution");
		if(autoEvolutionActivation!=0) {
			autoEvolutionObject.SetActive(true);
			int autoEvolutionOnOff=StatController.instance.GetPrefsInt("skillOnOff_autoevolution");
			if(autoEvolutionOnOff==1) {
				autoEvolutionSprite.spriteName="icon_ingame_skill1";
			} else {
				autoEvolutionSprite.spriteName="icon_ingame_skill1_1";
			}
			StartCoroutine(AutoEvolution());
		}
	}
	
	private IEnumerator AutoEvolution() {
		while(true) {
			int autoevolution_skillLevelNum=StatController.instance.GetPrefsInt("skill_autoevolution");
			skillNowNum_AutoEvolution=skillBaseNum[5]-skillUpgradeNum[5]*(autoevolution_skillLevelNum-1);
			StartCoroutine(AutoEvolutionTime(skillNowNum_AutoEvolution));
			yield return new WaitForSecondsRealtime((float)skillNowNum_AutoEvolution);
			int onOffCheck=StatController.instance.GetPrefsInt("skillOnOff_autoevolution");
			if(onOffCheck==1) {
				NinjaInfoManager.Instance.NinjaMemberInfoLoad();
				// Takes the lowest level with at least two units that is not flagged DontEvoNinja,
				// then breaks, so at most one level evolves per cycle; the break happens even when
				// the limit check below fails.
				for(int i=0;i<NinjaInfoManager.Instance.clearNinjaLevelNum;i++) {
					int dontEvolutionCheck=StatController.instance.GetPrefsInt("DontEvoNinja"+(i+1).ToString());
					if(NinjaInfoManager.Instance.ninjaAmount[i]>=2 && dontEvolutionCheck!=1) {
						int ninjaV=i+1;
						if(ninjaV<ninjaManagerScript.limitNinjaNum && ninjaV<NinjaInfoManager.Instance.evoNinjaNum) {
							// Every object of that level is destroyed and their count handed to
							// NinjaManager, which evolves them into level i+2.
							target=GameObject.FindGameObjectsWithTag("ninja_v"+(i+1));
							foreach(GameObject destroyTarget in target) {
								Destroy(destroyTarget.gameObject);
							}
							ninjaManagerScript.evolutionHeroAmount=target.Length;
							ninjaManagerScript.evolutionTargetNum=i+1+1;
							ninjaManagerScript.evolutionSourceNum=i+1;
							ninjaManagerScript.EvolutionNinja();
						}
						// Reloaded so the counts reflect the destroyed and evolved units.
						NinjaInfoManager.Instance.NinjaMemberInfoLoad();
						break;
					}
				}
			}
		}
	}
	
	public IEnumerator AutoEvolutionTime(float maxTime) {
		float time=0.0f;
		while(time < maxTime){
			yield return new WaitForSecondsRealtime(1.0f);
			time++;
			autoEvolutionSlider.value=time/maxTime;
		}
	}
	
	public void AutoEvolutionOnOff() {
		int autoEvolutionOnOff=StatController.instance.GetPrefsInt("skillOnOff_autoevolution");
		if(autoEvolutionOnOff==0) {
			StatController.instance.SetPrefs("skillOnOff_autoevolution",1);
			autoEvolutionSprite.spriteName="icon_ingame_skill1";
		} else {
			StatController.instance.SetPrefs("skillOnOff_autoevolution",0);
			autoEvolutionSprite.spriteName="icon_ingame_skill1_1";
		}
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}
	
	public void AutoRubyActivationCheck() {
		// Hides the claim countdown while a new fill cycle runs.
		autoGetSet.SetActive(false);
		int autoRubyActivation=StatController.instance.GetPrefsInt("skillActivation_autoruby");
		if(autoRubyActivation > 0) {
			autoRubyObject.SetActive(true);
			StartCoroutine(AutoRuby());
		}
	}
	
	private IEnumerator AutoRuby() {
		while(true) {
			int autoruby_skillLevelNum=StatController.instance.GetPrefsInt("skill_autoruby");
			skillNowNum_AutoRuby=skillBaseNum[6]-skillUpgradeNum[6]*(autoruby_skillLevelNum-1);
			int currentTime=StatController.instance.GetPrefsInt("currentTime_autoruby");
			// StartCoroutine runs AutoRubyTime up to its first yield immediately, so
			// skillNowNum_AutoRuby is already raised to at least 60 when the wait below reads it.
			StartCoroutine(AutoRubyTime(skillNowNum_AutoRuby));
			// Waits only the remaining time, because progress is saved every second: 300 seconds
			// with 120 saved waits 180.
			yield return new WaitForSecondsRealtime((float)(skillNowNum_AutoRuby-currentTime));
			int basicReward=Random.Range(4,10);
			// Reward is 4-9 rubies scaled by 0.5% per point of magicFinalStat[4], plus one,
			// truncated: base 6 with stat 100 gives 6+3+1=10.
			autoRubyAmountNum=(int)(basicReward+(basicReward*(NinjaInfoManager.Instance.magicFinalStat[4]*0.005f))+1);
			Vector3 rewardPosition=new Vector3(-3.0f, -3.7f,0.0f);
			Instantiate(autoRubyReward,rewardPosition,Quaternion.identity);
			timeCoroutine = AutoGetRubyAction();
			StartCoroutine(timeCoroutine);
			autoGetSet.SetActive(true);
			// Leaves after one cycle; AutoRubyRewardAction calls AutoRubyActivationCheck to start
			// the next.
			break;
		}
	}
	
	public IEnumerator AutoRubyTime(float maxTime) {
		int autoruby_skillLevelNum=StatController.instance.GetPrefsInt("skill_autoruby");
		skillNowNum_AutoRuby=skillBaseNum[6]-skillUpgradeNum[6]*(autoruby_skillLevelNum-1);
		// Fill time never drops below 60 seconds, e.g. base 100, upgrade 10, level 6 computes 50
		// and becomes 60.
		if(skillNowNum_AutoRuby<60) {
			skillNowNum_AutoRuby=60;
		}
		maxTime=skillNowNum_AutoRuby;
		int currentTime=StatController.instance.GetPrefsInt("currentTime_autoruby");
		while(currentTime < maxTime){
			yield return new WaitForSecondsRealtime(1.0f);
			currentTime++;
			// Saving every second lets a later AutoRuby run resume from this point.
			StatController.instance.SetPrefs("currentTime_autoruby",currentTime);
			autoRubySlider.value=currentTime/maxTime;
		}
	}
	
	public void AutoRubyRewardAction() {
		// Stops the countdown first so it cannot call this method again; the countdown itself is
		// the caller once 1200 seconds pass.
		StopCoroutine(timeCoroutine);
		currentTime=0;
		CoinManager.Instance.AddRubys(autoRubyAmountNum);
		CoinManager.Instance.AddMeats(15);
		CoinManager.Instance.AddStones(2);
		Destroy(GameObject.FindGameObjectWithTag("reward_ruby"));
		// Clears saved progress so the next fill cycle starts from zero.
		StatController.instance.SetPrefs("currentTime_autoruby",0);
		autoRubySlider.value=0;
		AutoRubyActivationCheck();
	}
	
	public IEnumerator AutoGetRubyAction() {
		while(true) {
			yield return new WaitForSecondsRealtime(1.0f);
			currentTime++;
			if(currentTime <= 1200) {
				// Shows the time left out of 1200 seconds as mm:ss, e.g. 75 elapsed leaves 1125,
				// shown as 18:45; past 1200 the reward is paid automatically.
				int viewtimecurrent=1200-(((1200*currentTime)/1200));
				float min = Mathf.FloorToInt(viewtimecurrent / 60);
				float sec = viewtimecurrent % 60;
				timeLabel.text=string.Format ("{0:00}:{1:00}", min, sec);
			} else {
				AutoRubyRewardAction();
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
