// Scene builder for "Pvp_battle": the 10-round team battle. BattleManager with the two fighting ninjas (tags "myteam",
// "oppteam"), the round slot-set prefabs (tags "myteamslot", "oppteamslot", slots 1..10), the attack and damage-effect
// prefabs, and the result popup (BattleResultPop, inactive until the tenth round ends).
using System;
using UnityEngine;

namespace Play.Scenes
{
	public static class PvpBattle
	{
		public static void Build()
		{
			Transform ui = Kit.Obj("UI Root").transform;
			BattleManager battle = Kit.Script<BattleManager>("BattleManager", ui);
			battle.myTeamNinja = Ninja<NinjaControlMine>("myTeamNinja", "myteam", -2f);
			battle.oppTeamNinja = Ninja<NinjaControlOpp>("oppTeamNinja", "oppteam", 2f);
			battle.slotParent = Kit.Obj("slotParent", battle.transform);
			battle.myTeamSlotSet = SlotSet<NinjaSlotItem>("myTeamSlotSet", "myteamslot", (s, n) => s.slotNum = n);
			battle.oppTeamSlotSet = SlotSet<OppSlotItem>("oppTeamSlotSet", "oppteamslot", (s, n) => s.slotNum = n);
			battle.attackObject_Linear = Kit.Prefab("attackObject_Linear", null, typeof(BattleAttackLinear), typeof(tk2dSprite));
			battle.attackObject_Parabola = Kit.Prefab("attackObject_Parabola", null, typeof(BattleAttackParabola), typeof(tk2dSprite));
			battle.damagaEffect = Kit.Many(5, n => Kit.Effect("damagaEffect" + n));
			battle.resultPopUpObject = Kit.Panel("resultPopUpObject", battle.transform);
			battle.resultPopUpObject.AddComponent<BattleResultPop>();
		}

		/// <summary>A fighting ninja: its control script, a sprite, and (by Fill) its energy bar.</summary>
		static GameObject Ninja<T>(string name, string tag, float x) where T : Component
		{
			GameObject ninja = Kit.Obj(name, null, typeof(T), typeof(tk2dSprite));
			ninja.tag = tag;
			ninja.transform.localPosition = new Vector3(x, 0f, 0f);
			return ninja;
		}

		/// <summary>A slot-set prefab: ten slot items numbered 1..10, each with its sprites.</summary>
		static GameObject SlotSet<T>(string name, string tag, Action<T, int> number) where T : Component
		{
			GameObject set = Kit.Prefab(name, tag);
			for (int n = 1; n <= 10; n++) number(Kit.Widget<T>("slot" + n, set.transform), n);
			Kit.Fill(set);
			return set;
		}
	}
}
