/*
 * Slides this background 20 units right over 0.5 s, then 10 units back over 1.3 s, then destroys
 * it. SetUpdate(true) makes both tweens ignore Time.timeScale.
 */
using UnityEngine;
using DG.Tweening;

public class HeroSkillBg : MonoBehaviour
{
	
	void Start ()
    {
        SkillBgMoving();
	}

    void SkillBgMoving()
    {
        gameObject.transform.DOMove(new Vector3(20, 0, 0), 0.5f).SetEase(Ease.OutCirc).OnComplete(SkillBgMovingBack).SetUpdate(true).SetRelative(true);
    }

    void SkillBgMovingBack()
    {
        gameObject.transform.DOMove(new Vector3(-10, 0, 0), 1.3f).SetEase(Ease.Linear).
            SetUpdate(true).OnComplete(DestroyAction).SetRelative(true);
    }

    void DestroyAction()
    {
        Destroy(gameObject);
    }
    

	
	void Update ()
    {

	}
}
