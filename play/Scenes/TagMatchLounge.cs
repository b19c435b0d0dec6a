// Scene builder for "TagMatch_lounge": the tag-match lounge.
using UnityEngine;

namespace Play.Scenes
{
	public static class TagMatchLounge
	{
		public static void Build()
		{
		}
	}
}
