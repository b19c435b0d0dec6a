/*
 * Animates one attack effect during boss defense. It picks one of four effect sprites, then jumps,
 * scales and spins the effect before removing it after a second. If the boss defense is not in
 * "play" mode, the effect is destroyed at once without animating.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class NinjaBossAttack : MonoBehaviour {

	private tk2dSprite effectSprite;

	private BossmobDefenseManager bossDefenseManagerScript;

	void Awake(){	
		bossDefenseManagerScript = GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();
	}

	// Use this for initialization
	void Start () {
		effectSprite = GetComponent<tk2dSprite>();
		// Integer Random.Range excludes the upper bound, so the sprite is one of effects 1 to 4.
		int attackEffectNum = UnityEngine.Random.Range(1,5);
		effectSprite.SetSprite("mon_attack_effect"+attackEffectNum.ToString());

		AttackEffectAction();
	}

	private void AttackEffectAction(){
		//게임 진행 상태 확인후 이펙트 실행
		if(bossDefenseManagerScript.bossDefenseCondition == "play"){
			//이펙트 랜덤 위치
			float randomPositionX = UnityEngine.Random.Range(-0.3f, 0.3f);
			float randomPositionY = UnityEngine.Random.Range(-2.0f, -1.6f);
			float attackX = gameObject.transform.position.x;
			float attackY = gameObject.transform.position.y;
			
			// The relative jump offset pulls back 40% of the current position plus a small random
			// jitter. An effect at x 2.5 moves about 1 unit toward the origin, landing 1.6 to 2
			// units lower, with a 1.5-unit arc over 0.8 seconds.
			gameObject.transform.DOJump(new UnityEngine.Vector3(randomPositionX-attackX/2.5f, randomPositionY-attackY/2.5f, 0), 1.5f, 1, 0.8f, false).SetEase(Ease.InOutFlash).SetRelative();
			float randomScale = UnityEngine.Random.Range(-0.3f, 0.6f);
			// This tween and the rotation below use SetUpdate(true), so they run regardless of the
			// time scale. The jump does not.
			gameObject.transform.DOScale(new UnityEngine.Vector3(randomScale, randomScale, 0), 0.3f).SetUpdate(true).SetEase(Ease.InOutQuint).SetLoops(1, LoopType.Yoyo).SetRelative();
			//이펙트 각도
			float randomRotateZ = UnityEngine.Random.Range(-30f, -65f);
			gameObject.transform.DORotate(new UnityEngine.Vector3(0,0,randomRotateZ), 0.6f, DG.Tweening.RotateMode.LocalAxisAdd).SetUpdate(true).SetEase(Ease.InOutQuint).SetRelative();
			
			// Removal is timed with Invoke after the one-second delay, longer than the 0.8-second
			// jump.
			Invoke("DestroyEffect", 1f);
		}else{
			DestroyEffect();
		}
	}

	private void DestroyEffect(){
		Destroy(gameObject);
	}

}
