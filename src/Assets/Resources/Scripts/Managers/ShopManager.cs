/*
 * Runs in-app purchases through the UM_InAppPurchaseManager billing client and grants the bought
 * goods. Awake connects the client once. Each Buy_ button handler checks the connection, and for
 * one-time packs a saved pref flag, then subscribes OnPurchaseFlowFinishedAction and requests a
 * product id. A successful store result starts InAppCheak, which posts the Google purchase JSON
 * and signature for verification. Only an exact "OK" reply matches the product id, adds currency
 * through CoinManager, sets ownership prefs through StatController and flags on ServerShopManager,
 * then calls its PurchaseAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public class ShopManager : MonoBehaviour {

	/// <summary>
	/// Each id is both passed to Purchase and compared with result.product.id in InAppCheak, so a
	/// product is granted only when the returned id equals one of these strings exactly.
	/// </summary>
	public const string ruby_500 = "ruby_500";//루비 500개(business)	
	public const string ruby_smallset = "ruby_smallset";//루비 2400개(business)
	public const string ruby_middleset = "ruby_middleset";//루비 5500개(business)
	public const string ruby_bigset = "ruby_bigset";//루비 8800개(business)
	public const string package_starter = "package_starter";//스타터 패키지
	public const string package_speed = "package_speed";//스피드 패키지
	public const string package_stone = "package_stone";//정령석 패키지
	public const string package_powerup = "package_powerup";//파워업 패키지
	public const string package_crazy = "package_crazy";//끝장 패키지
	public const string package_ultra = "package_ultra";//궁극의 패키지
	public const string package_growth = "package_growth";//성장 패키지
	public const string package_pvpsupport = "package_pvpsupport";//격투장 지원 패키지
	public const string pack_adskip = "pack_adskip";//광고 안보기
	public const string package_hero1 = "package_hero1";//시노
	public const string package_hero2 = "package_hero2";//쿠란
	public const string package_hero3 = "package_hero3";//한슬
	public const string package_hero4 = "package_hero4";//조디
	public const string package_autoBattle = "auto_battle";//격투장 자동전투
	public const string package_newuser = "package_newuser";//신규유저팩
	
	// * ShopPackage
	public GameObject purchasedPackPopUp;
	
	// * ShopHeroPack	
	public GameObject activatedHeroPopUp;
	
	
	private NavigationManager navigationManagerScript;
	/// <summary>
	/// Shared sink for purchase flags: InAppCheak sets one flag per matched product, then calls
	/// PurchaseAction on it.
	/// </summary>
	private ServerShopManager serverShopManagerScript;

	void Awake()
	{
		// GameObject.Find looks up scene objects by exact name; if either object is absent,
		// GetComponent is called on null and Awake throws.
		navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();	
		serverShopManagerScript = GameObject.Find("ServerShopManager").GetComponent<ServerShopManager>();

		
		Init ();
	}

	
	public void Init()
	{
		// Returning early when already connected keeps repeated Init calls from attaching the
		// connect handler again or reconnecting.
		if(UM_InAppPurchaseManager.Client.IsConnected) {
			return;
		}
		
		//iOS and Android Setup
		
		
		//AttachEvenst
		UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
		
		//Connecting to Billing
		UM_InAppPurchaseManager.Client.Connect ();
		
		
	}
	
	public void Restore()
	{
		
	}

 
	//--------------------------------------
	//  EVENTS
	//--------------------------------------

	private  void OnConnectFinished(UM_BillingConnectionResult result) {
		if(result.isSuccess) {
			Debug.Log("Billing init Success");
		} else {
			Debug.Log("Billing init Failed");
		}
	}
	
	private void OnPurchaseFlowFinishedAction (UM_PurchaseResult result) {
		// The handler detaches itself before doing anything else, because every Buy_ call
		// subscribes it again; without this, one purchase result would run InAppCheak once for
		// each earlier subscription.
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
		
		
		// Only a successful store result goes on to receipt checking; a failed or cancelled
		// purchase grants nothing and is only logged.
		if (result.isSuccess) {
			StartCoroutine(InAppCheak(result));
		}
		else {
			Debug.Log("구매실패");
		}
	}

	/// <summary>
	/// Coroutine that verifies a purchase on a server and, only on success, grants the goods for
	/// result.product.id.
	/// </summary>
	private IEnumerator InAppCheak(UM_PurchaseResult result)
	{
		WWWForm form = new WWWForm();
		// The Android purchase JSON and its signature are each UTF-8 encoded and then base64
		// encoded, so both travel as plain ASCII form fields.
		form.AddField("purchaseJson", Convert.ToBase64String(Encoding.UTF8.GetBytes (result.Google_PurchaseInfo.OriginalJson)));
		form.AddField("signature", Convert.ToBase64String(Encoding.UTF8.GetBytes (result.Google_PurchaseInfo.Signature)));
		
		// The yield suspends the coroutine until the POST completes, so com.text is read only
		// after the full response has arrived.
		WWW com = new WWW("http://receipts.example/CheckReceipt_defense.html",form);
		yield return com;
		// Goods are granted only when the body is exactly "OK"; any other text, including an empty
		// body from a failed request, grants nothing and skips PurchaseAction.
		if (com.text == "OK")
		{
			
			
			//****************RUBY SECTION*************
			if(result.product.id.Equals(ruby_500)){
				CoinManager.Instance.AddRubys(500);
				serverShopManagerScript.Ruby500=1;
				
			}else if(result.product.id.Equals(ruby_smallset)){
				CoinManager.Instance.AddRubys(2400);
				serverShopManagerScript.Ruby2200=1;
				
			}else if(result.product.id.Equals(ruby_middleset)){
				CoinManager.Instance.AddRubys(5500);
				serverShopManagerScript.Ruby5500=1;
				
			}else if(result.product.id.Equals(ruby_bigset)){
				CoinManager.Instance.AddRubys(8800);
				serverShopManagerScript.Ruby8800=1;
				
			}
				
			
			
			if(result.product.id.Equals(package_starter)) {
				CoinManager.Instance.AddRubys(1500);
				CoinManager.Instance.AddCoins(1000000);
				CoinManager.Instance.AddMeats(500000);

				serverShopManagerScript.StarterPack=1;
			} 

			
			else if(result.product.id.Equals(package_speed)) {
				CoinManager.Instance.AddRubys(3000);
				// SpeedItemActivation = 1 is the flag that Buy_SpeedPack reads to refuse a second
				// purchase and that ShopUiManager.AdBtCheck reads to hide the 2x ad button.
				StatController.instance.SetPrefs("SpeedItemActivation", 1);
				serverShopManagerScript.SpeedPack=1;
				
			}else if(result.product.id.Equals(package_powerup)) {
				CoinManager.Instance.AddRubys(5000);
				CoinManager.Instance.AddStones(4000);
				CoinManager.Instance.AddMeats(1000000);
				serverShopManagerScript.PowerPack=1;
				
				
			}else if(result.product.id.Equals(package_stone)) {
				CoinManager.Instance.AddStones(5000);
				CoinManager.Instance.AddRubys	 (2000);
				
				serverShopManagerScript.StonePack=1;

				
			}
			
			else if(result.product.id.Equals(package_crazy)) {
				CoinManager.Instance.AddRubys(20000);
				CoinManager.Instance.AddStones(10000);
				
				CoinManager.Instance.AddMeats(5000000);
				CoinManager.Instance.AddCoins(20000000);
				
				serverShopManagerScript.CrazyPack=1;
				
			}else if(result.product.id.Equals(package_ultra)) {
				CoinManager.Instance.AddRubys(30000);
				CoinManager.Instance.AddStones(15000);
				
				CoinManager.Instance.AddMeats(10000000);
				CoinManager.Instance.AddCoins(30000000);
				
				serverShopManagerScript.UltraPack=1;
			}
			
			else if(result.product.id.Equals(package_hero1)) {
				CoinManager.Instance.AddRubys(1000);
				CoinManager.Instance.AddCoins(5000000);
				// ActivateHeroN prefs are the flags that Buy_HeroPackN reads, so setting one turns
				// later taps on that hero pack into the activated-hero popup.
				StatController.instance.SetPrefs("ActivateHero1", 1);
				
			}else if(result.product.id.Equals(package_hero2)) {
				CoinManager.Instance.AddRubys(2000);
				CoinManager.Instance.AddMeats(150000);
				StatController.instance.SetPrefs("ActivateHero2", 1);
				serverShopManagerScript.HeroPack2=1;
			}else if(result.product.id.Equals(package_hero3)) {
				CoinManager.Instance.AddRubys(4000);
				CoinManager.Instance.AddStones(2000);
				StatController.instance.SetPrefs("ActivateHero3", 1);
				serverShopManagerScript.HeroPack3=1;
			}else if(result.product.id.Equals(package_hero4)) {
				CoinManager.Instance.AddRubys(4000);
				CoinManager.Instance.AddStones(3000);
				StatController.instance.SetPrefs("ActivateHero4", 1);
				serverShopManagerScript.HeroPack4=1;
			}else if(result.product.id.Equals(package_autoBattle)) {

				CoinManager.Instance.AddRubys(3000);
				CoinManager.Instance.AddMeats(500000);
				// SpecialPack1 to SpecialPack5 pair with auto battle, new user, growth, PvP
				// support and ad skip, in that order; each Buy_ method for those packs reads its
				// flag to block a repeat purchase.
				StatController.instance.SetPrefs("SpecialPack1", 1);
				serverShopManagerScript.AutoPvpPack=1;
			}else if(result.product.id.Equals(package_newuser)) {
				CoinManager.Instance.AddCoins(1000000);
				CoinManager.Instance.AddMeats(400000);
				StatController.instance.SetPrefs("SpecialPack2", 1);
				serverShopManagerScript.NewPack1=1;
			}else if(result.product.id.Equals(package_growth)) {
				CoinManager.Instance.AddRubys(2000);
				StatController.instance.SetPrefs("SpecialPack3", 1);
				serverShopManagerScript.NewPack2=1;
			}else if(result.product.id.Equals(package_pvpsupport)) {
				CoinManager.Instance.AddStones(2000);
				StatController.instance.SetPrefs("SpecialPack4", 1);
				serverShopManagerScript.NewPack3=1;
			}else if(result.product.id.Equals(pack_adskip)) {
				CoinManager.Instance.AddRubys(3000);
				CoinManager.Instance.AddStones(2000);
				StatController.instance.SetPrefs("SpecialPack5", 1);
				serverShopManagerScript.NewPack4=1;
			}
			
			// Runs after every "OK" reply, even when the id matched none of the branches above.
			serverShopManagerScript.PurchaseAction();
		}
			
	}
	
 
	
	private void  OnBillingConnectFinishedAction (UM_BillingConnectionResult result) {
		// Detaching after the first callback means each Connect call gets exactly one connection
		// callback from this handler.
		UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
		
		
		if(result.isSuccess) {
			Debug.Log ("Connected");
		} else {
			Debug.Log ("Failed to connect");
			
		}
	}
	
    void onResume() {
		// Detaches a still-pending purchase handler, so a result that arrives later is not
		// processed by this component.
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
    }
	

 
	
	// * ShopPackgae 버튼 type*
	// * ShopPackgae 버튼 type*
	
	public void Buy_Ruby500() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		// Subscribing right before Purchase ensures the handler is attached when the result
		// arrives. Because the handler removes itself, each request adds one subscription and each
		// result removes one.
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (ruby_500);
	}
	
	public void Buy_RubySmallSet() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (ruby_smallset);
	}
	
	public void Buy_RubyMiddleSet() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (ruby_middleset);
	}
	
	public void Buy_RubyBigSet() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (ruby_bigset);
	}
	
	/// <summary>
	/// Ruby sets and the starter, power-up, stone, crazy and ultra packs have no ownership check,
	/// so each can be bought any number of times.
	/// </summary>
	public void Buy_StarterPack() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (package_starter);
	}
	
	
	public void Buy_GrowthPack() {
		// A stored value of 0 lets the purchase go ahead; any other value, set by InAppCheak after
		// a verified growth purchase, shows the already-purchased popup instead.
		int packCheck = StatController.instance.GetPrefsInt("SpecialPack3");
		
		if(packCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction; 
			
			UM_InAppPurchaseManager.Client.Purchase (package_growth);
		}else{
			// The same purchased-pack popup serves every one-time pack, not only the speed pack.
			OpenPurchasedSpeedPopUp();

		}
	}
	
	public void Buy_PvpSupportPack() {
		int packCheck = StatController.instance.GetPrefsInt("SpecialPack4");
		
		if(packCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction; 
			
			UM_InAppPurchaseManager.Client.Purchase (package_pvpsupport);
		}else{
			OpenPurchasedSpeedPopUp();
		}
	}
	
	
	/// <summary>
	/// This check uses SpeedItemActivation rather than a SpecialPack key, matching the pref that
	/// InAppCheak sets for package_speed.
	/// </summary>
	public void Buy_SpeedPack() {
		int speedCheck = StatController.instance.GetPrefsInt("SpeedItemActivation");
		
		if(speedCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			
			UM_InAppPurchaseManager.Client.Purchase (package_speed);
		}else{
			OpenPurchasedSpeedPopUp();
		}
	}

	public void Buy_AutoBattlePack() {
		int packCheck = StatController.instance.GetPrefsInt("SpecialPack1");
		
		if(packCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			
			UM_InAppPurchaseManager.Client.Purchase (package_autoBattle);
		}else{
			OpenPurchasedSpeedPopUp();
		}
	}

	public void Buy_AdSkipPack() {
		int packCheck = StatController.instance.GetPrefsInt("SpecialPack5");
		
		if(packCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			
			UM_InAppPurchaseManager.Client.Purchase (pack_adskip);
		}else{
			OpenPurchasedSpeedPopUp();
		}
	}	

	public void Buy_NewUserPack() {
		int packCheck = StatController.instance.GetPrefsInt("SpecialPack2");
		
		if(packCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			
			UM_InAppPurchaseManager.Client.Purchase (package_newuser);
		}else{
			OpenPurchasedSpeedPopUp();
		}
	}
	
	
	public void Buy_PowerUpPack() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (package_powerup);
	}
	
	public void Buy_StonePack() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (package_stone);
	}
	
	public void Buy_CrazyPack() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (package_crazy);
	}
	
	public void Buy_UltraPack() {
		if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
			Debug.Log ("Cant Buy Dia");
			return;
		}
		
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
		
		UM_InAppPurchaseManager.Client.Purchase (package_ultra);
	}
	

	


	// * ShopHeorPack 버튼 type*
	// * ShopHeorPack 버튼 type*
	
	public void Buy_HeroPack1() {
		
		// Hero packs follow the same one-time pattern, but an owned hero opens the activated-hero
		// popup rather than the purchased-pack popup.
		int heroCheck = StatController.instance.GetPrefsInt("ActivateHero1");
		
		if(heroCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			
			UM_InAppPurchaseManager.Client.Purchase (package_hero1);
		}else{
			OpenAcivateHeroPopUp();
		}
	}
	
	public void Buy_HeroPack2() {
		
		int heroCheck = StatController.instance.GetPrefsInt("ActivateHero2");
		
		if(heroCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			
			UM_InAppPurchaseManager.Client.Purchase (package_hero2);
		}else{
			OpenAcivateHeroPopUp();
		}
	}
	
	public void Buy_HeroPack3() {
		
		int heroCheck = StatController.instance.GetPrefsInt("ActivateHero3");
		
		if(heroCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			
			UM_InAppPurchaseManager.Client.Purchase (package_hero3);
		}else{
			OpenAcivateHeroPopUp();
		}
	}
	
	public void Buy_HeroPack4() {
		
		int heroCheck = StatController.instance.GetPrefsInt("ActivateHero4");
		
		if(heroCheck == 0)
		{
			if(!UM_InAppPurchaseManager.Client.IsConnected) {//빌링 서버에 연결이 끊겼으면 루틴을 취소한다.(화면은 나올수있기 때문에)
				Debug.Log ("Cant Buy Dia");
				return;
			}
			
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			
			UM_InAppPurchaseManager.Client.Purchase (package_hero4);
		}else{
			OpenAcivateHeroPopUp();
		}
	}

	/// <summary>
	/// The popups are only shown or hidden here; the public Close methods are the counterparts to
	/// these private Open methods.
	/// </summary>
	private void OpenPurchasedSpeedPopUp()
	{
		purchasedPackPopUp.SetActive(true);
	}

	public void ClosePurchasedSpeedPopUp()
	{
		purchasedPackPopUp.SetActive(false);
		
	}
	
	
	private void OpenAcivateHeroPopUp()
	{
		activatedHeroPopUp.SetActive(true);
	}
	
	public void CloseAcivateHeroPopUp()
	{
		activatedHeroPopUp.SetActive(false);
	}
	
	void Update () {
	
	}
} 
