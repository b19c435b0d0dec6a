/*
 * Handles a clickable gift monster that bobs in place until tapped. A tap rolls a random gift type
 * and amount and records both on the stage manager. Gold and meat are paid at once; the other two
 * types go to the stage's gift popup. The gift then destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class GiftmonManager : MonoBehaviour {
	tk2dSprite giftSprite;

	int giftTypeNum;
	int giftAmountNum;
	DefenseStageManager defenseStageManagerScript;
	MonsterManager monsterManagerScript;

	void Start(){
		giftSprite = GetComponent<tk2dSprite>();
		defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
		monsterManagerScript = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();

		GifeMoving();
	}

	void GifeMoving () {
		// Bobs 0.2 units down and back with a 1 s eased move each way, for 20 yoyo loops.
		transform.DOMove(new Vector3(0f, -0.2f, 0f), 1f).SetEase(Ease.InCubic).SetLoops( 20, LoopType.Yoyo).SetRelative().SetId("dragonFly");
	}

	void OnMouseDown() {
		// Integer Random.Range excludes its upper bound, so the type is 0 to 3 and a call such as
		// 500..1001 yields 500 to 1000.
		giftTypeNum = Random.Range(0, 4);
		
		if ( giftTypeNum == 0 ) {
			giftAmountNum = Random.Range(500, 1001);
		}
		else if ( giftTypeNum == 1 ) {
			giftAmountNum = Random.Range(400, 1001);
		}
		else if ( giftTypeNum == 2 ) {
			giftAmountNum = Random.Range(5, 11);
		}
		else if ( giftTypeNum == 3 ) {
			giftAmountNum = Random.Range(5, 11);
		}

		defenseStageManagerScript.giftMonCondition = "off";

		defenseStageManagerScript.giftTypeNum = giftTypeNum;
		defenseStageManagerScript.giftAmountNum = giftAmountNum;

		if ( giftTypeNum == 0 ) {
			CoinManager.Instance.AddCoins( giftAmountNum );
			monsterManagerScript.CoinObjectStartGift("gold");
		}
		else if ( giftTypeNum == 1 ){
			CoinManager.Instance.AddMeats( giftAmountNum );
			monsterManagerScript.CoinObjectStartGift("meat");
		}
		else{
			// Types 2 and 3 pay nothing here; their amount of 5 to 10 is only stored, and the
			// popup is opened.
			defenseStageManagerScript.giftForUnityAds = "yes";
			defenseStageManagerScript.GiftCheckPopOpen();
		}
		
		Debug.Log("기프트 유형 : "+ giftTypeNum);
		Debug.Log("기프트 수량 : "+ giftAmountNum);
		Debug.Log("기프트 광고 상태 : "+ defenseStageManagerScript.giftForUnityAds);
		
		GiftDestroy();			
	}

	void GiftDestroy(){
		Destroy(gameObject);
	}

	void Update () {
	}
} 
