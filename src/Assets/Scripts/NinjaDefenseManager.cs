/*
 * Sets up and tracks the player's side of a defense stage. Awake loads per-character stat tables
 * from CsvLoader and sets the hero-skill recharge to 180 seconds. NinajaInstantiate reads the team
 * and leader hero from saved data, sets up the skill button, then spawns the ninjas with short
 * random delays. Each member's death calls NinjaAmountCount, which fails the stage when the last
 * member goes. The hero skill charges in real time, saving elapsed seconds under
 * currentTime_heroskill; HeroSkillAction spends the charge and restarts it.
 */
using UnityEngine;
using System.Collections;

public class NinjaDefenseManager : MonoBehaviour {

	public GameObject[] ninjaCharacterObject;
	public GameObject[] ninjaAttackObject;
	public GameObject[] ninjaAttackEffect;
	
	public long[] ninjaPowerNum;
	public long[] ninjaAddPower;
	public long[] ninjaSpeedNum;
	public long[] ninjaEnergyNum;
	public long[] ninjaAddEnergy;
	public long[] ninjaRewardNum;
	
	public int ninjaAmount;
	public int heroAmount;
	/// <summary>
	/// 1-based id of the leader hero, or 0 when there is none. It also picks hero prefabs and
	/// sprite names.
	/// </summary>
	public int heroNumNow;

	/// <summary>
	/// Members still alive: the ninjas plus the leader hero, counted down by NinjaAmountCount.
	/// </summary>
	int teamAmount;
	public GameObject ninjaGroup;
	public GameObject heroGroup;
	
	public int[] ninjaMemberNum;
	
	Vector3 NinjaPosition;
	Vector3 heroPosition;
	Vector3 skillBgPosition;
	Vector3 skillCutPosition;
	Vector3 skillEffectPosition;

	//hero get
	public string heroTeamCondition;
	public GameObject[] heroCharacterObject;
	public GameObject[] heroAttackObject;
	public GameObject[] heroSkillObject;
	public UISprite heroProfileImage;
	public GameObject blankHeroSkillBt;
	public GameObject heroSkillBt;
	public UISlider heroSkillSlider;
	public UISprite heroSkillCoverSprite;
	public UISprite heroSkillSprite;
	public UILabel skillChargeTimeLabel;
	
	public long[] heroPowerNum;
	public long[] heroAddPower;
	public long[] heroSpeedNum;
	public long[] heroEnergyNum;
	public long[] heroAddEnergy;
	public string heroTypeForSkill;
	public GameObject skillCutObject;
	public GameObject skillBgObject;
	public GameObject skillEffectObject;
	GameObject heroObjectForSkill;
	
	public GameObject rocketSkillObject;
	public GameObject[] rocketSkillEffect;
	public GameObject FireFallSkillObject;
	public GameObject WaterFallSkillObject;
	
	public int heroSkillRechargeTime;
	/// <summary>
	/// 1 when the hero skill can be used, 0 while it is charging.
	/// </summary>
	public int heroSkillAbailibleNum;
	/// <summary>
	/// Set to 1 once the charge coroutine has started, so repeated team checks do not start
	/// another.
	/// </summary>
	public int heroSkillChargeRun;
	
	public GameObject missEffectIcon;
	
