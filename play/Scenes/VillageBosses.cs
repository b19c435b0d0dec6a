// Village, bosses: the boss list (warp to a stage block) and the boss raid (boss mobs called for rubies or by time).
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		public const int BossMobCount = 50;
		public const int BossListCount = 54;

		static void Bosses(Transform ui)
		{
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			nav.bossMobDefenseList = Kit.Panel("bossMobDefenseList", nav.transform);

			BossmobDefenseManager raid = Kit.Script<BossmobDefenseManager>("BossmobDefenseManager");
			raid.bossMobPrefabs = Kit.Many(BossMobCount, n =>
			{
				GameObject boss = Kit.Prefab("bossMob" + n, "bossmob_d", typeof(BossmobControl), typeof(Animator));
				boss.GetComponent<BossmobControl>().bossMobNum = n;
				return boss;
			});
			raid.ninjaBossAttackObject = Kit.Prefab("ninjaBossAttack", null, typeof(NinjaBossAttack), typeof(tk2dSprite));
			raid.bossmobDamageEffect = Kit.Many(2, n => Kit.Effect("bossmobDamageEffect" + n));
			raid.bossmobDeadEffect = Kit.Effect("bossmobDeadEffect");
			raid.rubyObject = Kit.Prefab<CoinAnimation>("bossRubyObject", null, c => c.pointType = "ruby");
			raid.meatObject = Kit.Prefab<CoinAnimation>("bossMeatObject", null, c => c.pointType = "meat");
			raid.bossSliderSet = Kit.Obj("bossSliderSet", raid.transform);
			raid.bossEnergySlider = Kit.Widget<UISlider>("bossEnergySlider", raid.bossSliderSet.transform);
			raid.timeRemainSlider = Kit.Widget<UISlider>("timeRemainSlider", raid.bossSliderSet.transform);
			raid.bossEnergyLabel = Kit.Widget<UILabel>("bossEnergyLabel", raid.bossSliderSet.transform);
			raid.timeLabel = Kit.Widget<UILabel>("timeLabel", raid.transform);
			raid.timeLabel2 = Kit.Widget<UILabel>("timeLabel2", nav.bossMobDefenseList.transform);

			BossDefenseListManager raidList = nav.bossMobDefenseList.AddComponent<BossDefenseListManager>();
			raidList.gridObject = Kit.Widget<UIGrid>("bossMobGrid", nav.bossMobDefenseList.transform);
			raidList.bossMobListObject = Kit.Prefab<BossmobListItem>("bossMobListItem", "bossmoblistitem", item =>
			{
				item.bossMobSprite = Kit.Widget<UISprite>("bossMobSprite", item.transform);
				item.bossKillLabel = Kit.Widget<UILabel>("bossKillLabel", item.transform);
				item.bossCallBt = Kit.Panel("bossCallBt", item.transform);
				item.bossCallCostLabel = Kit.Widget<UILabel>("bossCallCostLabel", item.bossCallBt.transform);
			});

			nav.bossListUI = Kit.Panel("bossListUI", nav.transform);
			BossListUiManager tabs = nav.bossListUI.AddComponent<BossListUiManager>();
			tabs.btSprite_normalBoss = Kit.Widget<UISprite>("btSprite_normalBoss", nav.bossListUI.transform);
			tabs.btSprite_crazyBoss = Kit.Widget<UISprite>("btSprite_crazyBoss", nav.bossListUI.transform);
			tabs.btSprite_extreamBoss = Kit.Widget<UISprite>("btSprite_extreamBoss", nav.bossListUI.transform);
			GameObject[] sets = Kit.Many(3, n => Kit.Panel("bossListSet" + n, nav.bossListUI.transform));
			tabs.bossListSet1 = sets[0];
			tabs.bossListSet2 = sets[1];
			tabs.bossListSet3 = sets[2];
			for (int n = 1; n <= BossListCount; n++)
			{
				BossListItem item = Kit.Script<BossListItem>("bossListItem" + n, sets[(n - 1) / 18].transform);
				item.bossListNum = n;
				item.bossSprite = Kit.Widget<UISprite>("bossSprite", item.transform);
				item.groundSprite = Kit.Widget<UISprite>("groundSprite", item.transform);
			}
			BossListManager warp = Kit.Script<BossListManager>("BossListManager", nav.bossListUI.transform);
			warp.StageMovePop = Kit.Panel("StageMovePop", warp.transform);
			warp.stageTargetLabel = Kit.Widget<UILabel>("stageTargetLabel", warp.StageMovePop.transform);
		}
	}
}
