// Scene builder for "Pvp_battle": the 10-round team battle.
using UnityEngine;

namespace Play.Scenes
{
	public static class PvpBattle
	{
		public static void Build()
		{
		}
	}
}
