// Scene builder for "ID_lounge": the infinite-defense lounge. InfiniteLoungeManager (currency labels, free/ruby
// play buttons, ranking/guide tabs) and Id_ServerManager (the server chain, the ranking grid and its row prefab).
using UnityEngine;

namespace Play.Scenes
{
	public static class InfiniteLounge
	{
		public static void Build()
		{
			Transform ui = Kit.Obj("UI Root").transform;
			InfiniteLoungeManager lounge = Kit.Script<InfiniteLoungeManager>("InfiniteLoungeManager", ui);
			lounge.playBtFree = Kit.Panel("playBtFree", lounge.transform);
			lounge.playRemainLabel = Kit.Widget<UILabel>("playRemainLabel", lounge.playBtFree.transform);
			lounge.playBtRuby = Kit.Panel("playBtRuby", lounge.transform);
			lounge.menu1Sprite = Kit.Widget<UISprite>("menu1Sprite", lounge.transform);
			lounge.menu1Sprite.spriteName = "bt_arr_green";
			lounge.menu2Sprite = Kit.Widget<UISprite>("menu2Sprite", lounge.transform);
			lounge.menu2Sprite.spriteName = "bt_arr_grey";
			lounge.contents_Ranking = Kit.Obj("contents_Ranking", lounge.transform);
			lounge.contents_Guide = Kit.Panel("contents_Guide", lounge.transform);

			Id_ServerManager server = Kit.Script<Id_ServerManager>("Id_ServerManager", ui);
			server.gridObject = Kit.Widget<UIGrid>("rankingGrid", lounge.contents_Ranking.transform);
			server.myRankingNumLabel = Kit.Widget<UILabel>("myRankingNumLabel", lounge.contents_Ranking.transform);
			server.rankingListItem = Kit.Prefab<Id_RankingListItem>("rankingListItem", null);
			server.rankerInfo = new string[0];   // a serialized public array is empty, never null, until a ranking reply fills it
		}
	}
}
