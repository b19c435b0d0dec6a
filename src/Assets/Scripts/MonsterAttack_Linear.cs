/*
 * Flies a monster projectile at a random defender and applies its attackPower on arrival. Start
 * picks a sprite and chooses a target from the ninja and hero groups. AttackEffectAction then
 * tweens position, scale and rotation, and schedules DemageAction for the end of the flight. The
 * completed move tween destroys the projectile.
 */
using DG.Tweening;
using UnityEngine;

public class MonsterAttack_Linear : MonoBehaviour {
	tk2dSprite mySprite;

	public string attackType;
	public long attackPower;
	string targetType;

	GameObject heroObject;    
    
    GameObject[] ninjaObject;
    GameObject heroGroup;
    GameObject ninjaGroup;

	GameObject selectedNinjaObject;

	float attackSpeedNum;
	DefenseStageManager defenseStageManagerScript;
	MonsterManager monsterManagerScript;

	void Awake () {
		defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
		monsterManagerScript = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();
		
		mySprite = GetComponent<tk2dSprite>();
	}

	void Start () {
		int randomSeed = Random.Range(1, 5);
		mySprite.SetSprite("mon_attack_effect" + randomSeed.ToString());
		
		heroGroup = GameObject.Find("heroGroup");
		ninjaGroup = GameObject.Find("ninjaGroup");

		// Destroy is deferred to the end of the frame, so Start keeps running; with both groups
		// empty, none of the branches below match.
		if ( heroGroup.transform.childCount <= 0 && ninjaGroup.transform.childCount <= 0 ){
			DestroyEffect();
		}

		if ( ninjaGroup.transform.childCount > 0 ){
			int ninjaTargetNum = Random.Range(0, ninjaGroup.transform.childCount );
            selectedNinjaObject = ninjaGroup.transform.GetChild(ninjaTargetNum).gameObject;
		}

		if ( heroGroup.transform.childCount > 0 && ninjaGroup.transform.childCount > 0 ){
			// When both groups have members, values 7 to 9 out of 0 to 9 pick the ninja, giving a
			// 30 percent ninja and 70 percent hero split.
			int targetSelectNum = Random.Range(0, 10 );
			if ( targetSelectNum > 6 ){
				NinjaAttackAction();
                targetType = "ninja";
			}
			else {
				HeroAttackAction();
                targetType = "hero";
			}
		}
		else if ( heroGroup.transform.childCount <= 0 && ninjaGroup.transform.childCount > 0 ){
			NinjaAttackAction();
			targetType = "ninja";
		}
		else if ( heroGroup.transform.childCount > 0 && ninjaGroup.transform.childCount <= 0) {
			HeroAttackAction();
			targetType = "hero";
		}


	}

	void HeroAttackAction(){
		// A hero target is always the group's first child; this method is only reached when the
		// group has children.
		heroObject = heroGroup.transform.GetChild(0).gameObject;
		if ( heroObject != null ){
			selectedNinjaObject = heroObject;
			AttackEffectAction();
		}
		else {
			DestroyEffect();
		}
	}

	void NinjaAttackAction(){
		if ( selectedNinjaObject == null ) { 
			DestroyEffect(); 
		}
		else {
			AttackEffectAction();
		}
	}

	void AttackEffectAction(){
		if ( selectedNinjaObject == null ) {
			DestroyEffect();
		}

		float targetPosX = selectedNinjaObject.transform.position.x;
		float targetPosY = selectedNinjaObject.transform.position.y -3.9f;

		float myPosX = gameObject.transform.position.x;
		float myPosY = gameObject.transform.position.y;

		float distanceNum;
		if ( myPosX < targetPosX ){ distanceNum = targetPosX; }
		else { distanceNum = targetPosX * -1; }

		// Uses the target's x, with its sign flipped when the projectile is not to its left. A
		// target at x 4.8 to the right gives 0.2 + 0.2 = 0.4 s of flight; a target at x -2.4 to
		// the left gives 0.3 s.
		attackSpeedNum = 0.2f + (distanceNum / 24);

		transform.DOLocalMove(new Vector3((targetPosX - myPosX/1), (targetPosY - myPosY/8) +0.3f, 0f ), attackSpeedNum).SetEase(Ease.Linear).SetRelative().OnComplete (DestroyEffect);

		float scaleSeed = Random.Range(-0.3f, 0.6f);
		transform.DOScale(new Vector3( scaleSeed, scaleSeed, 0f ), 0.3f).SetEase(Ease.InOutQuint).SetRelative().SetLoops(1, LoopType.Yoyo);

		float angleSeed = Random.Range(-30f, -65f);
		transform.DORotate(new Vector3( 0, 0, angleSeed ), 0.6f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetRelative();

		// Damage is timed with the same attackSpeedNum as the move tween, so it lands as the
		// flight ends.
		Invoke("DemageAction", attackSpeedNum);
	}

	void DemageAction(){
		// No damage is done if the stage has left "play" or the target is gone. The targetType set
		// in Start decides which energy message the target gets.
		if ( defenseStageManagerScript.defensePlayMode == "play" && selectedNinjaObject != null ) {
			if ( targetType == "hero" ) {
				selectedNinjaObject.SendMessage("HeroReduceEnergy", attackPower ); 
			}
			else {
				selectedNinjaObject.SendMessage("NinjaReduceEnergy", attackPower ); 
			}
			
		}
	}

	public void DestroyEffect(){
		Destroy(this.gameObject);
	}
}
