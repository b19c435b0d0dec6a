/*
 * Fills one row of the infinite-defense ranking list from server data held by Id_ServerManager. In
 * Start it takes the entry matching its 1-based rankingListNum and splits it on ';' into nickname,
 * kill points, team hero number and rank. It then writes these to the labels and the icon.
 */
using UnityEngine;

public class Id_RankingListItem : MonoBehaviour {

    public int rankingListNum;
    public UISprite rankerIcon;
    public UILabel userNickLabel;
    public UILabel killPointLabel;

    int rankingNum;
    string userNick;
    int killPoint;
    int teamHeroNum;
    string rankerFullData;
	
    Id_ServerManager idSeverManagerScript;
    
    void Start()
    {
        idSeverManagerScript = GameObject.Find("Id_ServerManager").GetComponent<Id_ServerManager>();
        RankerInfoRefresh();
    }
	
    void RankerInfoRefresh()
    {
        // rankingListNum is 1-based and is set by Id_ServerManager before Start, so row 1 reads
        // rankerInfo[0].
        rankerFullData = idSeverManagerScript.rankerInfo[rankingListNum - 1]; // <-구분자 ; 
		
        //구분자로 데이터 분할 
        char key = ';';
        string[] splitData = rankerFullData.Split(key);
		
        userNick = splitData[0];
        killPoint = int.Parse(splitData[1]);
        teamHeroNum = int.Parse(splitData[2]);
        rankingNum = int.Parse(splitData[3]);
 
        //유저 닉네임, 랭킹번호 대입
        userNickLabel.text = rankingNum.ToString() + ". " + userNick;

        //킬포인트 대입                
        killPointLabel.text = GetCommaText(killPoint);
		
        // Team numbers of 2 and up pick a matching icon, so 3 gives icon_hero3; anything lower
        // falls back to icon_hero1.
        if (teamHeroNum >= 2)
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
        // The '0' in the last digit place keeps zero visible: 0 gives "0" and 1234567 gives
        // "1,234,567".
        return string.Format("{0:#,##0}", number);
    }
	
    // Update is called once per frame
    void Update () {
	
    }
}
