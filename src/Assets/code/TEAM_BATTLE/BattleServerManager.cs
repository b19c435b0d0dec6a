/*
 * Syncs the player's team battle data with a remote PHP endpoint through HTTP GET requests and
 * passes the plain-text replies to NinjaInfoManager, the lounge screen and the ranking list. Start
 * loads the cleared stage and calls PvpDataCheck, which reads the player IDs and uploads the
 * lineup and stats. Only an "insert_OK" or "update_OK" reply leads on to BattlePlayDataControl.
 * That coroutine reports and zeroes the battle counters, then starts the ranking fetch, opponent
 * matching and reward collection side by side. Every request except the rank lookup carries a Key
 * from getMD5 over a fixed prefix, ID and clearStage, and replies are split on ';', '|' or '#'.
 */
using SimpleJSON;
using SA.Common.Pattern;
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class BattleServerManager : MonoBehaviour
{
		/// <summary>
		/// Google Play player id, filled by GetAnroidID. It is escaped into the ID parameter of
		/// each request that has one and hashed into the key, so it must be set before those URLs
		/// are built.
		/// </summary>
		private ObscuredString ID = string.Empty;
		/// <summary>
		/// Receives the device's Android ID from Settings.Secure in GetAnroidID.
		/// </summary>
		private ObscuredString GID = string.Empty;
		/// <summary>
		/// Loaded from the "ClearStageRecord" pref in Start. It is sent as ClearStage, mixed into
		/// the key and used as the matching fallback.
		/// </summary>
		private int clearStage;
		/// <summary>
		/// Stage number chosen in TeamBattleStartSetting for opponent matching.
		/// </summary>
		private int randomStageNum;
		private int pvpPlayTicket;
		//랭킹리스트 변수들
		public UIGrid gridObject;
		public GameObject rankingListItem;
		/// <summary>
		/// Rank parsed from the RankingCheckPlayer reply; int.TryParse leaves it 0 when the reply
		/// is not an integer.
		/// </summary>
		private int myRankingNum;
		public UILabel myRankingNumLabel;
		/// <summary>
		/// Ranking reply split on '#'; its length sets how many rows RankingListInitialize creates.
		/// </summary>
		public string[] rankerInfo;
		private TeamBattleLounge teamBattleLoungeScript;
		
		/// <summary>
		/// Hashes the UTF-8 bytes of value with MD5 and returns the digest as 32 lowercase hex
		/// characters; the request keys are built with it.
		/// </summary>
		public static string getMD5(string value)
	{
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		byte[] bytes = encoding.GetBytes(value);




		MD5CryptoServiceProvider csp = new MD5CryptoServiceProvider();
		byte[] byteHash = csp.ComputeHash(bytes);
		string hash = string.Empty;
		for (int i=0; i<byteHash.Length; i++)
		{
			// Convert.ToString with base 16 drops leading zeros, so each byte is padded to two
			// digits, e.g. 0x0A becomes "0a". Sixteen bytes then give exactly 32 characters, and
			// the final PadLeft leaves the text unchanged.
			hash += Convert.ToString(byteHash[i], 16).PadLeft(2,'0');

		}
		return hash.PadLeft(32, '0');
	}
		
		void Awake ()
		{
				// Looks up the lounge by object name in Awake so the reference exists before the
				// coroutines started from Start write its fields. Without a TeamBattleLounge
				// object this line throws.
				teamBattleLoungeScript = GameObject.Find("TeamBattleLounge").GetComponent<TeamBattleLounge>();
				
		}

		void Start ()
		{
				// clearStage has to be loaded before PvpDataCheck, because the upload URL and its
				// key are built from it.
				clearStage = StatController.instance.GetPrefsInt ("ClearStageRecord");
				PvpDataCheck ();
		}

		/// <summary>
		/// Public entry that rereads the IDs and runs the whole sync chain again, starting from the
		/// upload.
		/// </summary>
		public void PvpDataCheck ()
		{
				GetAnroidID ();
				StartCoroutine (PvpMemberDataUpload ());
		}

		/// <summary>
		/// Copies the Google Play player id, then goes through the Android JNI bridge: the current
		/// Unity activity supplies its content resolver, which Settings.Secure.getString needs to
		/// read the "android_id" value.
		/// </summary>
		void GetAnroidID ()
		{
				ID = GooglePlayManager.Instance.player.playerId; //구글 아이디
				AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
				AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject> ("getContentResolver");
				AndroidJavaClass secure = new AndroidJavaClass ("android.provider.Settings$Secure");
				GID = secure.CallStatic<string> ("getString", contentResolver, "android_id"); //단말기 고유번호
		}

		IEnumerator PvpMemberDataUpload ()
		{

				// Each of the six stat lists is joined from exactly ten slots with '|' and no
				// trailing separator, because index 9 is appended alone; e.g. slots 3, 1, ..., 7
				// give "3|1|...|7".
				StringBuilder teamNinja = new StringBuilder ();
				for (int i = 0; i < 10; i++) {
						if (i == 9) {
								teamNinja.Append (NinjaInfoManager.Instance.ninjaTeamPositionData [i]);
						} else {
								teamNinja.Append (NinjaInfoManager.Instance.ninjaTeamPositionData [i] + "|");
						}
				}
				string teamNinja_s = teamNinja.ToString ();

				StringBuilder ninjaAttack = new StringBuilder ();
				for (int i = 0; i < 10; i++) {
						if (i == 9) {
								ninjaAttack.Append (NinjaInfoManager.Instance.myNinjaAttack [i]);
						} else {
								ninjaAttack.Append (NinjaInfoManager.Instance.myNinjaAttack [i] + "|");
						}
				}
				string ninjaAttack_s = ninjaAttack.ToString ();

				StringBuilder ninjaEnergy = new StringBuilder ();
				for (int i = 0; i < 10; i++) {
						if (i == 9) {
								ninjaEnergy.Append (NinjaInfoManager.Instance.myNinjaEnergy [i]);
						} else {
								ninjaEnergy.Append (NinjaInfoManager.Instance.myNinjaEnergy [i] + "|");
						}
				}
				string ninjaEnergy_s = ninjaEnergy.ToString ();

				StringBuilder ninjaSpeed = new StringBuilder ();
				for (int i = 0; i < 10; i++) {
						if (i == 9) {
								// Speeds are floats written with the invariant culture so the
								// decimal point is always '.', the same culture float.Parse uses
								// when opponent speeds are read back.
								ninjaSpeed.Append (NinjaInfoManager.Instance.myNinjaSpeed [i].ToString (CultureInfo.InvariantCulture));
						} else {
								ninjaSpeed.Append (NinjaInfoManager.Instance.myNinjaSpeed [i].ToString (CultureInfo.InvariantCulture) + "|");
						}
				}
				string ninjaSpeed_s = ninjaSpeed.ToString ();

				StringBuilder ninjaCritical = new StringBuilder ();
				for (int i = 0; i < 10; i++) {
						if (i == 9) {
								ninjaCritical.Append (NinjaInfoManager.Instance.myNinjaCritical [i]);
						} else {
								ninjaCritical.Append (NinjaInfoManager.Instance.myNinjaCritical [i] + "|");
						}
				}
				string ninjaCritical_s = ninjaCritical.ToString ();

				StringBuilder ninjaAvoid = new StringBuilder ();
				for (int i = 0; i < 10; i++) {
						if (i == 9) {
								ninjaAvoid.Append (NinjaInfoManager.Instance.myNinjaAvoid [i]);
						} else {
								ninjaAvoid.Append (NinjaInfoManager.Instance.myNinjaAvoid [i] + "|");
						}
				}
				string ninjaAvoid_s = ninjaAvoid.ToString ();

				// Saved hero team position, sent as HeroTeamNum.
				int teamHeroNum = StatController.instance.GetPrefsInt ("heroTeamPosition");

				// Key is the MD5 of the fixed prefix followed by ID and clearStage, e.g. ID "p1"
				// at stage 12 hashes the prefix plus "p112". The other keyed requests rebuild it
				// the same way.
				string url = string.Format ("http://raldavo.example/Defense/heroevo2_pvp.php?Type={0}&ID={1}&ClearStage={2}&TeamNinja={3}&NinjaAttack={4}&NinjaEnergy={5}&NinjaSpeed={6}&NinjaCritical={7}&NinjaAvoid={8}&HeroTeamNum={9}&Key={10}", Uri.EscapeUriString ("pvpmemberdata_upload"), Uri.EscapeUriString (ID), clearStage, Uri.EscapeUriString (teamNinja_s), Uri.EscapeUriString (ninjaAttack_s), Uri.EscapeUriString (ninjaEnergy_s), Uri.EscapeUriString (ninjaSpeed_s), Uri.EscapeUriString (ninjaCritical_s), Uri.EscapeUriString (ninjaAvoid_s), teamHeroNum, getMD5 ("YOUR_KEY_SALT" + ID + clearStage));
				
				WWW www = new WWW (url);
				yield return www;

				// Both success replies continue to BattlePlayDataControl. "Key_Error" and every
				// other reply only log, which ends the chain here, so ranking, matching and
				// rewards are not started.
				if (www.text == "insert_OK") {
						
				StartCoroutine(BattlePlayDataControl());

				} else if (www.text == "update_OK") {

						StartCoroutine(BattlePlayDataControl());
						
				} else if (www.text == "Key_Error") {
						
						Debug.Log ("키에러가 발생하였습니다.");
						
				} else {
						
						Debug.Log ("유저 배틀 정보 업로드가 실패하였습니다.");
						
				}

		}
		
		/// <summary>
		/// Reports the battle count, tickets used and score gathered locally, and expects
		/// "nickname;tickets;score" back. It copies those values into NinjaInfoManager and the
		/// lounge before starting the follow-up requests.
		/// </summary>
		IEnumerator BattlePlayDataControl ()
		{
				int playCount = NinjaInfoManager.Instance.battlePlayed;
				int ticketUsed = NinjaInfoManager.Instance.ticketUsed;
				int getBattleScore = NinjaInfoManager.Instance.teamBattlePoint;
		
				string url = string.Format ("http://raldavo.example/Defense/heroevo2_pvp.php?Type_BattlePlay={0}&ID={1}&ClearStage={2}&PlayCount={3}&TicketUsed={4}&GetBattleScore={5}&Key={6}", Uri.EscapeUriString ("battlePlayData"), Uri.EscapeUriString (ID), clearStage, playCount, ticketUsed, getBattleScore, getMD5 ("YOUR_KEY_SALT" + ID + clearStage));
		
				WWW www = new WWW (url);
				yield return www;
				
				Debug.Log(www.text);

				// "UserData_NO" and "Key_Error" skip parsing but still fall through to the reset
				// and follow-ups below. Only another reply with fewer than three ';' fields stops
				// the coroutine before the counters are reset.
				if (www.text == "UserData_NO") {

				} else if (www.text == "Key_Error") {

				} else if (www.text.Split (';').Length < 3) {
						yield break;
				} else {
						
						char[] delimiterChars = { ';' };
						string[] splitData = www.text.Split(delimiterChars);
						NinjaInfoManager.Instance.pvpNickNamePlayer = splitData[0];
						// int.Parse throws on a non-numeric field, which ends the coroutine at
						// this point with the counters not reset.
						teamBattleLoungeScript.remainTicketNum = int.Parse(splitData[1]);
						teamBattleLoungeScript.nowBattleScore = int.Parse(splitData[2]);

				}

				// Counters are zeroed only after the reply has been handled, so a reply that stops
				// the coroutine above leaves them in place.
				NinjaInfoManager.Instance.battlePlayed = 0;
				NinjaInfoManager.Instance.teamBattlePoint = 0;
				NinjaInfoManager.Instance.ticketUsed = 0;

				teamBattleLoungeScript.PlayBtSelection();
				
				// RankingRefresh, TeamBattleStartSetting and RewardReceive start their own
				// requests at once, so their replies can arrive in any order. RankingCheckPlayer
				// reads the nowBattleScore set just above.
				RankingRefresh();
				StartCoroutine(TeamBattleStartSetting());
				StartCoroutine(RewardReceive());
				teamBattleLoungeScript.AutoPvpPlayRun ();

		}

		/// <summary>
		/// Chooses a stage number to match against and requests an opponent for it. It then fills
		/// the opp* arrays of NinjaInfoManager that NinjaControlOpp reads each round.
		/// </summary>
		IEnumerator TeamBattleStartSetting ()
		{ //팀배틀용
	
			teamBattleLoungeScript.RandomNumGen ();
		int randomSetNum = teamBattleLoungeScript.randomNumSet;
		// A lounge random number above 6 switches to a random stage from the lounge, while 6 or
		// below keeps the player's own clearStage; e.g. randomNumSet 7 uses randomStageNumSet.
		if(randomSetNum > 6) {
		
				teamBattleLoungeScript.RandomStageNumGen();
				randomStageNum = teamBattleLoungeScript.randomStageNumSet;
				
			} else {
			 randomStageNum = clearStage;
		}


				int matchingNum = randomStageNum;
				

				// A pick of zero or less, e.g. a random stage of 0, falls back to clearStage.
				if (matchingNum <= 0) {
						matchingNum = clearStage;
				}
				
				Debug.Log("matchingNum : " + matchingNum);

				string url = string.Format ("http://raldavo.example/Defense/heroevo2_pvp.php?Type_BattleSetting={0}&ID={1}&ClearStage={2}&MatchingNum={3}&Key={4}", Uri.EscapeUriString ("teamBattleSetting"), Uri.EscapeUriString (ID), clearStage, matchingNum, getMD5 ("YOUR_KEY_SALT" + ID + clearStage));

				WWW www = new WWW (url);
				yield return www;
		
				if (www.text == "UserData_NO") {
						yield break;
				} else if (www.text == "Matching_Fail") {
						yield break;
				} else if (www.text == "Key_Error") {
						yield break;
				} else if (www.text.Split (';').Length < 8) {
						yield break;
				} else {

						char[] delimiterChars = { ';' };
						string[] serverData = www.text.Split (delimiterChars);
						NinjaInfoManager.Instance.oppTeamNickName = serverData [0];

						char[] delimiter = { '|' };
						string[] splitString1 = serverData [1].Split (delimiter);
						// Each list is read into a fresh array of ten, so only the first ten '|'
						// entries are used and a list needs at least ten.
						NinjaInfoManager.Instance.oppTeamPositionData = new int[10];
						for (int i = 0; i < 10; i++) {
								NinjaInfoManager.Instance.oppTeamPositionData [i] = int.Parse (splitString1 [i]);
						}

						string[] splitString2 = serverData [2].Split (delimiter);
						NinjaInfoManager.Instance.oppNinjaAttack = new long[10];
						for (int i = 0; i < 10; i++) {
								NinjaInfoManager.Instance.oppNinjaAttack [i] = long.Parse (splitString2 [i]);
						}

						string[] splitString3 = serverData [3].Split (delimiter);
						NinjaInfoManager.Instance.oppNinjaEnergy = new long[10];
						for (int i = 0; i < 10; i++) {
								NinjaInfoManager.Instance.oppNinjaEnergy [i] = long.Parse (splitString3 [i]);
						}

						string[] splitString4 = serverData [4].Split (delimiter);
						NinjaInfoManager.Instance.oppNinjaSpeed = new float[10];
						for (int i = 0; i < 10; i++) {
								// Parsed with the invariant culture to match how speeds are
								// written in the upload.
								NinjaInfoManager.Instance.oppNinjaSpeed [i] = float.Parse (splitString4 [i], CultureInfo.InvariantCulture);
						}

						string[] splitString5 = serverData [5].Split (delimiter);
						NinjaInfoManager.Instance.oppNinjaCritical = new long[10];
						for (int i = 0; i < 10; i++) {
								NinjaInfoManager.Instance.oppNinjaCritical [i] = long.Parse (splitString5 [i]);
						}

						string[] splitString6 = serverData [6].Split (delimiter);
						NinjaInfoManager.Instance.oppNinjaAvoid = new long[10];
						for (int i = 0; i < 10; i++) {
								NinjaInfoManager.Instance.oppNinjaAvoid [i] = long.Parse (splitString6 [i]);
						}
			
						NinjaInfoManager.Instance.oppBattleScore = int.Parse (serverData [7]);
						
						Debug.Log ("상대발 닉네임 : " + NinjaInfoManager.Instance.oppTeamNickName);
						Debug.Log ("상대발 배틀 포인트 : " + NinjaInfoManager.Instance.oppBattleScore);

				}
		}

		public void RankingRefresh ()
		{
				StartCoroutine (RankingReceive ());
		}
		
		/// <summary>
		/// Fetches the ranking as '#'-separated entries. An empty reply, "Ranker_NO" or "Key_Error"
		/// stops before any row is built; otherwise rankerInfo is replaced and the list is created.
		/// </summary>
		IEnumerator RankingReceive ()
		{
				string url = string.Format ("http://raldavo.example/Defense/heroevo2_pvp.php?Type_Ranking={0}&ID={1}&Key={2}", Uri.EscapeUriString ("teamranking_receive"), Uri.EscapeUriString (ID), getMD5 ("YOUR_KEY_SALT" + ID + clearStage));
				
				WWW www = new WWW (url);
				yield return www;
				
				if (www.text == "Ranker_NO" || www.text == string.Empty) {
						yield break;
				} else if (www.text == "Key_Error") {
						yield break;
				} else {

						char[] delimiterChars = { '#' };
						rankerInfo = www.text.Split (delimiterChars);
						
				}

				RankingListInitializeAction ();		
		}

		/// <summary>
		/// Starts the row building and the player's own rank lookup side by side; neither waits for
		/// the other.
		/// </summary>
		public void RankingListInitializeAction ()
		{
				StartCoroutine (RankingListInitialize ());
				StartCoroutine (RankingCheckPlayer ());
		}

		/// <summary>
		/// Instantiates one row per rankerInfo entry under the grid, one row per frame, numbered
		/// from 1, and repositions the grid once after the last; e.g. three entries give rows 1, 2
		/// and 3.
		/// </summary>
		IEnumerator RankingListInitialize ()
		{
				int count = 0;
		
				do {
						GameObject listItem = Instantiate (rankingListItem) as GameObject;
						listItem.transform.parent = gridObject.transform;
						// Reset after parenting, because changing the parent keeps the world scale
						// and would otherwise alter the row's local scale.
						listItem.transform.localScale = Vector3.one;
			
						TeamBattleRankingList teamBattleRankingListItemScript = listItem.GetComponent<TeamBattleRankingList> ();
						teamBattleRankingListItemScript.rankingListNum = count + 1;
						count++;
			
						yield return null;
			
			
				} while(count < rankerInfo.Length);

				gridObject.Reposition ();

		}

		/// <summary>
		/// Asks for the rank that matches the lounge's current battle score and shows it with group
		/// separators. This request sends neither ID nor key.
		/// </summary>
		IEnumerator RankingCheckPlayer ()
		{
				int playerBattleScoreNum = teamBattleLoungeScript.nowBattleScore;

				string url = string.Format ("http://raldavo.example/Defense/heroevo2_pvp.php?Type_OppRanking={0}&PlayerBattleScore={1}", Uri.EscapeUriString ("myranking"), playerBattleScoreNum);
				
				WWW www = new WWW (url);
				yield return www;
				
				int.TryParse (www.text, out myRankingNum);
				myRankingNumLabel.text = GetCommaText (myRankingNum);
		}

		public string GetCommaText (int number)
		{
				// The "#,###" pattern adds the current culture's group separators, e.g. 1234567
				// gives "1,234,567" with a comma culture. It prints 0 as an empty string, so an
				// unparsed rank leaves the label blank.
				return (string.Format ("{0:#,###}", number));
		}
		
		/// <summary>
		/// Collects ranking rewards: a reply with at least three ';' fields is read as ruby, meat
		/// and stone amounts, in that order, and each is added through CoinManager. Shorter or
		/// empty replies grant nothing.
		/// </summary>
		IEnumerator RewardReceive ()
		{
				string url = string.Format ("http://raldavo.example/Defense/heroevo2_pvp.php?Type_Reward={0}&ID={1}&ClearStage={2}&Key={3}", Uri.EscapeUriString ("pvprankingreward_receive"), Uri.EscapeUriString (ID), clearStage, getMD5 ("YOUR_KEY_SALT" + ID + clearStage));
				
				WWW www = new WWW (url);
				yield return www;
				
				Debug.Log (www.text);

				if (www.text != string.Empty && www.text != null && www.text.Split (';').Length > 2) {
						char[] delimiterChars = { ';' };
						string[] rewardArray = www.text.Split (delimiterChars);
						int receiveRuby = int.Parse (rewardArray [0]);
						int receiveMeat = int.Parse (rewardArray [1]);
						int receiveStone = int.Parse (rewardArray [2]);

						CoinManager.Instance.AddRubys (receiveRuby);
						CoinManager.Instance.AddMeats (receiveMeat);
						CoinManager.Instance.AddStones (receiveStone);
				}
		}



	void Update ()
		{
	
	
	
		}
}
