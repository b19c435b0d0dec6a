/*
 * Runs one ninja on the defense field. The spawner sets ninjaTeamNum before Start, which loads the
 * stats and mirrors them into NinjaInfoManager's per-slot arrays. One second after Start an attack
 * coroutine begins and then restarts itself. Each round it may turn toward the leftmost monster,
 * fires a projectile carrying power and a critical flag, flashes an attack frame and waits
 * attackSpeed seconds. NinjaReduceEnergy handles incoming hits: dodge, energy loss, bar update and
 * death report.
 */
using UnityEngine;
using System.Collections;

public class NinjaDefenseControl : MonoBehaviour {

	public int ninjaIdNum;
	public int ninjaTeamNum;
	
	public string attackActionType;
	public string attackTargetType;
	public string attackSpriteType;
	public string ninjaType;
	
	/// <summary>
	/// Holds "yes" until the first attack runs, so the first shot skips the turn-to-face step.
	/// </summary>
	string firstAttack;
	
	tk2dSprite ninjaSprite;
	tk2dSprite mySprite;
	public tk2dUIProgressBar ninjaEnergybar;
	
	float attackSpeed;

	long ninjaPower;
	int ninjaLevel;
	long ninjaEnergy;
	long ninjaNowEnergy;
	
	long criticalNum;
	long avoidNum;
	
	GameObject[] monObject;
	GameObject monGroup;
	float[] monXposition;
	float minXPosition;
	int arrayCountNum;
	int resultTargetNum;
	
	float attackSpeedNum;
	
	GameObject nowAttackObject;
	
	DefenseStageManager defenseStageManagerScript;
	NinjaDefenseManager ninjaDefenseManagerScript;
	MonsterManager monsterManagerScript;
	BossmobDefenseManager bossmobDefenseManagerScript;

	void Awake (){
		defenseStageManagerScript=GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
		ninjaDefenseManagerScript=GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
		monsterManagerScript=GameObject.Find("MonsterManager").GetComponent<MonsterManager>();	
		bossmobDefenseManagerScript=GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();			
		// The energy bar stays hidden unless Start finds a stage type other than "defense".
		ninjaEnergybar.gameObject.SetActive(false);
		firstAttack="yes";
	}
	
	// Use this for initialization
	void Start () {
		ninjaSprite=GetComponent<tk2dSprite>();
		ninjaEnergybar.Value=1f;
		Invoke("AttackPlay",1f);
		if(defenseStageManagerScript.stageBattleType!="defense"){
			ShowSlider();
		}
		StatSetting();
		// StatSetting must run first, so the current energy starts at the full value it just
		// loaded.
		ninjaNowEnergy=ninjaEnergy;
		HideEffect();		
		SoundManager.Instance.PlaySound(SoundManager.Instance.ninja_instantiate);			
	}
	
	void HideEffect(){
		float posX=gameObject.transform.position.x;
		float posY=gameObject.transform.position.y;			
		Vector3 effectPosition=new Vector3(posX,posY-0.2f,0f);
		Instantiate(ninjaDefenseManagerScript.ninjaAttackEffect[0],effectPosition,Quaternion.identity);			
	}
	
	void StatSetting(){
		long[] ninjaStatSet=new long[5];
		ninjaStatSet=NinjaInfoManager.Instance.NinjaStatSetting(ninjaIdNum);
		
		ninjaPower=ninjaStatSet[0];
		// Speed is stored in tenths of a second: a value of 15 gives a 1.5-second wait between
		// attacks.
		attackSpeed=ninjaStatSet[1]*0.1f;
		ninjaEnergy=ninjaStatSet[2];
		criticalNum=ninjaStatSet[3];
		avoidNum=ninjaStatSet[4];
	
		// These arrays are indexed by team slot, which the spawner sets right after Instantiate
		// and before Start runs.
		NinjaInfoManager.Instance.myNinjaAttack[ninjaTeamNum]=ninjaPower;
		NinjaInfoManager.Instance.myNinjaEnergy[ninjaTeamNum]=ninjaEnergy;
		NinjaInfoManager.Instance.myNinjaSpeed[ninjaTeamNum]=attackSpeed;
		NinjaInfoManager.Instance.myNinjaCritical[ninjaTeamNum]=criticalNum;
		NinjaInfoManager.Instance.myNinjaAvoid[ninjaTeamNum]=avoidNum;

	}
	
