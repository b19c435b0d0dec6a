using UnityEngine;

public class BattleRankingList : MonoBehaviour
{
	// 이 스크립트는 팀배틀배틀 랭킹 리스트아이템에 부착된 스크립트이다.

	public int rankingListNum; // 자신의 리스트 넘버
	public UISprite rankerIcon; // 랭커 아이콘
	public UILabel userNickLabel; // 랭커 닉명
	public UILabel battleScoreLabel; // 랭커 전투력


	// for ranker info
	int rankingNum; // 랭킹번호
	string userNick; // 유저명
	int battleScore; // 전투력
	int teamHeroNum; // 팀 대표 히어로 번호
	string rankerFullData; // 랭커 데이터


	ServerDataManager serverDataManagerScript;



	void Start () {

		serverDataManagerScript = GameObject.Find("ServerDataManager").GetComponent<ServerDataManager>();
		RankerInfoRefresh();

	}



	void RankerInfoRefresh() // 랭커 정보 갱신
	{


		// rankingListNum is 1-based. A row past the end of rankerInfo_team throws here, and that
		// array stays empty until a reply fills it.
		rankerFullData = serverDataManagerScript.rankerInfo_team[rankingListNum - 1];

			char delimiter = ';';
			// The layout is "nick;score;hero;rank". "abc;12345;3;7" shows "7. abc", "12,345" and
			// icon_hero3. int.Parse throws on a non-number.
			string[] rankerFullDataArr = rankerFullData.Split(delimiter);
			userNick = rankerFullDataArr[0];
			battleScore = int.Parse(rankerFullDataArr[1]);
			teamHeroNum = int.Parse(rankerFullDataArr[2]);
			rankingNum = int.Parse(rankerFullDataArr[3]);

		userNickLabel.text = rankingNum.ToString() + ". " + userNick;
		battleScoreLabel.text = GetCommaText(battleScore);

		// Hero numbers below 2, including 0, fall back to icon_hero1.
		if(teamHeroNum >= 2)
		{
			rankerIcon.spriteName = "icon_hero" + teamHeroNum.ToString();
		}
		else
		{
			rankerIcon.spriteName = "icon_hero1";
		}

	}



	public string GetCommaText(int number)
	{
		return string.Format("{0:#,##0}", number);
	}



	void Update () {
	
	}
}
