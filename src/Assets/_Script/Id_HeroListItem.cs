/*
 * Shows one hero slot in the selection list. Each click on an activated slot spawns that hero once
 * and greys the slot out.
 */
using UnityEngine;

public class Id_HeroListItem : MonoBehaviour {

	public	int				heroIdNum;

	public UISprite			heroSprite;

	private int				heroGenerateNum;

	private InfiniteDefManager		infiniteDefManagerScript;


	// Use this for initialization
	void Start () {
	
		infiniteDefManagerScript = GameObject.Find ("InfiniteDefManager").GetComponent<InfiniteDefManager>();

		ListItemSetting();
	}


	void ListItemSetting () {

		NinjaInfoManager.Instance.HeroActivationChecking ();

		// heroIdNum is 1-based, so slot 1 reads element 0.
		if(NinjaInfoManager.Instance.heroActivationCheck[heroIdNum - 1] > 0) {

			heroSprite.spriteName = "hero" + heroIdNum.ToString();
			
			heroGenerateNum = 1;
			
		} else {

			heroSprite.spriteName = "hero" + heroIdNum.ToString() + "_grey";
			
			heroGenerateNum = 0;
		}

	}

	public void HeroListClickAction () {


		// heroGenerateNum allows only one spawn until ListItemSetting runs again.
		if (heroGenerateNum > 0) {
			
			heroGenerateNum = 0;
			
			heroSprite.spriteName = "hero" + heroIdNum.ToString() + "_grey";
			
			infiniteDefManagerScript.HeroInstantiate(heroIdNum);
		}

	}




	// Update is called once per frame
	void Update () {
	
	}

}
