// Scene builder for "ID_lounge": the infinite-defense lounge.
using UnityEngine;

namespace Play.Scenes
{
	public static class InfiniteLounge
	{
		public static void Build()
		{
		}
	}
}
