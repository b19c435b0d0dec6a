// Village, shop, server and modes: server backup, the shop and its tabs, play speed and ads, the battle-mode menu, the rankings.
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		static void Shop(Transform ui)
		{
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			Kit.Script<ServerDataManager>("ServerDataManager");
			Kit.Script<ServerShopManager>("ServerShopManager");
			Kit.Script<ShopManager>("ShopManager");
			Kit.Script<PlaySpeedManager>("PlaySpeedManager", ui);
			Kit.Script<UnityAdsManager>("UnityAdsManager", ui);
			nav.shopManageUI = Kit.Panel("shopManageUI", nav.transform);
			nav.shopManageUI.AddComponent<ShopUiManager>();
			nav.battleModeUI = Kit.Panel("battleModeUI", nav.transform);
			nav.battleModeUI.AddComponent<BattleListManager>();
			nav.rankingManageUI = Kit.Panel("rankingManageUI", nav.transform);
			nav.rankingManageUI.AddComponent<RankingManager>();
		}
	}
}
