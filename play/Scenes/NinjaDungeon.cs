// Scene builder for "NinjaDungeon": the leader hero against the next evolution ninja, paid in gold; the dungeon
// ninja list, the hero and ninja shots with their hit effects, the result and exit popups.
using UnityEngine;

namespace Play.Scenes
{
	public static class NinjaDungeon
	{
		public static void Build()
		{
			Transform ui = Kit.Obj("UI Root").transform;
			NinjaDungeonManager dungeon = Kit.Script<NinjaDungeonManager>("NinjaDungeonManager", ui);
			dungeon.readySprite = Kit.Obj("readySprite", dungeon.transform);
			dungeon.startButtionObject = Kit.Obj("startButtionObject", dungeon.transform);
			dungeon.exitButtionObject = Kit.Obj("exitButtionObject", dungeon.transform);
			dungeon.dungeonPlayBt = Kit.Obj("dungeonPlayBt", dungeon.startButtionObject.transform);
			dungeon.dungeonPlayCostLabel = Kit.Widget<UILabel>("dungeonPlayCostLabel", dungeon.dungeonPlayBt.transform);
			dungeon.gridObject = Kit.Widget<UIGrid>("ninjaListGrid", dungeon.transform);
			dungeon.ninjaListObject = Kit.Prefab<DungeonNinjaList>("ninjaListItem", null);

			dungeon.resultPopUp = Kit.Panel("resultPopUp", dungeon.transform);
			dungeon.resultLabel_win = Kit.Widget<UILabel>("resultLabel_win", dungeon.resultPopUp.transform);
			dungeon.resultLabel_lose = Kit.Widget<UILabel>("resultLabel_lose", dungeon.resultPopUp.transform);
			dungeon.result_ninjaSprite = Kit.Widget<UISprite>("result_ninjaSprite", dungeon.resultPopUp.transform);
			dungeon.result_lockSprite = Kit.Widget<UISprite>("result_lockSprite", dungeon.resultPopUp.transform);
			dungeon.exitPopUp = Kit.Panel("exitPopUp", dungeon.transform);

			dungeon.attackObject_Parabola = Shot<DungeonAttackParabola>("attackObject_Parabola");
			dungeon.attackObject_Linear = Shot<DungeonAttackLinear>("attackObject_Linear");
			dungeon.heroAttackObject = Kit.Many(4, n => Shot<DungeonHeroAttack>("heroAttack" + n));
			dungeon.damagaEffect = Kit.Many(5, n => Kit.Effect("damagaEffect" + n));

			GameObject hero = Kit.Obj("dungeonHero", null, typeof(DungeonHeroControl), typeof(tk2dSprite));
			hero.tag = "dungeonhero";
			hero.transform.position = new Vector3(-2f, 0f, 0f);
			GameObject ninja = Kit.Obj("dungeonNinja", null, typeof(DungeonNinjaControl), typeof(tk2dSprite));
			ninja.tag = "dungeonninja";
			ninja.transform.position = new Vector3(2f, 0f, 0f);
		}

		static GameObject Shot<T>(string name) where T : Component
		{
			return Kit.Prefab(name, null, typeof(T), typeof(tk2dSprite));
		}
	}
}
