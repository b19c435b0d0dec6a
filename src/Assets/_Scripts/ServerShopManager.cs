using UnityEngine;
using System;
using System.Collections;

//영수증 확인된 구매 내역을 서버에 올리고 초기화한다.
public class ServerShopManager : MonoBehaviour {

	public int Ruby500, Ruby2200, Ruby5500, Ruby8800;
	public int StarterPack, SpeedPack, PowerPack, StonePack, CrazyPack, UltraPack;
	public int HeroPack2, HeroPack3, HeroPack4;
	public int AutoPvpPack, NewPack1, NewPack2, NewPack3, NewPack4;

	public void PurchaseAction()
	{
		StartCoroutine(PurchaseUpload());
	}

	IEnumerator PurchaseUpload()
	{
		string ID = GooglePlayManager.Instance.player.playerId;
		// The 18 counts go in this fixed order, joined by '|', for example "1|0|0|...|0".
		// Reordering the fields changes what each position means to the server.
		string packs = string.Join("|", new int[] { Ruby500, Ruby2200, Ruby5500, Ruby8800, StarterPack, SpeedPack, PowerPack, StonePack, CrazyPack, UltraPack, HeroPack2, HeroPack3, HeroPack4, AutoPvpPack, NewPack1, NewPack2, NewPack3, NewPack4 });
		// Counters are cleared as soon as the string is built, so purchases counted during the
		// upload go into the next upload.
		Ruby500 = Ruby2200 = Ruby5500 = Ruby8800 = 0;
		StarterPack = SpeedPack = PowerPack = StonePack = CrazyPack = UltraPack = 0;
		HeroPack2 = HeroPack3 = HeroPack4 = 0;
		AutoPvpPack = NewPack1 = NewPack2 = NewPack3 = NewPack4 = 0;

		string url = string.Format("http://gameserver.example/Defense/heroevo2_server.php?Type={0}&ID={1}&Packs={2}&Key={3}", Uri.EscapeUriString("purchase_upload"), Uri.EscapeUriString(ID), Uri.EscapeUriString(packs), ServerDataManager.getMD5("SALT_PLACEHOLDER" + ID + "purchase"));
		WWW www = new WWW(url);
		yield return www;
		// The reply is only logged; nothing here acts on it.
		Debug.Log(www.text);
	}
}
