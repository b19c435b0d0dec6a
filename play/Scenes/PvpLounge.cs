// Scene builder for "Pvp_lounge": the team-battle lounge.
using UnityEngine;

namespace Play.Scenes
{
	public static class PvpLounge
	{
		public static void Build()
		{
		}
	}
}
