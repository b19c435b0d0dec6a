// Scene builder for "Village": the hub and the defense stage in one scene, as the scripts find it.
// Each part is a method of its own (the hub here; defense, panels, skills, bosses, shop in the files beside it).
using UnityEngine;

namespace Play.Scenes
{
	public static partial class Village
	{
		public const int NinjaCount = 50;
		public const int HeroCount = 4;
		public static readonly string[] HeroTypes = { "angel", "shiro", "dgirl", "kaname" };

		public static void Build()
		{
			Transform ui = Kit.Obj("UI Root").transform;
			Hub(ui);
			Defense();
			Panels(ui);
			Skills(ui);
			Bosses(ui);
			Shop(ui);
		}

		/// <summary>NavigationManager with its labels, icons and panels; settings, gallery and tutorial.</summary>
		static void Hub(Transform ui)
		{
			NavigationManager nav = Kit.Script<NavigationManager>("NavigationManager", ui);
			nav.naviIcons = new UISprite[3];
			nav.naviOverBg = new UISprite[3];
			for (int i = 0; i < 3; i++)
			{
				nav.naviIcons[i] = Kit.Widget<UISprite>("naviIcon" + (i + 1), nav.transform);
				nav.naviIcons[i].spriteName = "icon_bt" + (i + 1);
				nav.naviOverBg[i] = Kit.Widget<UISprite>("naviOverBg" + (i + 1), nav.transform);
				nav.naviOverBg[i].gameObject.SetActive(false);
			}
			nav.spawnMenuButton = Kit.Obj("spawnMenuButton", nav.transform);
			nav.beginnerGuideBt = Kit.Obj("beginnerGuideBt", nav.transform);
			nav.villageMenuSetLeft = Kit.Obj("villageMenuSetLeft", nav.transform);
			nav.villageMenuSetRight = Kit.Obj("villageMenuSetRight", nav.transform);
			nav.ninjaAmountUI = Kit.Obj("ninjaAmountUI", nav.transform);
			nav.middleZoneObject = Kit.Obj("middleZoneObject", nav.transform);
			nav.middle_basic = Kit.Obj("middle_basic", nav.middleZoneObject.transform);
			nav.middle_shopbt = Kit.Obj("middle_shopbt", nav.middleZoneObject.transform);
			nav.guideMentLabel = Kit.Widget<UILabel>("guideMentLabel", nav.transform);
			nav.guideMentLabel.gameObject.SetActive(false);

			nav.newTutoSet = Kit.Panel("newTutoSet", nav.transform);
			nav.newTuto_con1 = Kit.Panel("newTuto_con1", nav.newTutoSet.transform);
			nav.newTuto_con2 = Kit.Panel("newTuto_con2", nav.newTutoSet.transform);
			nav.newTuto_con3 = Kit.Panel("newTuto_con3", nav.newTutoSet.transform);

			nav.newNinjaPopup = Kit.Panel("newNinjaPopup", nav.transform);
			nav.newNinjaObject = Kit.Obj("newNinjaObject", nav.newNinjaPopup.transform);
			nav.newNinjaSprite = Kit.Widget<UISprite>("newNinjaSprite", nav.newNinjaObject.transform);
			nav.newNinjaNameLabel = Kit.Widget<UILabel>("newNinjaNameLabel", nav.newNinjaObject.transform);
			nav.newNinjaEffects = Kit.Prefab("newNinjaEffects", "Firework");

			nav.successSavePop = Kit.Panel("successSavePop", nav.transform);
			nav.resultPopUpMessage = Kit.Widget<UILabel>("resultPopUpMessage", nav.successSavePop.transform);
			nav.dataBackUpPopup = Kit.Panel("dataBackUpPopup", nav.transform);
			nav.restoreBtEnable = Kit.Panel("restoreBtEnable", nav.dataBackUpPopup.transform);
			nav.restoreBtDisable = Kit.Panel("restoreBtDisable", nav.dataBackUpPopup.transform);

			nav.settingManageUI = Kit.Panel("settingManageUI", nav.transform);
			nav.settingManageUI.AddComponent<SettingManager>();

			nav.tutorialManageUI = Kit.Panel("tutorialManageUI", nav.transform);
			TutorialManager tutorial = Kit.Script<TutorialManager>("TutorialManager", nav.tutorialManageUI.transform);
			tutorial.bubbleObject = Kit.Prefab<BubbleManage>("bubble", "tuto");
			tutorial.arrObject_top = Kit.Prefab("arrow_top", "tuto");
			tutorial.arrObject_bottom = Kit.Prefab("arrow_bottom", "tuto");
			tutorial.arrObject_right = Kit.Prefab("arrow_right", "tuto");
			tutorial.gridObject = Kit.Obj("bubbleGrid", tutorial.transform);
			tutorial.gridObject2 = Kit.Obj("arrowGrid", tutorial.transform);

			nav.galleryManageList = Kit.Panel("galleryManageList", nav.transform);
			GalleryManager gallery = Kit.Script<GalleryManager>("GalleryManager", nav.galleryManageList.transform);
			gallery.clearNumSet = new int[] { 10, 20, 30, 50, 100 };
			gallery.viewListSet = Kit.Panel("viewListSet", gallery.transform);
			gallery.pictureList = Kit.Many(gallery.clearNumSet.Length, i => Kit.Panel("picture" + i, gallery.viewListSet.transform));
			gallery.gridObject = Kit.Widget<UIGrid>("galleryGrid", gallery.transform);
			gallery.galleryListObejct = Kit.Prefab<GalleryListItem>("galleryListItem", "gallerylistitem", item => item.coverSprite = Kit.Obj("coverSprite", item.transform));
		}
	}
}
