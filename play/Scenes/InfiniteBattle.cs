// Scene builder for "ID_battle": the infinite-defense battle.
using UnityEngine;

namespace Play.Scenes
{
	public static class InfiniteBattle
	{
		public static void Build()
		{
		}
	}
}
