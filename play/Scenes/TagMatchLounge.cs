// Scene builder for "TagMatch_lounge": the tag-match lounge. TagMatchManager (its state and the two hit effects the
// hero shots spawn) and one TagMatchHeroList per hero. Nothing in the code creates the shots or the heroes they hit.
using UnityEngine;

namespace Play.Scenes
{
	public static class TagMatchLounge
	{
		public static void Build()
		{
			Transform ui = Kit.Obj("UI Root").transform;
			TagMatchManager match = Kit.Script<TagMatchManager>("TagMatchManager");
			match.damagaEffect = Kit.Many(2, n => Kit.Effect("damagaEffect" + n));
			for (int n = 1; n <= Village.HeroCount; n++)
				Kit.Script<TagMatchHeroList>("tagMatchHero" + n, ui).myHeroNum = n;
		}
	}
}
