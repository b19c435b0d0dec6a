/*
 * Drives one basic-attack projectile. On Start it picks a monster from monsterGroup and tweens
 * toward it with DOTween. After a delay it calls DemageAction, which spawns a hit effect, plays a
 * sound and messages the monster. The style comes from the hero type of heroGroup's first child:
 * angel hits a random monster, dgirl and kaname hit the leftmost one, and shiro lobs at a random
 * one with spin and scaling. Each path ends with the object destroying itself.
 */
using UnityEngine;
using DG.Tweening;

public class HeroAttackBasic : MonoBehaviour {

	private tk2dSprite effectSprite;
	private GameObject heroObject;
	private string heroName;
	private GameObject heroGroup;
	private GameObject monGroup;
	/// <summary>
	/// Passed to the target's MonReduceEnergy, and read only when DemageAction runs.
	/// </summary>
	public long attackPower;
	private GameObject[] monObject;
	private GameObject selectedMonObject;
	private float[] monXposition;
	private float minXPosition;
	private int arrayCountNum;
	private int resultTargetNum;
	public string criticalCheck;
	private float attackSize;
	private float attackRotate;
	
	private float attackSpeedNum;
	private float randomPositionX;
	private float randomPositionY;
	private Vector3 effectPosition;
	
	private DefenseStageManager defenseStageManagerScript;
	private NinjaDefenseManager ninjaDefenseManagerScript;
	private HeroControl heroControlScript;
	
	void Awake()
	{
		// Scene objects are found by name, so each of these must exist when the effect is created.
		defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
		ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
		heroGroup = GameObject.Find("heroGroup");
		heroControlScript = heroGroup.transform.GetChild(0).gameObject.GetComponent<HeroControl>();
		heroName = heroControlScript.heroType;
		effectSprite = GetComponent<tk2dSprite>();
		
	}
	
	// Use this for initialization
	void Start () {
		// Outside play mode the effect removes itself without attacking.
		if(defenseStageManagerScript.defensePlayMode == "play")
		{
			AttackEffectAction();
		}else
		{
			DestroyEffect();
		}
	}
	