	DefenseStageManager defenseStageManagerScript;
	void Awake () {
		defenseStageManagerScript=GameObject.Find ("DefenseStageManager").GetComponent<DefenseStageManager> ();		
		CsvDataLoad();
		heroSkillRechargeTime=180;
		heroSkillChargeRun=0;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	public void TeamStatusCheck(){
		NinjaInfoManager.Instance.leaderHeroNum=StatController.instance.GetPrefsInt("heroTeamPosition");
		ninjaAmount=NinjaInfoManager.Instance.ninjaMemberAmount;		
		
		//setting
		if(NinjaInfoManager.Instance.leaderHeroNum>0){
			heroAmount=1;		
		}else{
			heroAmount=0;
		}
		heroNumNow=NinjaInfoManager.Instance.leaderHeroNum;
		
		// Three ninjas and a leader hero give a teamAmount of 4.
		teamAmount=ninjaAmount+heroAmount;
		HeroMemberSetting();
		if(heroNumNow > 0 && heroSkillChargeRun==0){
			heroSkillChargeRun=1;
			HeroSkillActivationCheck();
		}
	}
	
	/// <summary>
	/// Shows the leader's profile and skill button sprites. With no hero it shows the blank button
	/// and profile 0.
	/// </summary>
	void HeroMemberSetting(){
		if(heroAmount!=0){
			heroProfileImage.spriteName="heroprofile"+heroNumNow.ToString();
			blankHeroSkillBt.SetActive(false);
			heroSkillBt.SetActive(true);
			heroSkillCoverSprite.spriteName="skillbt"+heroNumNow.ToString()+"_1";
			heroSkillSprite.spriteName="skillbt"+heroNumNow.ToString();
		}else{
			heroProfileImage.spriteName="heroprofile0";
			blankHeroSkillBt.SetActive(true);
			heroSkillBt.SetActive(false);
		}
	}
	
	/// <summary>
	/// Row i of each CSV table is read for prefab i, so each table needs at least as many rows as
	/// there are prefabs. long.Parse throws if a cell is not an integer.
	/// </summary>
	public void CsvDataLoad(){
		//ninja Data
		ninjaPowerNum=new long[ninjaCharacterObject.Length];
		for(int i=0;i<ninjaCharacterObject.Length;i++){
			ninjaPowerNum[i]=long.Parse(CsvLoader.Instance.ninjaData[i]["NinjaPower"].ToString());
		}		

		ninjaAddPower=new long[ninjaCharacterObject.Length];
		for(int i=0;i<ninjaCharacterObject.Length;i++){
			ninjaAddPower[i]=long.Parse(CsvLoader.Instance.ninjaData[i]["AddPower"].ToString());
		}
		
		ninjaEnergyNum=new long[ninjaCharacterObject.Length];
		for(int i=0;i<ninjaCharacterObject.Length;i++){
			ninjaEnergyNum[i]=long.Parse(CsvLoader.Instance.ninjaData[i]["NinjaEnergy"].ToString());
		}	
		
		ninjaAddEnergy=new long[ninjaCharacterObject.Length];
		for(int i=0;i<ninjaCharacterObject.Length;i++){
			ninjaAddEnergy[i]=long.Parse(CsvLoader.Instance.ninjaData[i]["AddEnergy"].ToString());
		}
		
		ninjaSpeedNum=new long[ninjaCharacterObject.Length];
		for(int i=0;i<ninjaCharacterObject.Length;i++){
			ninjaSpeedNum[i]=long.Parse(CsvLoader.Instance.ninjaData[i]["NinjaSpeed"].ToString());
		}	
		//hero Data
		heroPowerNum=new long[heroCharacterObject.Length];
		for(int i=0;i<heroCharacterObject.Length;i++){
			heroPowerNum[i]=long.Parse(CsvLoader.Instance.heroData[i]["HeroPower"].ToString());
		}		

		heroAddPower=new long[heroCharacterObject.Length];
		for(int i=0;i<heroCharacterObject.Length;i++){
			heroAddPower[i]=long.Parse(CsvLoader.Instance.heroData[i]["AddPower"].ToString());
		}
		
		heroEnergyNum=new long[heroCharacterObject.Length];
		for(int i=0;i<heroCharacterObject.Length;i++){
			heroEnergyNum[i]=long.Parse(CsvLoader.Instance.heroData[i]["HeroEnergy"].ToString());
		}	
		
		heroAddEnergy=new long[heroCharacterObject.Length];
		for(int i=0;i<heroCharacterObject.Length;i++){
			heroAddEnergy[i]=long.Parse(CsvLoader.Instance.heroData[i]["AddEnergy"].ToString());
		}
		
		heroSpeedNum=new long[heroCharacterObject.Length];
		for(int i=0;i<heroCharacterObject.Length;i++){
			heroSpeedNum[i]=long.Parse(CsvLoader.Instance.heroData[i]["HeroSpeed"].ToString());
		}		
	}
	
#region Character Instantiate -------------------------------------------------
	public void NinajaInstantiate(){

		TeamStatusCheck();
		StartCoroutine(NinjaWaveSetting(ninjaAmount));
	}
	
	public void HeroInstantiate(){
		float posX=Random.Range(0.5f,-0.8f);
		heroPosition=new Vector3(posX,4f,0f);
		// heroNumNow is 1-based, so leader 1 uses the first hero prefab.
		GameObject heroObjectOri=Instantiate(heroCharacterObject[heroNumNow-1]) as GameObject;
		heroObjectOri.transform.parent=heroGroup.transform;
		heroObjectOri.transform.localPosition=heroPosition;
		heroObjectOri.transform.localScale=new Vector3(1f,1f,0f);
	}

	/// <summary>
	/// Copies the saved team layout and loads soul stats before the first spawn. It then spawns
	/// ninjaAmount ninjas, 0.1 to 0.2 seconds apart.
	/// </summary>
	IEnumerator NinjaWaveSetting(int ninjaAmount){
		ninjaMemberNum=new int[NinjaInfoManager.Instance.ninjaTeamPositionData.Length];
		for(int i=0;i<NinjaInfoManager.Instance.ninjaTeamPositionData.Length;i++){
				
			ninjaMemberNum[i]=NinjaInfoManager.Instance.ninjaTeamPositionData[i];
		}		

		NinjaInfoManager.Instance.SoulStatLoad ();
		
		int count=0;
		do{
			// Battle stages place ninjas at x from -3 to -0.5; other stages use -3 to 1.
			if(defenseStageManagerScript.stageBattleType=="battle"){
				float mirrorPosX=Random.Range(-0.5f,-3f);		
				float posY=Random.Range(3.2f,3.7f);	
				NinjaPosition=new Vector3(mirrorPosX,posY,0f);
			}else{
				float posX=Random.Range(1.0f,-3f);		
				float posY=Random.Range(3.2f,3.7f);	
				NinjaPosition=new Vector3(posX,posY,0f);
			}
			
			
			// Layout entries are 1-based ninja ids, so an entry of 2 spawns the second prefab.
			int ninjaNum=ninjaMemberNum[count];
			GameObject ninjaObj=Instantiate(ninjaCharacterObject[ninjaNum-1]) as GameObject;
			ninjaObj.transform.parent=ninjaGroup.transform;
			ninjaObj.transform.localPosition=NinjaPosition;
			ninjaObj.transform.localScale=new Vector3(-1f,1f,0f);
			NinjaDefenseControl ninjaDefeseControlScript=ninjaObj.GetComponent<NinjaDefenseControl>();
			// The slot index is set right after Instantiate, before the ninja's Start uses it to
			// store its stats.
			ninjaDefeseControlScript.ninjaTeamNum=count;
			count++;
			float delayTime=Random.Range(0.1f,0.2f);
			yield return new WaitForSeconds(delayTime);
			
		}while(count<ninjaAmount);
	}
#endregion -------------------------------------------------------------------
#region Game Setting ----------------------------------------------------
	/// <summary>
	/// Called on each member's death. The call that takes teamAmount from 1 to 0 reports a failed
	/// stage, e.g. the fourth death in a team of 4.
	/// </summary>
	public void NinjaAmountCount(){
		if(teamAmount==1){
			teamAmount--;
			defenseStageManagerScript.StageClearCheck("fail");
		}else{
			teamAmount--;
		}
	}
#endregion ----------------------------------------------------------------
#region Hero Skill Acition ---------------------------------------------------
	public void HeroSkillAction(){
		// Needs a charged skill, a leader hero and play mode.
		if(heroSkillAbailibleNum>0 && heroNumNow>0 && defenseStageManagerScript.defensePlayMode=="play" && heroAmount>=1){
			// Resets the saved count to 0 and starts a new charge cycle before the effects play,
			// so the next 180-second wait begins at once.
			heroSkillAbailibleNum=0;
			StatController.instance.SetPrefs("currentTime_heroskill",0);
			HeroSkillActivationCheck();
			skillCutPosition=new Vector3(9f,-2f,0f);
			Instantiate(skillCutObject,skillCutPosition,Quaternion.identity);
			skillBgPosition=new Vector3(-15f,-2f,0f);
			Instantiate(skillBgObject,skillBgPosition,Quaternion.identity);
			skillEffectPosition=new Vector3(-4f,-4f,0f);
			Instantiate(skillEffectObject,skillEffectPosition,Quaternion.identity);
			// The skill itself is handed to the object tagged hero_d.
			heroObjectForSkill=GameObject.FindGameObjectWithTag("hero_d");
			HeroControl heroControlScript=heroObjectForSkill.GetComponent<HeroControl>();
			heroControlScript.SpecialSkillCall();
		}
	}	
#endregion -------------------------------------------------------------------	
	public void HeroSkillActivationCheck(){
		if(heroNumNow!=0){
			StartCoroutine(HeroSkillAbailibleCheck());
		}
	}		
	
	/// <summary>
	/// The body runs once. It starts the per-second counter, then waits the remaining real time:
	/// 180 - 60 = 120 seconds when 60 were already saved. After that it hides the timer label and
	/// marks the skill usable.
	/// </summary>
	IEnumerator HeroSkillAbailibleCheck(){
		while(true){
			int currentTime=StatController.instance.GetPrefsInt("currentTime_heroskill");
			StartCoroutine(HeroSkillChargeTime(heroSkillRechargeTime));
			// WaitForSecondsRealtime ignores Time.timeScale, so changing the time scale does not
			// slow the charge.
			yield return new WaitForSecondsRealtime(heroSkillRechargeTime-currentTime);
			skillChargeTimeLabel.gameObject.SetActive(false);
			heroSkillAbailibleNum=1;
			break;
		}
	}
	
	/// <summary>
	/// Counts from the saved value up to maxTime and saves each second, so a later check resumes
	/// from that count. It also updates the slider and a countdown label.
	/// </summary>
	public IEnumerator HeroSkillChargeTime(int maxTime){
		int currentTime=StatController.instance.GetPrefsInt("currentTime_heroskill");
		while (currentTime < maxTime ) {			
			yield return new WaitForSecondsRealtime(1.0f);
			currentTime++;
			StatController.instance.SetPrefs("currentTime_heroskill",currentTime);
			heroSkillSlider.value = ((float)currentTime / (float)maxTime);
			if(heroSkillAbailibleNum==0){
				skillChargeTimeLabel.gameObject.SetActive(true);
			}	
			// Reduces to the seconds left: 180 - (180 * 45) / 180 = 135, shown as 02:15.
			int imsiTime=heroSkillRechargeTime-(heroSkillRechargeTime*currentTime)/heroSkillRechargeTime;
			float minute = Mathf.FloorToInt(imsiTime / 60); 
			float second = imsiTime % 60;
			skillChargeTimeLabel.text=string.Format("{0:00}:{1:00}", 
           		minute,second);
		}
	}			
}
