/*
 * Plays the clip named animName on the attached tk2d animator at start, plays a thunder or water
 * sound for the FireFall and WaterFall clips, and destroys the object when the clip completes.
 */
using UnityEngine;

public class ExplosionAni : MonoBehaviour {
	
	private tk2dSpriteAnimator anim;
	public string animName;
	// Use this for initialization
	void Awake () {
		anim = GetComponent<tk2dSpriteAnimator>();
	}
	void Start () {
		ExplosionAniStart();
		if(animName == "FireFall"){
			SoundManager.Instance.PlaySound(SoundManager.Instance.thunderEffect);
		}else if(animName == "WaterFall"){
			SoundManager.Instance.PlaySound(SoundManager.Instance.waterEffect);
		}
	}

	private void ExplosionAniStart(){
		
		anim.Play(animName);
		anim.AnimationCompleted = HitCompleteDelegate;
	}
	
	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		anim.Stop();
		EffectDestroy();
		
	}
	
	void EffectDestroy()
	{
		Destroy(this.gameObject);
	}
}