	void ShowSlider(){
		ninjaEnergybar.gameObject.SetActive(true);
	}
	
	void AttackPlay(){
		StartCoroutine("NinjaAttackPlay");
	}
	
	/// <summary>
	/// Finds the monsterGroup child with the smallest x and mirrors the sprite to face it.
	/// </summary>
	void MonsterTargetingForFlip(){
		monGroup=GameObject.Find("monsterGroup");
		if(monGroup.transform.childCount>0){
			
			monXposition=new float[monGroup.transform.childCount];
		
		
			//Identifying coordinates of monsters in the group return
			for(int i=0;i<monGroup.transform.childCount;i++){
				monXposition[i]=monGroup.transform.GetChild(i).gameObject.transform.position.x;			
			}			

			minXPosition=monXposition[0];
			
			//searching minimum X value
			for(int i=0;i<monGroup.transform.childCount;i++){
				if(monXposition[i]<minXPosition){
					minXPosition=monXposition[i];
				}
			}
		
			//Finding the index of the minimum X position
			for(int i=0;i<monGroup.transform.childCount;i++){
				arrayCountNum=i;
				// On a tie the first child with the minimum wins: x values -1, 2, -1 give index 0.
				if(minXPosition==monXposition[i]){
					resultTargetNum=i;
					break;
				}
			}
			

			//Direction flip depending on monster's position
			float posX=gameObject.transform.position.x;
			float monPosX=monGroup.transform.GetChild(resultTargetNum).gameObject.transform.position.x;
			// The x scale is positive when the target lies to the right and mirrored otherwise.
			// For example, a ninja at -2 and a target at -1 gives 1.2.
			if(posX<monPosX){
				ninjaSprite.scale=new Vector3(1.2f,1.2f,1f);
			}else{
				ninjaSprite.scale=new Vector3(-1.2f,1.2f,1f);
			}

		}	
	}
	
