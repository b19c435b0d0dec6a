/*
 * Shows one hero entry in a list. Its sprite is the normal or grey variant, chosen by the hero's
 * activation count. Selecting it forwards the 1-based hero id to HeroListManager for the detail
 * view.
 */
using UnityEngine;

public class HeroListItem : MonoBehaviour {

	public int heroIdNum;
	public UISprite heroSprite;
	public UISprite selectedIcon;
	
	HeroListManager heroListManagerScript;
	NinjaManager ninjaManagerScript;
	
	void Start () {
		heroListManagerScript=GameObject.Find("HeroManage").GetComponent<HeroListManager>();
		ninjaManagerScript=GameObject.Find("NinjaManager").GetComponent<NinjaManager>();
		ItemSetting();
	}	
	
	void ItemSetting(){
		// Activation data is refreshed before it is read. A value of zero or below picks the grey
		// sprite.
		NinjaInfoManager.Instance.HeroActivationChecking();
		if(NinjaInfoManager.Instance.heroActivationCheck[heroIdNum-1]>0){
			heroSprite.spriteName="hero"+heroIdNum.ToString();
		}else{
			heroSprite.spriteName="hero"+heroIdNum.ToString()+"_grey";
		}
	}
	
	public void HeroDatailViewAction(){
		heroListManagerScript.HeroInfoRefresh(heroIdNum);
	}
	
	void SelectedHeroCheck(){
		if(ninjaManagerScript.nowSelectedHeroList==heroIdNum){
			selectedIcon.gameObject.SetActive(true);
		}else{
			selectedIcon.gameObject.SetActive(false);
		}
	}
	
	void Update () {
	
	}
}
