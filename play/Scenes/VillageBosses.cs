// Village, bosses: the boss list (warp to a stage block) and the boss raid (boss mobs called for rubies or by time).
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		static void Bosses(Transform ui)
		{
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			Kit.Script<BossmobDefenseManager>("BossmobDefenseManager");
			nav.bossListUI = Kit.Panel("bossListUI", nav.transform);
			nav.bossListUI.AddComponent<BossListUiManager>();
			Kit.Script<BossListManager>("BossListManager", nav.bossListUI.transform);
			nav.bossMobDefenseList = Kit.Panel("bossMobDefenseList", nav.transform);
			nav.bossMobDefenseList.AddComponent<BossDefenseListManager>();
		}
	}
}
