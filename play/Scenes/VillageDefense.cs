// Village, the defense stage: the stage, monster, ninja and hero managers, the field groups and walls, and the prefabs
// they instantiate (monsters, bosses, field and team ninjas, heroes, shots and effects) with their tags and numbers.
using System;
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		/// <summary>
		/// Shot sprite pools, picked at (n / 2) % Length and wrapping: ninja 13 gets
		/// ParabolaSprites[0] "bomb", ninja 14 gets LinearSprites[3] "circle".
		/// </summary>
		internal static readonly string[] ParabolaSprites = { "bomb", "burger", "music", "rocket", "vball", "bball" };
		internal static readonly string[] LinearSprites = { "sword_blue", "sword_pink", "shuriken", "circle" };

		static void Defense()
		{
			GameObject monsterGroup = Kit.Obj("monsterGroup");
			GameObject ninjaGroup = Kit.Obj("ninjaGroup");
			GameObject heroGroup = Kit.Obj("heroGroup");
			Kit.Obj("dungeonIcon", null, typeof(ArrMotion2)).tag = "dungeonicon";

			Walls();

			DefenseStageManager stage = Kit.Script<DefenseStageManager>("DefenseStageManager");
			stage.bgSprite = Kit.Widget<tk2dSprite>("bgSprite", stage.transform);
			stage.mentObject = Kit.Panel("mentObject", stage.transform);
			stage.mentLabel = Kit.Widget<UILabel>("mentLabel", stage.mentObject.transform);
			stage.giftCheckPop = Kit.Panel("giftCheckPop", stage.transform);
			stage.giftCheckLabel = Kit.Widget<UILabel>("giftCheckLabel", stage.giftCheckPop.transform);
			// Tagged "gift": DefenseStageManager finds a spawned gift monster by this tag to
			// destroy it.
			stage.giftMonPrefabs = Kit.Prefab("giftMon", "gift", typeof(GiftmonManager), typeof(tk2dSprite), typeof(BoxCollider2D));

			MonsterManager monsters = Kit.Script<MonsterManager>("MonsterManager");
			monsters.monsterGroup = monsterGroup;
			monsters.basicMonsterSet = Kit.Many(5, n => Monster<MonsterControl>("monster" + n, null, m =>
			{
				m.monObjectNum = n;
				// n 1 is fast, 2 slow, 3 normal, 4 fast, 5 slow.
				m.monsterStatType = n % 3 == 1 ? "fast" : n % 3 == 2 ? "slow" : "normal";
				m.moveType = "walk";
			}));
			monsters.attackMonsterSet = Kit.Many(3, n => Monster<MonsterAttackControl>("attackMonster" + n, null, m => m.monObjectNum = n));
			// Boss and final-boss prefabs carry the "mon" tag. DefenseStageManager.StageClearCheck
			// looks the boss up by it and expects BossControl or FinalBossControl on it.
			monsters.bossCharacterSet = Kit.Many(5, n => Monster<BossControl>("boss" + n, "mon", m => m.bossObjectNum = n));
			monsters.finalBossCharacterSet = Kit.Many(18, n => Monster<FinalBossControl>("finalBoss" + n, "mon", m => m.bossObjectNum = n));
			monsters.monsterAttackObject = Shot<MonsterAttack_Linear>("monsterAttack", null);
			monsters.monsterDamageEffect = Kit.Many(2, n => Kit.Effect("monsterDamageEffect" + n));
			monsters.criticalIcon = Kit.Prefab("criticalIcon", null, typeof(CriticalAnimation), typeof(tk2dSprite));
			monsters.rubyObject = Kit.Prefab<CoinAnimation>("rubyObject", null, c => c.pointType = "ruby");
			monsters.meatObject = Kit.Prefab<CoinAnimation>("meatObject", null, c => c.pointType = "meat");
			monsters.goldObject = Kit.Prefab<CoinAnimation>("goldObject", null, c => c.pointType = "gold");

			NinjaManager field = Kit.Script<NinjaManager>("NinjaManager");
			field.ninjaObjectList = Kit.Many(NinjaCount, n =>
			{
				// The second argument is the tag, so each field ninja is tagged "ninja_v" + n.
				GameObject ninja = Kit.Prefab("ninja" + n, "ninja_v" + n, typeof(NinjaControl), typeof(tk2dSprite), typeof(BoxCollider2D));
				NinjaControl control = ninja.GetComponent<NinjaControl>();
				control.ninjaIdNum = n;
				// Field ninjas flip on even n, while the team ninjas below flip when n % 3 == 0.
				control.ninjaType = n % 2 == 0 ? "flip" : "basic";
				ninja.GetComponent<tk2dSprite>().spriteName = "ninja" + n;
				return ninja;
			});
			field.ninjaSpawnEffect = Kit.Effect("ninjaSpawnEffect");
			field.ninjaEvolutionEffect = Kit.Effect("ninjaEvolutionEffect");
			Kit.Script<NinjaSpawnManager>("NinjaSpawnManager");

			NinjaDefenseManager team = Kit.Script<NinjaDefenseManager>("NinjaDefenseManager");
			team.ninjaGroup = ninjaGroup;
			team.heroGroup = heroGroup;
			team.ninjaCharacterObject = Kit.Many(NinjaCount, n =>
			{
				GameObject ninja = Kit.Prefab("teamNinja" + n, null, typeof(NinjaDefenseControl), typeof(tk2dSprite), typeof(BoxCollider2D));
				NinjaDefenseControl control = ninja.GetComponent<NinjaDefenseControl>();
				control.ninjaIdNum = n;
				// Same per-n rules as the ninja units in InfiniteBattle.
				control.attackActionType = n % 2 == 1 ? "parabola" : "linear";
				control.attackSpriteType = n % 2 == 1 ? ParabolaSprites[(n / 2) % ParabolaSprites.Length] : LinearSprites[(n / 2) % LinearSprites.Length];
				control.attackTargetType = n % 4 == 0 ? "randomAttack" : "frontAttack";
				control.ninjaType = n % 3 == 0 ? "flip" : "basic";
				ninja.GetComponent<tk2dSprite>().spriteName = "ninja" + n;
				Kit.Fill(ninja);
				return ninja;
			});
			team.ninjaAttackObject = new[] { Shot<NinjaAttack>("ninjaAttackParabola", null), Shot<NinjaAttack_Linear2>("ninjaAttackLinear", null) };
			team.ninjaAttackEffect = Kit.Many(5, n => Kit.Effect("ninjaAttackEffect" + n));
			team.heroCharacterObject = Kit.Many(HeroCount, n =>
			{
				// Every hero prefab shares the tag "hero_d".
				GameObject hero = Kit.Prefab("hero" + n, "hero_d", typeof(HeroControl), typeof(tk2dSprite), typeof(BoxCollider2D));
				HeroControl control = hero.GetComponent<HeroControl>();
				control.heroIdNum = n;
				control.heroType = HeroTypes[n - 1];
				control.skillRunTime = 1f;
				hero.GetComponent<tk2dSprite>().spriteName = "hero" + n;
				Kit.Fill(hero);
				return hero;
			});
			team.heroAttackObject = Kit.Many(HeroCount, n => Shot<HeroAttackBasic>("heroAttack" + n, null));
			team.heroSkillObject = new[] { Kit.Prefab<HeroSkill_Angel>("angelSkill", null) };
			team.rocketSkillObject = Kit.Prefab<RocketEffect>("rocketSkill", null);
			team.rocketSkillEffect = Kit.Many(2, n => Kit.Effect("rocketSkillEffect" + n));
			team.FireFallSkillObject = Explosion("FireFall");
			team.WaterFallSkillObject = Explosion("WaterFall");
			team.skillCutObject = Kit.Prefab("skillCut", null, typeof(HeroSkillCut), typeof(tk2dSprite));
			team.skillBgObject = Kit.Prefab<HeroSkillBg>("skillBg", null);
			team.skillEffectObject = Kit.Effect("skillEffect");
			team.missEffectIcon = Kit.Effect("missEffectIcon");
		}

		/// <summary>The field's walls: trigger boxes just outside the area a ninja is dragged in (x -4..4, y -5..1.6),
		/// clear of the monster and team lane above it (y 3.2 and up), that push a ninja back in.</summary>
		static void Walls()
		{
			GameObject walls = Kit.Obj("walls");
			// The top box spans y 2.05..2.55, between the area's 1.6 edge and the 3.2 lane.
			Wall(walls, "top", 0f, 2.3f, 8.8f, 0.5f);
			// The bottom box spans y -6.5..-5.5, just below -5.
			Wall(walls, "bottom", 0f, -6f, 8.8f, 1f);
			// The side boxes span x -6.5..-4.5 and 4.5..6.5, and y -6..2.
			Wall(walls, "left", -5.5f, -2f, 2f, 8f);
			Wall(walls, "right", 5.5f, -2f, 2f, 8f);
		}

		static void Wall(GameObject walls, string side, float x, float y, float width, float height)
		{
			GameObject wall = Kit.Obj("wall_" + side, walls.transform, typeof(WallObject), typeof(BoxCollider2D));
			wall.transform.position = new Vector3(x, y, 0f);
			// wallName carries the side: "top", "bottom", "left" or "right".
			wall.GetComponent<WallObject>().wallName = side;
			wall.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
		}

		/// <summary>A monster prefab: its script, a sprite, a death-clip animator, a trigger box and an energy bar.</summary>
		static GameObject Monster<T>(string name, string tag, Action<T> set) where T : Component
		{
			GameObject mon = Kit.Prefab(name, tag, typeof(T), typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(BoxCollider2D));
			set(mon.GetComponent<T>());
			Kit.Fill(mon);
			return mon;
		}

		static GameObject Shot<T>(string name, string tag) where T : Component
		{
			GameObject shot = Kit.Prefab(name, tag, typeof(T), typeof(tk2dSprite));
			// Shots get no sprite name here; Fill still adds the placeholders.
			Kit.Fill(shot);
			return shot;
		}

		static GameObject Explosion(string clip)
		{
			GameObject go = Kit.Prefab(clip, null, typeof(ExplosionAni), typeof(tk2dSpriteAnimator));
			// The same string names the prefab and sets animName.
			go.GetComponent<ExplosionAni>().animName = clip;
			return go;
		}
	}
}
