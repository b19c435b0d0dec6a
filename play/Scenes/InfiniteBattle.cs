// Scene builder for "ID_battle": the infinite-defense battle. InfiniteDefManager (leaves, ninja/hero lists, dragon fire,
// speed-up, exit and result popups) is made before Id_MonsterManager so that its Start runs first; the field groups;
// the prefabs both instantiate (ninjas, heroes, monsters, bosses, shots, effects, list rows) with their numbers.
using System;
using UnityEngine;

namespace Play.Scenes
{
	public static class InfiniteBattle
	{
		public static void Build()
		{
			Transform ui = Kit.Obj("UI Root").transform;
			GameObject monsterGroup = Kit.Obj("monsterGroup");
			GameObject ninjaGroup = Kit.Obj("ninjaGroup");
			GameObject heroGroup = Kit.Obj("heroGroup");

			InfiniteDefManager def = Kit.Script<InfiniteDefManager>("InfiniteDefManager", ui);
			def.ninjaGroup = ninjaGroup;
			def.heroGroup = heroGroup;
			def.ninjaGridObject = Kit.Widget<UIGrid>("ninjaGrid", def.transform);
			def.ninjaListObject = Kit.Prefab<Id_NinjaListItem>("ninjaListItem", null);
			def.heroGridObject = Kit.Widget<UIGrid>("heroGrid", def.transform);
			def.heroListObject = Kit.Prefab<Id_HeroListItem>("heroListItem", null);
			def.ninjaUnitObject = Kit.Many(Village.NinjaCount, n => Unit<Id_NinjaControl>("ninja" + n, c =>
			{
				c.ninjaIdNum = n;
				// Same per-n rules as the team ninjas in Village.Defense. Ninja 3 gets parabola,
				// ParabolaSprites[1] "burger", frontAttack and flip. Ninja 4 gets linear,
				// LinearSprites[2] "shuriken", randomAttack and basic.
				c.attackActionType = n % 2 == 1 ? "parabola" : "linear";
				c.attackSpriteType = n % 2 == 1 ? Village.ParabolaSprites[(n / 2) % Village.ParabolaSprites.Length] : Village.LinearSprites[(n / 2) % Village.LinearSprites.Length];
				c.attackTargetType = n % 4 == 0 ? "randomAttack" : "frontAttack";
				c.ninjaType = n % 3 == 0 ? "flip" : "basic";
			}, "ninja" + n));
			def.heroUnitObject = Kit.Many(Village.HeroCount, n => Unit<Id_HeroControl>("hero" + n, c =>
			{
				c.heroIdNum = n;
				// HeroTypes is read at n - 1, so hero n needs HeroTypes to hold at least n
				// entries.
				c.heroType = Village.HeroTypes[n - 1];
			}, "hero" + n));
			// Index 0 is the parabola shot, index 1 the linear one.
			def.ninjaAttackObject = new[] { Unit<Id_NinjaAttack_Parabola>("ninjaAttackParabola", null, null), Unit<Id_NinjaAttack_Linear>("ninjaAttackLinear", null, null) };
			def.heroAttackObject = Kit.Many(Village.HeroCount, n => Unit<Id_HeroAttack>("heroAttack" + n, null, null));
			def.ninjaAttackEffect = Kit.Many(5, n => Kit.Effect("ninjaAttackEffect" + n));
			def.missEffectIcon = Kit.Effect("missEffectIcon");
			def.dragonFireObject = Kit.Effect("dragonFire");
			def.defenseResultPopup = Kit.Panel("defenseResultPopup", def.transform);
			def.defenseResultPopup.AddComponent<Id_BattleResultPop>();

			Id_MonsterManager monsters = Kit.Script<Id_MonsterManager>("Id_MonsterManager");
			monsters.monsterGroup = monsterGroup;
			monsters.monsterUnit_basic = Kit.Many(5, n => Unit<Id_MonsterControl>("monster" + n, m =>
			{
				m.monObjectNum = n;
				m.monsterStatType = n % 3 == 1 ? "fast" : n % 3 == 2 ? "slow" : "normal";
				m.moveType = "walk";
			}, null));
			// Attack monsters also get a tk2dSpriteAnimator, which the basic monsters and bosses
			// here do not.
			monsters.monsterUnit_attack = Kit.Many(3, n => Unit<Id_AttackMonsterControl>("attackMonster" + n, m => m.monObjectNum = n, null, typeof(tk2dSpriteAnimator)));
			monsters.monsterUnit_boss = Kit.Many(5, n => Unit<Id_BossControl>("boss" + n, m =>
			{
				m.monObjectNum = n;
				m.moveType = "walk";
			}, null));
			monsters.monsterAttackObject = Unit<Id_MonsterAttack_Linear>("monsterAttack", null, null);
			monsters.monsterDamageEffect = Kit.Effect("monsterDamageEffect");
		}

		/// <summary>A field prefab: its script, a tk2d sprite (named when given), any other components; its fields set, then placeholders.</summary>
		static GameObject Unit<T>(string name, Action<T> set, string sprite, params Type[] more) where T : Component
		{
			// Every unit has T and a tk2dSprite, so the GetComponent calls below find both.
			GameObject go = Kit.Prefab(name, null, typeof(T), typeof(tk2dSprite));
			foreach (Type t in more) go.AddComponent(t);
			// set may be null. It runs before the sprite name and Fill, so the placeholders come
			// last.
			set?.Invoke(go.GetComponent<T>());
			if (sprite != null) go.GetComponent<tk2dSprite>().spriteName = sprite;
			Kit.Fill(go);
			return go;
		}
	}
}
