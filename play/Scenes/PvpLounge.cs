// Scene builder for "Pvp_lounge": the team-battle lounge (TeamBattleLounge) and its server sync (BattleServerManager)
// with the ranking rows it instantiates (TeamBattleRankingList) in the ranking tab's grid.
using System.Linq;
using UnityEngine;

namespace Play.Scenes
{
	public static class PvpLounge
	{
		public static void Build()
		{
			Transform ui = Kit.Obj("UI Root").transform;
			TeamBattleLounge lounge = Kit.Script<TeamBattleLounge>("TeamBattleLounge", ui);
			lounge.ninjaListSprite = Enumerable.Range(1, 10).Select(n => Kit.Widget<UISprite>("ninjaListSprite" + n, lounge.transform)).ToArray();
			lounge.contents_Ranking = Kit.Obj("contents_Ranking", lounge.transform);
			lounge.contents_Guide = Kit.Panel("contents_Guide", lounge.transform);

			BattleServerManager server = Kit.Script<BattleServerManager>("BattleServerManager", ui);
			server.gridObject = Kit.Widget<UIGrid>("rankingGrid", lounge.contents_Ranking.transform);
			server.rankingListItem = Kit.Prefab<TeamBattleRankingList>("rankingListItem", null);
		}
	}
}
