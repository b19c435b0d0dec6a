// Village, shop and modes: the shop and its tabs, the battle-mode menu, the rankings.
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		static void Shop(Transform ui)
		{
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			Kit.Script<ShopManager>("ShopManager");
			nav.shopManageUI = Kit.Panel("shopManageUI", nav.transform);
			nav.shopManageUI.AddComponent<ShopUiManager>();
			nav.battleModeUI = Kit.Panel("battleModeUI", nav.transform);
			nav.battleModeUI.AddComponent<BattleListManager>();
			nav.rankingManageUI = Kit.Panel("rankingManageUI", nav.transform);
			nav.rankingManageUI.AddComponent<RankingManager>();
		}
	}
}