	IEnumerator NinjaAttackPlay(){
		if(defenseStageManagerScript.defensePlayMode=="play"){
			
			// Only "flip" ninjas turn, only while monsters remain, and never on the first attack.
			if(ninjaType=="flip" && monsterManagerScript.monsterAmountNow>0 && firstAttack=="no"){
				MonsterTargetingForFlip();
			}
		
			if(firstAttack=="yes"){
				firstAttack="no";
			}
		
			if(attackActionType=="parabola"){
				float posX=gameObject.transform.position.x;
				float posY=gameObject.transform.position.y;			
				Vector3 ninjaPositionParb=new Vector3(posX,posY+0.2f,0f);
				nowAttackObject=Instantiate(
					ninjaDefenseManagerScript.ninjaAttackObject[0],
					ninjaPositionParb,
					Quaternion.identity
				) as GameObject;
				
				NinjaAttack ninjaAttackScript=nowAttackObject.GetComponent<NinjaAttack>();
				// Integer Random.Range excludes its upper bound, so rolls run from 0 to 100. A
				// criticalNum of 20 succeeds on 20 of the 101 rolls and doubles the power.
				int ranCritical=Random.Range(0,101);
				if(ranCritical<criticalNum){
					ninjaAttackScript.attackPower=ninjaPower*2;
					ninjaAttackScript.criticalCheck="yes";
				}else{
					ninjaAttackScript.attackPower=ninjaPower;
					ninjaAttackScript.criticalCheck="no";
				}				
				ninjaAttackScript.attackSpriteType=attackSpriteType;
			}else if(attackActionType=="linear"){
				float posX=gameObject.transform.position.x;
				float posY=gameObject.transform.position.y;			
				Vector3 ninjaPositionParb=new Vector3(posX,posY-0.1f,0f);
				nowAttackObject=Instantiate(
					ninjaDefenseManagerScript.ninjaAttackObject[1],
					ninjaPositionParb,
					Quaternion.identity
				) as GameObject;
				
				NinjaAttack_Linear2 ninjaAttackScript=nowAttackObject.GetComponent<NinjaAttack_Linear2>();
				int ranCritical=Random.Range(0,101);
				if(ranCritical<criticalNum){
					ninjaAttackScript.attackPower=ninjaPower*2;
					ninjaAttackScript.criticalCheck="yes";
				}else{
					ninjaAttackScript.attackPower=ninjaPower;
					ninjaAttackScript.criticalCheck="no";
				}				
				ninjaAttackScript.ninjaAttackTypeForAttack=attackTargetType;
				ninjaAttackScript.attackSpriteType=attackSpriteType;				
			}
		
			ninjaSprite.SetSprite("ninja"+ninjaIdNum.ToString()+"_1");
			yield return new WaitForSeconds(0.2f);
			ninjaSprite.SetSprite("ninja"+ninjaIdNum.ToString());
			// Rolls 0 to 9, so the attack sound plays on 7, 8 or 9, and only while the boss
			// defense state is "stop".
			int ranNum=Random.Range(0,10);
			if(ranNum>6 && bossmobDefenseManagerScript.bossDefenseCondition=="stop"){
				SoundManager.Instance.PlaySound(SoundManager.Instance.ninjaAttack);
			}

		}
		// This wait also runs outside play mode, so the loop keeps polling every attackSpeed
		// seconds until play starts.
		yield return new WaitForSeconds(attackSpeed);		
		AttackPlay();
	}
	
	/// <summary>
	/// Applies one hit. A roll from 0 to 100 below avoidNum shows a miss icon. Otherwise energy
	/// drops and the bar shows the remaining fraction, e.g. 30 of 120 gives 0.25.
	/// </summary>
	void NinjaReduceEnergy(long attackNum){

		int ranAvoid=Random.Range(0,101);
		if(ranAvoid<avoidNum){
			float posX=gameObject.transform.position.x;
			float posY=gameObject.transform.position.y+0.3f;	
			Vector3 iconPosition=new Vector3(posX,posY,0f);
			Instantiate(ninjaDefenseManagerScript.missEffectIcon,iconPosition,Quaternion.identity);
			
		}else{
		
			HideEffect();
			ninjaNowEnergy=ninjaNowEnergy-attackNum;
			// Destroy takes effect at the end of the frame, so the bar update below still runs
			// after a fatal hit.
			if(ninjaNowEnergy<=0){
				NinjaDestroy();		
			}
			float energyValue=(float)ninjaNowEnergy/(float)ninjaEnergy;
			ninjaEnergybar.Value=energyValue;			
		}
			
	}
	
	void NinjaDestroy(){
		ninjaDefenseManagerScript.NinjaAmountCount();
		Destroy(gameObject);
	}
	
	void HideNinja(){
		StartCoroutine(HideNinjaAction());
	}

	/// <summary>
	/// Waits a random 0.5 to 1 second, plays the smoke effect, then removes the ninja 0.2 seconds
	/// later. It does not touch the team count.
	/// </summary>
	IEnumerator HideNinjaAction(){
		float randomTime=Random.Range(0.5f,1.0f);	
		yield return new WaitForSeconds(randomTime);
		HideEffect();
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
	}	
	
	void Update () {
		mySprite=this.gameObject.GetComponent<tk2dSprite>();
		// Copies y into z every frame, so the z coordinate follows the vertical position.
		Vector3 myPosition=new Vector3(this.transform.position.x,this.transform.position.y,this.transform.position.y);
		mySprite.transform.position=myPosition;		
	}
}
