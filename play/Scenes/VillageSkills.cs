// Village, skills: SkillManager (auto-spawn, auto-evolution, auto-ruby) with its icons and the RewardRuby prefab,
// the skill panel (seven SkillListItem rows and the move-skill SkillListItem_Once row) and MoveManager.
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		/// <summary>
		/// The order fixes skillListNum (index + 1) and the cost. The first four, through
		/// "levelup", cost gold; the last three cost ruby.
		/// </summary>
		static readonly string[] SkillNames = { "amount", "cooltime", "count", "levelup", "autospawn", "autoevolution", "autoruby" };

		static void Skills(Transform ui)
		{
			NavigationManager nav = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
			// SkillManager sits under ui. Its auto icons and sliders are children of their own
			// panels.
			SkillManager skills = Kit.Script<SkillManager>("SkillManager", ui);
			skills.autoSpawnObject = Kit.Panel("autoSpawnObject", skills.transform);
			skills.autoSpawnSprite = Kit.Widget<UISprite>("autoSpawnSprite", skills.autoSpawnObject.transform);
			skills.autoSpawnSlider = Kit.Widget<UISlider>("autoSpawnSlider", skills.autoSpawnObject.transform);
			skills.autoEvolutionObject = Kit.Panel("autoEvolutionObject", skills.transform);
			skills.autoEvolutionSprite = Kit.Widget<UISprite>("autoEvolutionSprite", skills.autoEvolutionObject.transform);
			skills.autoEvolutionSlider = Kit.Widget<UISlider>("autoEvolutionSlider", skills.autoEvolutionObject.transform);
			skills.autoRubyObject = Kit.Panel("autoRubyObject", skills.transform);
			skills.autoRubySlider = Kit.Widget<UISlider>("autoRubySlider", skills.autoRubyObject.transform);
			skills.autoGetSet = Kit.Panel("autoGetSet", skills.transform);
			skills.timeLabel = Kit.Widget<UILabel>("timeLabel", skills.autoGetSet.transform);
			// The ruby reward is tagged "reward_ruby" and has a BoxCollider2D but no sprite
			// component.
			skills.autoRubyReward = Kit.Prefab("rewardRuby", "reward_ruby", typeof(RewardRuby), typeof(BoxCollider2D));
			skills.skillLevelUpEffect = Kit.Effect("skillLevelUpEffect");

			nav.skillManageUI = Kit.Panel("skillManageUI", nav.transform);
			for (int i = 0; i < SkillNames.Length; i++)
			{
				SkillListItem row = Kit.Script<SkillListItem>("skillItem_" + SkillNames[i], nav.skillManageUI.transform);
				row.skillListNum = i + 1;
				row.skillName = SkillNames[i];
				row.costType = i < 4 ? "gold" : "ruby";
				// Only "cooltime" is marked as float data; every other skill is int.
				row.skillNumDataType = SkillNames[i] == "cooltime" ? "float" : "int";
				row.skillStatLabel = Kit.Widget<UILabel>("skillStatLabel", row.transform);
				row.levelUpBt = Kit.Obj("levelUpBt", row.transform);
				row.costIcon = Kit.Widget<UISprite>("costIcon", row.levelUpBt.transform);
				row.skillLevelUpCostLabel = Kit.Widget<UILabel>("skillLevelUpCostLabel", row.levelUpBt.transform);
			}
			// The move skill is a separate one-time row with no skillListNum. It costs 300 rubies,
			// and its activation is named by "moveSkillActivate".
			SkillListItem_Once moveItem = Kit.Script<SkillListItem_Once>("skillItem_move", nav.skillManageUI.transform);
			moveItem.purchaseBt = Kit.Obj("purchaseBt", moveItem.transform);
			moveItem.priceLabel = Kit.Widget<UILabel>("priceLabel", moveItem.purchaseBt.transform);
			moveItem.itemPriceNum = 300;
			moveItem.purchsePointType = "ruby";
			moveItem.activateDataName = "moveSkillActivate";

			MoveManager move = Kit.Script<MoveManager>("MoveManager", ui);
			move.iconMoveController = Kit.Panel("iconMoveController", move.transform);
			move.iconSprite = Kit.Widget<UISprite>("iconSprite", move.iconMoveController.transform);
			move.iconConditionLabel = Kit.Widget<UILabel>("iconConditionLabel", move.iconMoveController.transform);
		}
	}
}
