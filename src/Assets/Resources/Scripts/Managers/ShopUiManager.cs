/*
 * Drives the shop screen's tab switching and the speed-boost controls. Each time it is enabled, it
 * looks up its managers, opens the package tab and sets the visibility of the 2x and 3x ad buttons
 * from saved timers. Each tab method activates one panel, or NavigationManager's tocPopUp for the
 * free-ruby tab, and turns exactly one of four tab sprites green. The 3x popup opens only at 200
 * or more rubies, and buying from it spends those rubies and starts the 3x speed mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUiManager : MonoBehaviour
{
	public GameObject shop_Package;
	public GameObject shop_HeroPack;
	public GameObject shop_ItemRuby;
	
	public UISprite btSprite1;
	public UISprite btSprite2;
	public UISprite btSprite3;
	public UISprite btSprite4;
	
	public GameObject adViewBt2x;
	public GameObject adViewBt3x;
	
	public GameObject popUp3xPlay;
	
	private ShopManager shopManagerScript;
	private NavigationManager navigationManagerScript;

	private PlaySpeedManager playSpeedManagerScript;
	
	
	/// <summary>
	/// This runs on every enable, not just once, so the shop always reopens on the package tab with
	/// freshly computed ad buttons.
	/// </summary>
	void OnEnable () {
		//ShopManager
		shopManagerScript = GameObject.Find ("ShopManager").GetComponent<ShopManager> ();
		navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
		playSpeedManagerScript = GameObject.Find("PlaySpeedManager").GetComponent<PlaySpeedManager>();
		
		
		//shop UI controll default
		PackageUiOpen();
		
		AdBtCheck();
		
	}


	
	/// <summary>
	/// Picks the ad-button state from the two timers, then applies the speed-pack override. For
	/// example, remain3xTime 0, remain2xTime 120 and no speed pack leaves the 3x button shown and
	/// the 2x button hidden.
	/// </summary>
	private void AdBtCheck()
	{
		//2배속 체크
		int playTwoSpeedCheck = StatController.instance.GetPrefsInt("SpeedItemActivation");
		
		//2배속 남은 시간 체크
		int remainPlayTime2x = StatController.instance.GetPrefsInt("remain2xTime");
		int remainPlayTime3x = StatController.instance.GetPrefsInt("remain3xTime");
		
		if(remainPlayTime3x > 0)
		{
			adViewBt3x.SetActive(false);
			adViewBt2x.SetActive(false);
		}else if(remainPlayTime3x <= 0 && remainPlayTime2x > 0)	{
			adViewBt3x.SetActive(true);
			adViewBt2x.SetActive(false);
		}else{
			adViewBt3x.SetActive(true);
			adViewBt2x.SetActive(true);
		}
		
		// An owned speed pack hides the 2x button whatever the timers say.
		if(playTwoSpeedCheck == 1) {
			adViewBt2x.SetActive(false);
		}
		
		
		
	}
	


	
	// * ShopUi open anime type.
	public void PackageUiOpen(){
		// Each tab method sets all three panels and all four sprites explicitly, so no state from
		// the previous tab carries over.
		shop_Package.SetActive(true);
		shop_HeroPack.SetActive(false);
		shop_ItemRuby.SetActive(false);
		
		navigationManagerScript.tocPopUp.SetActive(false);
		
		
		btSprite1.spriteName = "bt_arr_green";
		btSprite2.spriteName = "bt_arr_grey";
		btSprite3.spriteName = "bt_arr_grey";
		btSprite4.spriteName = "bt_arr_grey";
		
		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);
		
	}
	
	//히어로
	public void HeroPackUiOpen(){
		 
		shop_Package.SetActive(false);
		shop_HeroPack.SetActive(true);
		shop_ItemRuby.SetActive(false);

		navigationManagerScript.tocPopUp.SetActive(false);
		
		
		btSprite1.spriteName = "bt_arr_grey";
		btSprite2.spriteName = "bt_arr_green";
		btSprite3.spriteName = "bt_arr_grey";
		btSprite4.spriteName = "bt_arr_grey";
		
		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);
	}
	
		//정령석
	public void ItemRubyUiOpen(){
		 
		shop_Package.SetActive(false);
		shop_HeroPack.SetActive(false);
		shop_ItemRuby.SetActive(true);
		
		navigationManagerScript.tocPopUp.SetActive(false);
		
		btSprite1.spriteName = "bt_arr_grey";
		btSprite2.spriteName = "bt_arr_grey";
		btSprite3.spriteName = "bt_arr_green";
		btSprite4.spriteName = "bt_arr_grey";
		
		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);
	}
	
		//무료루비
	public void FreeRubyUiOpen(){
		 
		shop_Package.SetActive(false);
		shop_HeroPack.SetActive(false);
		shop_ItemRuby.SetActive(false);
		
		// The free-ruby tab has no shop panel and shows NavigationManager's tocPopUp instead.
		navigationManagerScript.tocPopUp.SetActive(true);
		
		btSprite1.spriteName = "bt_arr_grey";
		btSprite2.spriteName = "bt_arr_grey";
		btSprite3.spriteName = "bt_arr_grey";
		btSprite4.spriteName = "bt_arr_green";
		
		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);
	}
	
	

	public void OpenPop3xPlay()
	{
		// The 200-ruby threshold equals the cost charged in Purchase3xPlay; below it, the tap only
		// plays the button sound.
		if(CoinManager.Instance.Rubys >= 200)
		{
			popUp3xPlay.SetActive(true);
		}
		
		
		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);
	}
	
	public void ClosePop3xPlay()
	{
		popUp3xPlay.SetActive(false);
		
		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);
	}
	
	public void Purchase3xPlay()
	{
		SoundManager.Instance.PlaySound (SoundManager.Instance.hitButton);
	
		// No balance check is made here, so this path relies on the popup opening only when at
		// least 200 rubies are held.
		CoinManager.Instance.RemoveRubys(200);
		
		
		// The 3x timer is set to 600, the 3x condition is turned on and the 2x condition is turned
		// off, so only one speed mode is flagged before SpeedUp3xAction runs.
		StatController.instance.SetPrefs("remain3xTime", 600);	
		StatController.instance.SetPrefs("3xplayCondition", 1);
		StatController.instance.SetPrefs("2xplayCondition", 0);
		
		playSpeedManagerScript.SpeedUp3xAction();
		
		
		ClosePop3xPlay();
		navigationManagerScript.SubUiHide();	
	}
	

	void Update () {
	
	}
}
