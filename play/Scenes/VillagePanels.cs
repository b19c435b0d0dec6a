// Village, the roster panels: team editor, ninja and hero panels, soul inventory and summon popup.
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		static void Panels(Transform ui)
		{
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			nav.teamManageUI = Kit.Panel("teamManageUI", nav.transform);
			Kit.Script<TeamManager>("TeamManager", ui);

			nav.ninjaListUI = Kit.Panel("ninjaListUI", nav.transform);
			Kit.Script<NinjaListManager>("NinjaManage", nav.ninjaListUI.transform);
			nav.heroListUI = Kit.Panel("heroListUI", nav.transform);
			Kit.Script<HeroListManager>("HeroManage", nav.heroListUI.transform);

			nav.inventoryUI = Kit.Panel("inventoryUI", nav.transform);
			Kit.Script<SoulInventory>("SoulInventory", nav.inventoryUI.transform);
			nav.soulSummonPopup = Kit.Panel("soulSummonPopup", nav.transform);
			nav.soulSummonPopup.AddComponent<SoulSummonManager>();
		}
	}
}
