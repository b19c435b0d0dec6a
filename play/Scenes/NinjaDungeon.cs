// Scene builder for "NinjaDungeon": the ninja dungeon.
using UnityEngine;

namespace Play.Scenes
{
	public static class NinjaDungeon
	{
		public static void Build()
		{
		}
	}
}
