// Village, skills: SkillManager (auto-spawn, auto-evolution, auto-ruby) and the skill panel rows.
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		static void Skills(Transform ui)
		{
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			SkillManager skills = Kit.Script<SkillManager>("SkillManager", ui);
			skills.autoRubyReward = Kit.Prefab("rewardRuby", "reward_ruby", typeof(RewardRuby), typeof(BoxCollider2D));
			nav.skillManageUI = Kit.Panel("skillManageUI", nav.transform);
			Kit.Script<MoveManager>("MoveManager", ui);
		}
	}
}
