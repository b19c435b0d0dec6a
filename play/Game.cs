// Boots the game as the Unity player would: the persistent managers, then the first scene ("Village").
using UnityEngine;

namespace Play
{
	public static class Game
	{
		/// <summary>A clean engine, the scene builders registered, the persistent managers made once, the Village loaded and its first frame run.</summary>
		public static void Boot()
		{
			Engine.Reset();
			Scene("Village", Scenes.Village.Build);
			Scene("ID_lounge", Scenes.InfiniteLounge.Build);
			Scene("ID_battle", Scenes.InfiniteBattle.Build);
			Scene("Pvp_lounge", Scenes.PvpLounge.Build);
			Scene("Pvp_battle", Scenes.PvpBattle.Build);
			Scene("NinjaDungeon", Scenes.NinjaDungeon.Build);
			Scene("TagMatch_lounge", Scenes.TagMatchLounge.Build);
			Engine.ActiveScene = "Village";
			Engine.Build(() =>
			{
				Persistent();
				Engine.Scenes["Village"]();
			});
			Engine.Step();
		}

		/// <summary>A scene: what its builder makes, then blank placeholders for every reference it leaves empty.</summary>
		static void Scene(string name, System.Action build)
		{
			Engine.Scenes[name] = () =>
			{
				build();
				foreach (GameObject root in Engine.Roots()) Kit.Fill(root);
			};
		}

		/// <summary>The managers kept across scenes, in the order their Awake and Start read each other.</summary>
		static void Persistent()
		{
			Kit.Script<StatController>("StatController");
			Kit.Script<CsvLoader>("CsvLoader");
			Kit.Script<CoinManager>("CoinManager");
			Kit.Obj("BgmManager").AddComponent<AudioSource>();
			BgmManager bgm = GameObject.Find("BgmManager").AddComponent<BgmManager>();
			bgm.mainBgmClip = new[] { new AudioClip { name = "mainBgm1" }, new AudioClip { name = "mainBgm2" } };
			Kit.Obj("SoundManager").AddComponent<AudioSource>();
			GameObject.Find("SoundManager").AddComponent<SoundManager>().damageSound_pvp = new[] { new AudioClip { name = "damageSound_pvp1" }, new AudioClip { name = "damageSound_pvp2" }, new AudioClip { name = "damageSound_pvp3" }, new AudioClip { name = "damageSound_pvp4" }, new AudioClip { name = "damageSound_pvp5" } };
			Kit.Script<SoulManager>("SoulManager").maxSoulDataNum = 120;
			Kit.Script<NinjaInfoManager>("NinjaInfoManager").magicFinalStat = new int[7];
		}
	}
}