	private void AttackEffectAction()
	{
		monGroup = GameObject.Find("monsterGroup");
		
		// With no monsters there is no target, and the Random.Range and GetChild calls below would
		// have no valid index.
		if(monGroup.transform.childCount <= 0)
		{
			DestroyEffect();
			return;
		}
		
		if (heroName == "angel"){
			int targetNum = Random.Range(0, monGroup.transform.childCount);
			selectedMonObject = monGroup.transform.GetChild(targetNum).gameObject;
			float targetXposition = selectedMonObject.transform.position.x;
			float targetYposition = selectedMonObject.transform.position.y - 3.9f;
			float startXposition = gameObject.transform.position.x;
			float startYposition = gameObject.transform.position.y;
			float targetPosition;
			
			// If the target is right of the start, its x is used as is. Otherwise the sprite is
			// mirrored and the negated x is used. The hero only turns toward the target when the
			// team condition is on.
			if(startXposition < targetXposition){
				targetPosition = targetXposition;
				if(ninjaDefenseManagerScript.heroTeamCondition == "on")
				{
					heroControlScript.FlipHero("right");
				}
			}else{
				targetPosition = targetXposition * -1f;
				effectSprite.scale = new Vector3(-1f, 1f, 1f);
				if(ninjaDefenseManagerScript.heroTeamCondition == "on")
				{
					heroControlScript.FlipHero("left");
				}
				
			}
			// Example: a target at x 4 right of the start gives 0.2 + 4/20 = 0.4 s. A target at x
			// -2 left of it gives 0.2 + 2/20 = 0.3 s.
			attackSpeedNum = 0.2f + targetPosition/20f;
			
			// Relative move, example start (1, 2) and monster (4, 5): the y target is 5 - 3.9 =
			// 1.1, so the offset is (4 - 1 - 0.2, 1.1 - 2/8 + 0.2) = (2.8, 1.05). Both this
			// completion and DemageAction end in DestroyEffect.
			gameObject.transform.DOLocalMove(new Vector3(targetXposition - startXposition/1f - 0.2f, targetYposition - startYposition/8f + 0.2f, 0f), attackSpeedNum, false).SetEase(Ease.Linear).SetRelative(true).OnComplete(DestroyEffect);
			
			Invoke("DemageAction", attackSpeedNum);
		}else if(heroName == "shiro"){
			int targetNum = Random.Range(0, monGroup.transform.childCount);
			selectedMonObject = monGroup.transform.GetChild(targetNum).gameObject;
			float targetXposition = selectedMonObject.transform.position.x;
			float targetYposition = selectedMonObject.transform.position.y;
			float startXposition = gameObject.transform.position.x;
			float startYposition = gameObject.transform.position.y;
			float targetPosition;
			
			// A target left of the start mirrors the sprite and gets a spin of 30 to 50 degrees;
			// otherwise the spin is between -50 and -30. targetPosition shifts the start x by 0.9
			// or -1 and is subtracted from the target x to form the jump offset.
			if(startXposition > targetXposition){
				effectSprite.scale = new Vector3(-1f, 1f, 1f);
				attackRotate = Random.Range(30f, 50f);
				targetPosition = startXposition + 0.9f;
			}else{
				attackRotate = Random.Range(-30f, -50f);
				targetPosition = startXposition - 1f;
			}
			
			// One arc of height 1 over 0.8 s. Meanwhile the scale grows by a random 0.2 to 0.5
			// over 0.3 s, and the effect turns by attackRotate.
			gameObject.transform.DOJump(new Vector3(targetXposition - targetPosition/1f, targetYposition- (startYposition + 0.8f)/1f, 0f), 1f, 1, 0.8f, false).SetEase(Ease.Linear).SetRelative(true);
			attackSize = Random.Range(0.2f, 0.5f);
			gameObject.transform.DOScale(new Vector3(attackSize, attackSize, 0f), 0.3f).SetEase(Ease.InOutQuint).SetLoops(1, LoopType.Yoyo).SetRelative(true);
			gameObject.transform.DORotate(new Vector3(0f, 0f, attackRotate), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetRelative(true);
			
			// The hit fires at 0.5 s, before the 0.8 s jump ends, and DemageAction then destroys
			// the effect mid-arc.
			Invoke("DemageAction", 0.5f);
		}else if(heroName == "dgirl" || heroName == "kaname"){
			int targetNum = Random.Range(0, monGroup.transform.childCount);
			
			// Targets the leftmost monster: collect x positions, take the minimum, then pick the
			// first child with exactly that x. Example: x values 3, 1.5, 1.5 give minimum 1.5 and
			// child 1.
			monXposition = new float[monGroup.transform.childCount];
			
			for(int i = 0; i < monGroup.transform.childCount; i++)
			{
				monXposition[i] = monGroup.transform.GetChild(i).gameObject.transform.position.x;
			}
			
			minXPosition = monXposition[0];
			
			for(int i = 0; i<monGroup.transform.childCount; i++)
			{
				if(monXposition[i] < minXPosition)
				{
					minXPosition = monXposition[i];
				}
			}
			
			for(int i = 0; i < monGroup.transform.childCount; i++)
			{
				arrayCountNum = i;
				if(monXposition[i] == minXPosition)
				{
					resultTargetNum = i;
					break;
				}
			}
			
			selectedMonObject = monGroup.transform.GetChild(resultTargetNum).gameObject;
			
			float targetXposition = selectedMonObject.transform.position.x;
			float targetYposition = selectedMonObject.transform.position.y - 3.9f;
			float startXposition = gameObject.transform.position.x;
			float startYposition = gameObject.transform.position.y;
			float targetPosition;
			
			if(startXposition < targetXposition){
				targetPosition = targetXposition;
				if(ninjaDefenseManagerScript.heroTeamCondition == "on")
				{
					heroControlScript.FlipHero("right");
				}
			}else{
				targetPosition = targetXposition * -1f;
				effectSprite.scale = new Vector3(-1f, 1f, 1f);
				if(ninjaDefenseManagerScript.heroTeamCondition == "on")
				{
					heroControlScript.FlipHero("left");
				}
				
			}
			
			attackSpeedNum = 0.2f + targetPosition/20f;
			
			gameObject.transform.DOLocalMove(new Vector3(targetXposition - startXposition/1f - 0.2f, targetYposition - startYposition/8f + 0.2f, 0f), attackSpeedNum, false).SetEase(Ease.Linear).SetRelative(true).OnComplete(DestroyEffect);
			
			Invoke("DemageAction", attackSpeedNum);
		}
		
	}
	
	/// <summary>
	/// Spawns a hit effect from ninjaAttackEffect by hero type (index 2 shiro, 3 dgirl/kaname, 4
	/// angel) just right of the current position, plays the matching sound, then damages the
	/// target.
	/// </summary>
	private void DemageAction()
	{
		
		if(heroName == "shiro")
		{
			randomPositionX = gameObject.transform.position.x + 0.2f;
			randomPositionY = gameObject.transform.position.y - 0.3f;
			effectPosition = new Vector3(randomPositionX, randomPositionY, 0f);
			Instantiate(ninjaDefenseManagerScript.ninjaAttackEffect[2], effectPosition,Quaternion.identity);
			
			SoundManager.Instance.PlaySound(SoundManager.Instance.damage_bomb);
			
		}else if(heroName == "dgirl" || heroName == "kaname")
		{
			randomPositionX = gameObject.transform.position.x + 0.2f;
			randomPositionY = gameObject.transform.position.y;
			effectPosition = new Vector3(randomPositionX, randomPositionY, 0f);
			Instantiate(ninjaDefenseManagerScript.ninjaAttackEffect[3], effectPosition,Quaternion.identity);
			
			SoundManager.Instance.PlaySound(SoundManager.Instance.damage_sword);
		}else if(heroName == "angel")
		{
			randomPositionX = gameObject.transform.position.x + 0.2f;
			randomPositionY = gameObject.transform.position.y;
			effectPosition = new Vector3(randomPositionX, randomPositionY, 0f);
			Instantiate(ninjaDefenseManagerScript.ninjaAttackEffect[4], effectPosition,Quaternion.identity);
			
			SoundManager.Instance.PlaySound(SoundManager.Instance.damage_normal);
		}
		
		
		// A monster destroyed during the flight compares equal to null in Unity, so it gets no
		// messages. The mode is checked again at hit time.
		if(defenseStageManagerScript.defensePlayMode == "play" && selectedMonObject != null)
		{
			selectedMonObject.SendMessage("MonReduceEnergy", attackPower);
			selectedMonObject.SendMessage("CriticalDamageCheck", criticalCheck);
		}
		
		DestroyEffect();
	}
	
	private void DestroyEffect()
	{
		Destroy(gameObject);
	}
}
