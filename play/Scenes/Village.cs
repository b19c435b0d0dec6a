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
			foreach (GameObject root in Engine.Roots()) Kit.Fill(root);
		}

		/// <summary>NavigationManager with its labels, icons and panels; settings, gallery and tutorial.</summary>
		static void Hub(Transform ui)
		{
			NavigationManager nav = Kit.Script<NavigationManager>("NavigationManager", ui);
			nav.naviIcons = new UISprite[3];
			nav.naviOverBg = new UISprite[3];
			for (int i = 0; i < 3; i++)
			{
				nav.naviIcons[i] = Kit.Obj("naviIcon" + (i + 1), nav.transform, typeof(UISprite)).GetComponent<UISprite>();
				nav.naviIcons[i].spriteName = "icon_bt" + (i + 1);
				nav.naviOverBg[i] = Kit.Obj("naviOverBg" + (i + 1), nav.transform, typeof(UISprite)).GetComponent<UISprite>();
			}
			nav.newNinjaEffects = Kit.Prefab("newNinjaEffects", "Firework");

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
			gallery.pictureList = Kit.Many(gallery.clearNumSet.Length, i => { GameObject p = Kit.Obj("picture" + i, gallery.transform); p.SetActive(false); return p; });
			gallery.gridObject = Kit.Obj("galleryGrid", gallery.transform, typeof(UIGrid)).GetComponent<UIGrid>();
			gallery.galleryListObejct = Kit.Prefab<GalleryListItem>("galleryListItem", "gallerylistitem");

		}
	}
}
