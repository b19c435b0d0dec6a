/*
 * Plays a short scale pulse on request. A string flag makes sure a new pulse can start only after
 * the previous one has finished.
 */
using UnityEngine;
using DG.Tweening;

public class ArrMotion2 : MonoBehaviour {

	private tk2dSprite effectSprite;
	private float attackSize;

	private string playingCheck;

	void Start ()
	{
		effectSprite = gameObject.GetComponent<tk2dSprite>();

		playingCheck = "stop";
	}

	public void ArrowMotion()
	{

		// Start sets "stop", and OnComplete sets it again. Calls that arrive while a pulse is
		// running are therefore ignored.
		if (playingCheck == "stop") 
		{

			playingCheck = "play";

			attackSize = Random.Range (0.1f, 0.2f);
			
			// Twelve loops of 0.2 s give 2.4 s of yoyo. OnComplete fires after all loops, which
			// resets the flag.
			gameObject.transform.DOScale (new Vector3 (attackSize, attackSize, 0), 0.2f).SetUpdate (true).SetEase (Ease.Linear).OnComplete (EndingMotion).SetLoops (12, LoopType.Yoyo).SetRelative ();

		}
	}


	void EndingMotion()
	{
		playingCheck = "stop";
	}

	void Update ()
	{
       
    }
}
