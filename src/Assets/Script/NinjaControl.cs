/*
 * Drives one ninja on the field. It hops to random nearby spots on a random timer and can be
 * dragged within a box. A quick double tap evolves every object tagged with its type into the next
 * type. While the boss condition is "play", it repeatedly spawns an attack effect and, 0.7 s
 * later, damages the boss with its power. Managers are looked up by name in Awake so Start, the
 * input handlers and the coroutines can use them. When free movement is off, releasing a drag
 * saves the positions of all ninjas of this type.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class NinjaControl : MonoBehaviour {

	public string ninjaType;

	public int ninjaIdNum;

	private tk2dSprite ninjaSprite;
	private tk2dSprite mySprite;

	private bool firstJump;

	private Vector3 dist;
	private float posX;
	private float posY;

	private float jposX;
	private float jposY;

	bool facingRight;

	int multiTouchCheck;

	int sameHeroAmount;

	float startnum;
	float repeatnum;

	long ninjaPower;
	float attackSpeed;


	/// <summary>
	/// Holds the latest attack iterator; MonsterAttackAction replaces it on each cycle.
	/// </summary>
	IEnumerator bossAttack_c;


	GameObject[] target;

	GameObject[] positionTarget;

	NinjaManager ninjaManagerScript;

	DefenseStageManager defenStageManagerScript;

	NavigationManager navigationManagerScript;

	BossmobDefenseManager bossDefenseManagerScript;


	/// <summary>
	/// Awake runs before this object's Start, so the managers are set before Start reads
	/// bossDefenseManagerScript.
	/// </summary>
	void Awake ()
	{
		ninjaManagerScript = GameObject.Find("NinjaManager").GetComponent<NinjaManager>();
		defenStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
		navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();

		bossDefenseManagerScript = GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();


		firstJump = false;
	}

	void Start ()
	{
		ninjaSprite = GetComponent<tk2dSprite>();
		
		NinjaMoveRepeating ();

		if (bossDefenseManagerScript.bossDefenseCondition == "play")
		{

			MonsterAttackStart ();

		}
	}

	/// <summary>
	/// Starts the wander loop. NinjaMoveRepeat hops once, waits 6–13 real seconds, then calls this
	/// method again, so hopping continues while the object stays active.
	/// </summary>
	public void NinjaMoveRepeating()
	{

		float repeatTime = Random.Range (4.0f, 15.0f);

		StartCoroutine ("NinjaMoveRepeat", repeatTime);
	}

	public IEnumerator NinjaMoveRepeat()
	{

		float repeatNum;

		repeatNum = Random.Range (6.0f, 13.0f);

		NinjaMoving ();

		// A realtime wait keeps hopping on schedule even when Time.timeScale is changed or zero.
		yield return new WaitForSecondsRealtime (repeatNum);

		NinjaMoveRepeating ();

	}

	void NinjaMoving()
	{
		JumpDirection ();

		// A moveCheck of "off" suppresses the hop but not the sprite flash below. Both branches
		// jump relative to the local position by jposX/jposY, with a 0.2 jump height over 0.1 s.
		if (!firstJump && NinjaInfoManager.Instance.moveCheck != "off") 
		{

			firstJump = true;

			jposX = Random.Range (-1.0f, 1.0f);
			jposY = Random.Range (-1.0f, 1.0f);

			gameObject.transform.DOLocalJump(new Vector3(jposX, jposY, 0), 0.2f, 1, 0.1f).SetUpdate(true).SetEase(Ease.InOutCubic).SetRelative();

		}
		else if(NinjaInfoManager.Instance.moveCheck != "off")
		{
			gameObject.transform.DOLocalJump(new Vector3(jposX, jposY, 0), 0.2f, 1, 0.1f).SetUpdate(true).SetEase(Ease.InOutCubic).SetRelative();
		}

		StartCoroutine ("AttackPlaySprite");
	}

	/// <summary>
	/// Shows the "_1" frame for 0.3 real seconds. For ninjaIdNum 3, that is "ninja3_1" and then
	/// back to "ninja3".
	/// </summary>
	IEnumerator AttackPlaySprite()
	{

		ninjaSprite.SetSprite("ninja" + ninjaIdNum + "_1");
		yield return new WaitForSecondsRealtime (0.3f);
		ninjaSprite.SetSprite("ninja" + ninjaIdNum );

	}

	void JumpDirection()
	{
		jposX = Random.Range (-1.0f, 1.0f);
		jposY = Random.Range (-1.0f, 1.0f);

		// facingRight starts false, so the first positive jposX causes a flip. An X of exactly 0
		// never flips.
		if (jposX < 0 && facingRight == true) 
		{
			FlipCharacter ();
			facingRight = false;
		} 
		else if(jposX > 0 && facingRight == false)
		{
			
			FlipCharacter ();
			facingRight = true;
		}
	}

	public void FlipCharacter()
	{

		Vector3 scale = transform.localScale;

		scale.x *= -1;

		transform.localScale = scale;

	}
			
	/// <summary>
	/// Counts taps. Each press raises multiTouchCheck and restarts TouchNumReduce, which lowers the
	/// count after startnum seconds and then every repeatnum seconds. Two presses inside that
	/// window therefore count as a double tap.
	/// </summary>
	void OnMouseDown() 
	{
		sameHeroAmount = NinjaInfoManager.Instance.ninjaAmount [(ninjaIdNum-1)];
		multiTouchCheck++;

		// A higher playSpeed lengthens the decay window; for example, speed 3 waits 1.0 s before
		// the first decrement. Any other value keeps the delays set by an earlier press.
		if (defenStageManagerScript.playSpeed == 1) {
		
			startnum = 0.5f;
			repeatnum = 0.9f;
		
		} else if (defenStageManagerScript.playSpeed == 2) {
		
			startnum = 0.8f;
			repeatnum = 1.6f;
		} else if (defenStageManagerScript.playSpeed == 3) {
		
			startnum = 1.0f;
			repeatnum = 2.0f;
		
		}

		CancelInvoke("TouchNumReduce");
		InvokeRepeating("TouchNumReduce",startnum,repeatnum);

		dist = Camera.main.WorldToScreenPoint(transform.position);

		// Stores the offset between the touch and the ninja's screen point, so OnMouseDrag moves
		// the ninja without snapping its centre to the finger.
		posX = Input.mousePosition.x - dist.x;
		posY = Input.mousePosition.y - dist.y;

		// Evolution needs at least two ninjas of this type, a second tap inside the window, no sub
		// UI open, and the per-type "DontEvoNinja" pref not equal to 1.
		if (sameHeroAmount >= 2) {

			if (multiTouchCheck >= 2 && navigationManagerScript.checkSubUiOpened == false) {

				int no_checkNum = StatController.instance.GetPrefsInt ("DontEvoNinja" + ninjaIdNum);


				if (no_checkNum != 1) {
				
					// Below both limits, the ninja evolves. Below limitNinjaNum but at or above
					// evoNinjaNum, it shows "lockninja" and pulses the dungeon icon. Otherwise it
					// shows "finalninja".
					if (ninjaIdNum < ninjaManagerScript.limitNinjaNum && ninjaIdNum < NinjaInfoManager.Instance.evoNinjaNum) 
					{
						multiTouchCheck = 0;


						CancelInvoke ("TouchNumReduce");
					
						StartCoroutine (EvolutionAction ());
					} 

					else if (ninjaIdNum < ninjaManagerScript.limitNinjaNum && ninjaIdNum >= NinjaInfoManager.Instance.evoNinjaNum) 
					{

						defenStageManagerScript.MentShow ("lockninja");

						ArrMotion2 ArrMotion2Script = GameObject.FindGameObjectWithTag("dungeonicon").GetComponent<ArrMotion2>();
						// ArrMotion2 ignores this call while a previous pulse is still running.
						ArrMotion2Script.ArrowMotion();

					}

					else
					{

						defenStageManagerScript.MentShow ("finalninja");

					}
				}
			}
		} 
	}

	/// <summary>
	/// Gathers every object tagged with this type, including this one, and pulls them together. It
	/// then destroys them and hands the count, source and target to NinjaManager. The 0.5 s wait
	/// uses scaled time, while the move tween is unscaled, so the two only line up at normal time
	/// scale.
	/// </summary>
	IEnumerator EvolutionAction()
	{

		target = GameObject.FindGameObjectsWithTag("ninja_v" + ninjaIdNum);
		
		foreach (GameObject obj in target) 
		{
		
			obj.SendMessage("EvolutionMoving");

		}


		yield return new WaitForSeconds (0.5f);

		foreach (GameObject obj in target) 
		{

			// Destroy is deferred to the end of the frame, so this coroutine still finishes its
			// current step after destroying its own object.
			Destroy(obj.gameObject);

		}

		// For example, three ninja2 objects give evolutionHeroAmount 3, source 2 and target 3.
		ninjaManagerScript.evolutionHeroAmount = target.Length;
		ninjaManagerScript.evolutionTargetNum = ninjaIdNum + 1;
		ninjaManagerScript.evolutionSourceNum = ninjaIdNum;

		ninjaManagerScript.EvolutionNinja ();

			
		NinjaInfoManager.Instance.NinjaMemberInfoLoad ();


	}

	/// <summary>
	/// Moves by the negated world position plus one unit down. A ninja at (2, 0.5) under an
	/// untransformed parent moves by (-2, -1.5) and ends at (0, -1).
	/// </summary>
	void EvolutionMoving()
	{
		float moveX = -gameObject.transform.position.x;
		float moveY = -gameObject.transform.position.y;

		Vector3 moveV = new Vector3 (moveX, moveY - 1, 0); 

		gameObject.transform.DOLocalMove (moveV, 0.5f).SetUpdate(true).SetEase(Ease.InOutCirc).SetRelative();
	
	}

	void OnMouseDrag() 
	{

		// The bounds are tested on the current position before moving. One drag step can therefore
		// land outside x -4..4 or y -5..1.6, and after that, dragging no longer moves the ninja.
		if (gameObject.transform.position.x <= 4.0f) 
		{
			if (gameObject.transform.position.x >= -4.0f) 
			{
				if (gameObject.transform.position.y <= 1.6f) 
				{
					if (gameObject.transform.position.y >= -5.0f && navigationManagerScript.checkSubUiOpened == false) 
					{
						// dist.z keeps the ninja's original screen depth, so ScreenToWorldPoint
						// returns a point on its plane.
						Vector3 curScreenPoint = new Vector3 (Input.mousePosition.x - posX, Input.mousePosition.y - posY, dist.z);
						Vector3 curPosition = Camera.main.ScreenToWorldPoint (curScreenPoint);
						transform.position = curPosition;
					}
				}
			}
		}
	}

	/// <summary>
	/// Called by InvokeRepeating; once the count is at zero, it cancels itself.
	/// </summary>
	void TouchNumReduce()
	{

		if (multiTouchCheck > 0) 
		{
			multiTouchCheck--;
		} 
		else 
		{
			multiTouchCheck = 0;
			CancelInvoke ("TouchNumReduce");		
		}
	}

	void OnMouseUp()
	{

		// Positions are saved only while random hopping is off.
		if (NinjaInfoManager.Instance.moveCheck == "off") 
		{
			PositionDataSave ();
		}

	}

	/// <summary>
	/// Writes each ninja of this type as "x;y" into row ninjaIdNum-1, one column per object in
	/// FindGameObjectsWithTag order. For example, (1.5, -2) becomes "1.5;-2".
	/// </summary>
	void PositionDataSave()
	{
		string saveString;

		int datanum = 0;

		int saveMemberNumCheck = NinjaInfoManager.Instance.ninjaAmount [(ninjaIdNum - 1)];

		positionTarget = GameObject.FindGameObjectsWithTag ("ninja_v" + ninjaIdNum);

		foreach (GameObject obj in positionTarget) {

			float posf_x = obj.transform.position.x;

			float posf_y = obj.transform.position.y;

			saveString = posf_x.ToString () + ";" + posf_y.ToString ();

			NinjaInfoManager.Instance.ninjaPositionData [(ninjaIdNum - 1), datanum] = saveString;

			datanum++;
		}

	}

	/// <summary>
	/// Stat [0] is damage and [1] is the attack interval in tenths of a second, so 15 gives 1.5 s.
	/// A random 0–0.6 s start delay staggers the ninjas.
	/// </summary>
	public void MonsterAttackStart()
	{

		long[] ninjaStats = new long[2];
		ninjaStats = NinjaInfoManager.Instance.NinjaStatSetting (ninjaIdNum);

		ninjaPower = ninjaStats [0];
		attackSpeed = ninjaStats [1] * 0.1f;

		float attackStartTime;

		attackStartTime = Random.Range (0.0f, 0.6f);
		Invoke ("MonsterAttackAction", attackStartTime);
	}

	void MonsterAttackAction()
	{
		bossAttack_c = MonsterAttack ();

		// A fresh iterator is made each cycle. Once the condition is not "play", no new attack
		// starts and the chain ends.
		if (bossDefenseManagerScript.bossDefenseCondition == "play") {
		
			StartCoroutine (bossAttack_c);
		
		} else {
		
			StopCoroutine (bossAttack_c);
		}
	}

	IEnumerator MonsterAttack()
	{

		if (bossDefenseManagerScript.bossDefenseCondition == "play") 
		{
			//공격함 .. 
			float attackPositionX = this.gameObject.transform.position.x;
			float attackPositionY = this.gameObject.transform.position.y;

			Vector3 attackPosition;
			attackPosition = new Vector3 (attackPositionX, attackPositionY + 0.2f, 0.0f);

		
			// Damage is applied 0.7 s later by Invoke, whether or not the effect below is spawned.
			Invoke ("MonsterDamageCall", 0.7f);


			// With 11 or more ninjas, Random.Range(1, 11) yields 1–10, and only 4–10 spawn the
			// effect, a 70% chance.
			if (ninjaManagerScript.ninjaAmountNow < 11) 
			{

				Instantiate (bossDefenseManagerScript.ninjaBossAttackObject, attackPosition, Quaternion.identity);

			}
			else
			{
				int randomMissCheck;

				randomMissCheck = Random.Range (1, 11);

				if(randomMissCheck > 3)
				{
					Instantiate (bossDefenseManagerScript.ninjaBossAttackObject, attackPosition, Quaternion.identity);
				}

			}


			ninjaSprite.SetSprite ("ninja" + ninjaIdNum + "_1");
			yield return new WaitForSecondsRealtime (0.1f);
			ninjaSprite.SetSprite ("ninja" + ninjaIdNum);


		}

		// The interval is waited even when the condition is not "play"; MonsterAttackAction then
		// decides whether to continue.
		yield return new WaitForSecondsRealtime (attackSpeed);

		MonsterAttackAction ();
	}

	void MonsterDamageCall()
	{


		bossDefenseManagerScript.BossMobDamage (ninjaPower);

	}
	    
	void Update ()
	{

		mySprite = gameObject.GetComponent<tk2dSprite> ();

		// Copies y into z so depth follows height: lower ninjas get a smaller z.
		Vector3 fixPosition = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.y);
		mySprite.transform.position = fixPosition;

		// Anything above y 2.3 is moved back to (0, -1, 0).
		if (gameObject.transform.position.y > 2.3f) 
		{
			
			Vector3 teleport = new Vector3 (0.0f, -1.0f, 0.0f);
			gameObject.transform.position = teleport;
		}
    }
}
