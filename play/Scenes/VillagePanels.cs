// Village, the roster panels: team editor, ninja and hero panels, soul inventory and summon popup.
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		static void Panels(Transform ui)
		{
			// GameObject.Find returns null when no active NavigationManager exists, and
			// GetComponent then throws. So NavigationManager must be built before Panels runs.
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			nav.teamManageUI = Kit.Panel("teamManageUI", nav.transform);
			Team(Kit.Script<TeamManager>("TeamManager", ui), nav.teamManageUI.transform);

			nav.ninjaListUI = Kit.Panel("ninjaListUI", nav.transform);
			nav.ninjaListUI.tag = "ninjalistui";
			NinjaListManager ninjas = Kit.Script<NinjaListManager>("NinjaManage", nav.ninjaListUI.transform);
			ninjas.ninjaListObject = Kit.Prefab<NinjaListItem>("NinjaListItem", "ninjalistitem");
			ninjas.ninjaUpgradeEffect = Kit.Effect("ninjaUpgradeEffect");
			ninjas.soulSpriteSet = Kit.Panel("soulSpriteSet", ninjas.transform);
			ninjas.soulSprite = Kit.Widget<UISprite>("soulSprite", ninjas.soulSpriteSet.transform);

			nav.heroListUI = Kit.Panel("heroListUI", nav.transform);
			nav.heroListUI.tag = "herolistui";
			HeroListManager heroes = Kit.Script<HeroListManager>("HeroManage", nav.heroListUI.transform);
			heroes.heroListObject = Kit.Prefab<HeroListItem>("HeroListItem", "herolistitem");
			heroes.heroUpgradeEffect = Kit.Effect("heroUpgradeEffect");
			heroes.skillUpgradeEffect = Kit.Effect("skillUpgradeEffect");
			heroes.pop_purchaseHero = Kit.Panel("pop_purchaseHero", heroes.transform);
			heroes.pop_purchaseMentLabel = Kit.Widget<UILabel>("pop_purchaseMentLabel", heroes.pop_purchaseHero.transform);
			// Four soul slots: slot i + 1 sits at index i of both arrays, so soulSlot1 is at [0].
			heroes.soulSprite = new UISprite[4];
			heroes.addSoulSprite = new UISprite[4];
			for (int i = 0; i < 4; i++)
			{
				HeroSoulSlot slot = Kit.Script<HeroSoulSlot>("soulSlot" + (i + 1), heroes.transform);
				slot.slotNum = i + 1;
				// Each slot has its own "soulSprite" and "addSoulSprite" children, so these names
				// repeat across slots.
				heroes.soulSprite[i] = Kit.Widget<UISprite>("soulSprite", slot.transform);
				heroes.addSoulSprite[i] = Kit.Widget<UISprite>("addSoulSprite", slot.transform);
			}

			nav.inventoryUI = Kit.Panel("inventoryUI", nav.transform);
			SoulInventory inventory = Kit.Script<SoulInventory>("SoulInventory", nav.inventoryUI.transform);
			inventory.soulInfoView = Kit.Panel("soulInfoView", inventory.transform);
			// The info view is a component on the panel itself, not a child object.
			SoulInfoView info = inventory.soulInfoView.AddComponent<SoulInfoView>();
			info.soulLevelEffect = Kit.Effect("soulLevelEffect");
			info.soulLevelEffect2 = Kit.Effect("soulLevelEffect2");
			inventory.soulSlotItem = Kit.Prefab<SoulListItem>("SoulListItem", "slotitem", item =>
			{
				// Five stars: gradeStar1..gradeStar5 at indices 0..4.
				item.gradeStarSprite = new UISprite[5];
				for (int i = 0; i < 5; i++) item.gradeStarSprite[i] = Kit.Widget<UISprite>("gradeStar" + (i + 1), item.transform);
			});
			// The add button shares the "slotitem" tag with the soul rows.
			inventory.addSlotBt = Kit.Prefab<AddSlotBt>("AddSlotBt", "slotitem");
			nav.soulSummonPopup = Kit.Panel("soulSummonPopup", nav.transform);
			nav.soulSummonPopup.AddComponent<SoulSummonManager>().summonEffect = Kit.Effect("summonEffect");
		}

		/// <summary>The team editor: ten team slots, one waiting unit per ninja (remainNinjaNum = index + 1), one per hero, the hero buttons.</summary>
		static void Team(TeamManager team, Transform panel)
		{
			team.ninjaTeamList = Kit.Obj("ninjaTeamList", panel);
			// Team slots are numbered 1..10 by ninjaSlotNum.
			for (int n = 1; n <= 10; n++) Kit.Script<NinjaTeamUnit>("teamSlot" + n, team.ninjaTeamList.transform).ninjaSlotNum = n;
			team.ninjaRemainListView = Kit.Obj("ninjaRemainListView", panel);
			team.remainNinjaObject = Kit.Many(NinjaCount, n =>
			{
				GameObject unit = Kit.Panel("remainNinja" + n, team.ninjaRemainListView.transform);
				unit.AddComponent<NinjaListUnit>().remainNinjaNum = n;
				return unit;
			});
			team.heroRemainListView = Kit.Panel("heroRemainListView", panel);
			// heroIdNum runs from 1 to HeroCount.
			for (int n = 1; n <= HeroCount; n++) Kit.Script<HeroListUnit>("heroUnit" + n, team.heroRemainListView.transform).heroIdNum = n;
			team.bt_addHero = Kit.Panel("bt_addHero", panel);
			team.bt_nowHero = Kit.Panel("bt_nowHero", panel);
			team.nowHeroSprite = Kit.Widget<UISprite>("nowHeroSprite", team.bt_nowHero.transform);
			team.btSpriteNinjaList = Kit.Widget<UISprite>("btSpriteNinjaList", panel);
			team.btSpriteHeroList = Kit.Widget<UISprite>("btSpriteHeroList", panel);
		}
	}
}
