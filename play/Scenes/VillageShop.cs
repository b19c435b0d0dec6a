// Village, shop, server and modes: server backup, the shop and its tabs, play speed and ads, the battle-mode menu, the rankings.
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		static void Shop(Transform ui)
		{
			// Same lookup as in Panels: NavigationManager must already exist here.
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			ServerDataManager server = Kit.Script<ServerDataManager>("ServerDataManager");
			// a serialized public array is empty, never null, until a ranking reply fills it
			server.rankerInfo_tagmatch = new string[0];
			server.rankerInfo_idef = new string[0];
			server.rankerInfo_team = new string[0];
			server.rankerInfo_defense = new string[0];
			Kit.Script<ServerShopManager>("ServerShopManager");
			Kit.Script<ShopManager>("ShopManager");
			// The speed panels and the ads manager hang under ui, not under the navigation panels.
			PlaySpeedManager speed = Kit.Script<PlaySpeedManager>("PlaySpeedManager", ui);
			speed.speedUp2xSet = Kit.Panel("speedUp2xSet", speed.transform);
			speed.speedUp2xLabel = Kit.Widget<UILabel>("speedUp2xLabel", speed.speedUp2xSet.transform);
			speed.speedUp3xSet = Kit.Panel("speedUp3xSet", speed.transform);
			speed.speedUp3xLabel = Kit.Widget<UILabel>("speedUp3xLabel", speed.speedUp3xSet.transform);
			Kit.Script<UnityAdsManager>("UnityAdsManager", ui);
			nav.shopManageUI = Kit.Panel("shopManageUI", nav.transform);
			// The shop and battle-mode panels carry their script on the panel object itself.
			nav.shopManageUI.AddComponent<ShopUiManager>();
			nav.battleModeUI = Kit.Panel("battleModeUI", nav.transform);
			nav.battleModeUI.AddComponent<BattleListManager>();

			nav.rankingManageUI = Kit.Panel("rankingManageUI", nav.transform);
			RankingManager ranking = nav.rankingManageUI.AddComponent<RankingManager>();
			ranking.tagMatchRankingUI = Kit.Panel("tagMatchRankingUI", ranking.transform);
			ranking.gridObject_tagmatch = Kit.Widget<UIGrid>("gridObject_tagmatch", ranking.tagMatchRankingUI.transform);
			// All four rankings follow one pattern: a panel, a grid, and a row prefab tagged
			// "rankinglistitem".
			ranking.rankingList_tagmatch = Kit.Prefab<HeroTagMatchRankingList>("rankingList_tagmatch", "rankinglistitem");
			ranking.idefRankingUI = Kit.Panel("idefRankingUI", ranking.transform);
			ranking.gridObject_idef = Kit.Widget<UIGrid>("gridObject_idef", ranking.idefRankingUI.transform);
			ranking.rankingList_idef = Kit.Prefab<IdefRankingList>("rankingList_idef", "rankinglistitem");
			ranking.teamBattleRankingUI = Kit.Panel("teamBattleRankingUI", ranking.transform);
			ranking.gridObject_team = Kit.Widget<UIGrid>("gridObject_team", ranking.teamBattleRankingUI.transform);
			// BattleRankingList and DefenseRankingList read rankerInfo_team and rankerInfo_defense
			// at rankingListNum - 1. A row therefore works only once its array holds that many
			// entries.
			ranking.rankingList_team = Kit.Prefab<BattleRankingList>("rankingList_team", "rankinglistitem");
			ranking.defenseRankingUI = Kit.Panel("defenseRankingUI", ranking.transform);
			ranking.gridObject_defense = Kit.Widget<UIGrid>("gridObject_defense", ranking.defenseRankingUI.transform);
			ranking.rankingList_defense = Kit.Prefab<DefenseRankingList>("rankingList_defense", "rankinglistitem");
		}
	}
}
