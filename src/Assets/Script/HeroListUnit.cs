/*
 * Shows one hero icon, greyed when the hero is not activated. On click it stores the hero as the
 * team hero and updates the team screen.
 */
using UnityEngine;

public class HeroListUnit : MonoBehaviour {

	public int heroIdNum;

	public UISprite heroSprite;

	TeamManager teamManagerScript;

	void OnEnable ()
	{
		teamManagerScript = GameObject.Find("TeamManager").GetComponent<TeamManager>();

		NinjaInfoManager.Instance.HeroActivationChecking ();

		// heroIdNum is 1-based, so hero 1 reads entry 0. The activation array is refreshed just
		// above.
		if (NinjaInfoManager.Instance.heroActivationCheck[heroIdNum-1]>0) {
		
			heroSprite.spriteName = "hero" + heroIdNum;
		
		} else {
		
			heroSprite.spriteName = "hero" + heroIdNum + "_grey";
		
		}
	}

	public void MemberChageActionHero()
	{
		// Inactive heroes are ignored. Otherwise the choice persists in "heroTeamPosition", which
		// TeamManager.ListUiOpen reads back.
		if (NinjaInfoManager.Instance.heroActivationCheck[heroIdNum-1]>0) {

			StatController.instance.SetPrefs ("heroTeamPosition", heroIdNum);

			teamManagerScript.AddHeroAction (heroIdNum);
		}

	}


	void Update ()
	{
		
	}

}
