/*
 * Runs a four-tab ranking screen (tag match, idef, team, defense) over ranker arrays held by
 * ServerDataManager. OnEnable looks up the two managers, calls RankingLoading and opens the tag
 * match tab. Each *Open method clears earlier list items, cancels any pending or running build,
 * shows one panel, highlights its button and schedules RankingRun_* half a second later by name.
 * That method starts a coroutine that instantiates one list-item prefab per frame under the tab's
 * UIGrid, giving each item its 1-based position. The item reads its own ranker string from the
 * same array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankingManager : MonoBehaviour {

	/// <summary>
	/// Each *Open call sets all four panels, leaving exactly one active.
	/// </summary>
	public GameObject tagMatchRankingUI;
	public GameObject idefRankingUI;
	public GameObject teamBattleRankingUI;
	public GameObject defenseRankingUI;

	string myNickName;
	public UILabel myNickLabel_team;
	public UILabel myNickLabel_defense; // 명추 팀배틀 합치는 과정에서 myNickLabel로 왼쪽 바를 통일 하면서 사용할 일 없어짐 ㅜㅜ
	int myRankingNum;
	public UILabel myRankingLabel_tagmatch;
	public UILabel myRankingLabel_team;
	public UILabel myRankingLabel_defense;
	public UILabel myRankingLabel_idef;
	/// <summary>
	/// Grids that become the parents of the built items and lay them out on Reposition.
	/// </summary>
	public UIGrid gridObject_tagmatch;
	public UIGrid gridObject_idef;
	public UIGrid gridObject_team;
	public UIGrid gridObject_defense;
	/// <summary>
	/// Prefabs must carry the matching item component (HeroTagMatchRankingList, BattleRankingList,
	/// DefenseRankingList, IdefRankingList), because the builders use GetComponent's result without
	/// a null check.
	/// </summary>
	public GameObject rankingList_tagmatch;
	public GameObject rankingList_team;
	public GameObject rankingList_defense;
	public GameObject rankingList_idef;
	public UISprite btSprite_tagmatch;
	public UISprite btSprite_team;
	public UISprite btSprite_defense;
	public UISprite btSprite_idef;

	ServerDataManager serverDataManagerScript;
	NavigationManager navigationManagerScript;



	void OnEnable()
	{


		serverDataManagerScript = GameObject.Find("ServerDataManager").GetComponent<ServerDataManager>();
		navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
		// RankingLoading is called before any list is built; the builders read the ranker arrays
		// only after the 0.5 s Invoke delay.
		serverDataManagerScript.RankingLoading();

		TagMatchRankingOpen(); // 히어로태그매치 초기 디스플레이
		
	}




	/// <summary>
	/// These four wrappers exist so Invoke, which takes a method name string, can start the
	/// coroutines.
	/// </summary>
	void RankingRun_TagMatch()
	{
		StartCoroutine(RankingListInitialize_TagMatch());
	}

	void RankingRun_Idef()
	{
		StartCoroutine(RankingListInitialize_Idef());
	}


	void RankingRun_Team()
	{
		StartCoroutine(RankingListInitialize_Team());
	}


	void RankingRun_Defense()
	{
		StartCoroutine(RankingListInitialize_Defense());
	}




	IEnumerator RankingListInitialize_TagMatch()
	{

		int count = 0;
		// An empty array stops here, because the do-while below would otherwise create one item
		// before checking the count.
		if (serverDataManagerScript.rankerInfo_tagmatch.Length == 0) yield break;


			do
			{

				// for gridObject child
				GameObject listItem = Instantiate(rankingList_tagmatch) as GameObject;
				listItem.transform.parent = gridObject_tagmatch.transform;
				// Setting transform.parent keeps world scale, which can leave a stray local scale
				// under the grid, so it is reset to 1.
				listItem.transform.localScale = Vector3.one; // 스케일값 재조정
				HeroTagMatchRankingList tagMatchRankingListItemScript = listItem.GetComponent<HeroTagMatchRankingList>();
				// Item positions are 1-based; the item's Start runs after this assignment and
				// reads rankerInfo_tagmatch[rankingListNum - 1].
				tagMatchRankingListItemScript.rankingListNum = count + 1;
				count++; // count > 0 이후 갱신

				// One item per frame: 50 rankers take 50 frames before the grid is laid out.
				yield return null;

			} while(count < serverDataManagerScript.rankerInfo_tagmatch.Length);



		// Reached only when the loop ends; if a tab switch stops this coroutine, Reposition is
		// skipped for the partial list.
		gridObject_tagmatch.Reposition();

		


	}




	IEnumerator RankingListInitialize_Idef()
	{

		int count = 0;
		if (serverDataManagerScript.rankerInfo_idef.Length == 0) yield break;


		do
		{

			// for gridObject child
			GameObject listItem = Instantiate(rankingList_idef) as GameObject;
			listItem.transform.parent = gridObject_idef.transform;
			listItem.transform.localScale = Vector3.one; // 스케일값 재조정
			IdefRankingList idefRankingListItemScript = listItem.GetComponent<IdefRankingList>();
			idefRankingListItemScript.rankingListNum = count + 1;
			count++; // count > 0 이후 갱신

			yield return null;

		} while(count < serverDataManagerScript.rankerInfo_idef.Length);



		// As in the tag match builder, the layout happens once, after the last idef item.
		gridObject_idef.Reposition();




	}





	IEnumerator RankingListInitialize_Team()
	{

		int count = 0;
		if (serverDataManagerScript.rankerInfo_team.Length == 0) yield break;


			do
			{

				// for gridObject child
				GameObject listItem = Instantiate(rankingList_team) as GameObject;
				listItem.transform.parent = gridObject_team.transform;
				listItem.transform.localScale = Vector3.one; // 스케일값 재조정
				BattleRankingList teamBattleRankingListItemScript = listItem.GetComponent<BattleRankingList>();
				teamBattleRankingListItemScript.rankingListNum = count + 1;
				count++; // count > 0 이후 갱신

				yield return null;

			} while(count < serverDataManagerScript.rankerInfo_team.Length);
		

			// Runs after every team item exists, so items created frame by frame are only arranged
			// here.
			gridObject_team.Reposition();

		


	}



	IEnumerator RankingListInitialize_Defense()
	{

		int count = 0;
		if (serverDataManagerScript.rankerInfo_defense.Length == 0) yield break;


			do
			{

				// for gridObject child
				GameObject listItem = Instantiate(rankingList_defense) as GameObject;
				listItem.transform.parent = gridObject_defense.transform;
				listItem.transform.localScale = Vector3.one; // 스케일값 재조정
				DefenseRankingList defenseBattleRankingListItemScript = listItem.GetComponent<DefenseRankingList>();
				defenseBattleRankingListItemScript.rankingListNum = count + 1;
				count++; // count > 0 이후 갱신

				yield return null;

			} while(count < serverDataManagerScript.rankerInfo_defense.Length);



		// Skipped when DefenseRankingOpen or another tab stops this coroutine first.
		gridObject_defense.Reposition();

		

	}



	/// <summary>
	/// Cancelling the Invoke and stopping coroutines keeps a delayed or half-finished build of the
	/// previous tab from adding items after the clear.
	/// </summary>
	public void TagMatchRankingOpen()
	{

		navigationManagerScript.ItemDestroy("rankinglistitem");
		CancelInvoke();
		StopAllCoroutines();

		tagMatchRankingUI.SetActive(true);
		idefRankingUI.SetActive(false);
		teamBattleRankingUI.SetActive(false);
		defenseRankingUI.SetActive(false);

			btSprite_tagmatch.spriteName = "bt_arr_green";
			btSprite_idef.spriteName = "bt_arr_grey";
			btSprite_team.spriteName = "bt_arr_grey";
			btSprite_defense.spriteName = "bt_arr_grey";


		// The name must match the method exactly, since Invoke resolves it from the string at run
		// time.
		Invoke("RankingRun_TagMatch", 0.5f);

		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);

		// The player's own rank is shown as a plain integer, without comma grouping.
		myRankingLabel_tagmatch.text = serverDataManagerScript.myRankingNum_tagmatch.ToString();

	}




	public void IdefRankingOpen()
	{

		navigationManagerScript.ItemDestroy("rankinglistitem");
		CancelInvoke();
		StopAllCoroutines();

		tagMatchRankingUI.SetActive(false);
		idefRankingUI.SetActive(true);
		teamBattleRankingUI.SetActive(false);
		defenseRankingUI.SetActive(false);

			btSprite_tagmatch.spriteName = "bt_arr_grey";
			btSprite_idef.spriteName = "bt_arr_green";
			btSprite_team.spriteName = "bt_arr_grey";
			btSprite_defense.spriteName = "bt_arr_grey";


		// Same delayed build as the tag match tab, for rankerInfo_idef.
		Invoke("RankingRun_Idef", 0.5f);

		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);

		myRankingLabel_idef.text = serverDataManagerScript.myRankingNum_idef.ToString();

	}





	public void TeamRankingOpen()
	{

		navigationManagerScript.ItemDestroy("rankinglistitem");
		CancelInvoke();
		StopAllCoroutines();

		tagMatchRankingUI.SetActive(false);
		teamBattleRankingUI.SetActive(true);
		defenseRankingUI.SetActive(false);
		idefRankingUI.SetActive(false);

			btSprite_tagmatch.spriteName = "bt_arr_grey";
			btSprite_idef.spriteName = "bt_arr_grey";
			btSprite_team.spriteName = "bt_arr_green";
			btSprite_defense.spriteName = "bt_arr_grey";


		// Team items use BattleRankingList and read rankerInfo_team.
		Invoke("RankingRun_Team", 0.5f);

		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);

		myRankingLabel_team.text = serverDataManagerScript.myRankingNum_team.ToString();

	}





	public void DefenseRankingOpen()
	{

		navigationManagerScript.ItemDestroy("rankinglistitem");
		CancelInvoke();
		StopAllCoroutines();


		tagMatchRankingUI.SetActive(false);
		teamBattleRankingUI.SetActive(false);
		defenseRankingUI.SetActive(true);
		idefRankingUI.SetActive(false);

			btSprite_tagmatch.spriteName = "bt_arr_grey";
			btSprite_idef.spriteName = "bt_arr_grey";
			btSprite_team.spriteName = "bt_arr_grey";
			btSprite_defense.spriteName = "bt_arr_green";


		// Defense build runs 0.5 s after the click; switching tabs before then cancels it.
		Invoke("RankingRun_Defense", 0.5f);

		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);

		// Filled from myRankingNum_defense as a plain integer string.
		myRankingLabel_defense.text = serverDataManagerScript.myRankingNum_defense.ToString();

	}
	




	void Update () {
		
	}
}
