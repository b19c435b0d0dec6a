/*
 * Pulses the object's scale from Start for 50 yoyo loops that keep running whatever Time.timeScale
 * is.
 */
using UnityEngine;
using DG.Tweening;

public class ArrMotion : MonoBehaviour {

	private tk2dSprite effectSprite;
	private float attackSize;

	void Start ()
	{
		effectSprite = gameObject.GetComponent<tk2dSprite>();

		ArrowMotion();
	}

	void ArrowMotion()
	{

		attackSize = Random.Range (0.1f, 0.2f);
		
		// Relative scaling adds a random 0.1–0.2 to x and y and adds 0 to z. Each half-cycle takes
		// 0.5 s, so all loops take 25 s.
		gameObject.transform.DOScale(new Vector3(attackSize, attackSize, 0), 0.5f).SetUpdate(true).SetEase(Ease.Linear).SetRelative().SetLoops(50, LoopType.Yoyo);

	}
	
	void Update ()
	{
	   
    }
}
