// Stand-ins for Stan's Assets plug-ins: Google Analytics (does nothing), Google Play sign-in (playerId is the
// setting PLAYER_ID), Ultimate Mobile billing (connects; every purchase finishes unpaid unless a test's own call
// says otherwise), push (does nothing), and ads (UM_AdManager, GoogleMobileAd: the video is reported watched).
using System;
using UnityEngine;

namespace SA.Analytics.Google
{
	public static class Manager
	{
		public static void StartTracking() { }
	}
}

namespace SA.Common.Pattern { internal static class NamespaceMarker { } }
namespace SA.GooglePlay { internal static class NamespaceMarker { } }
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace JsonFx.Json { internal static class NamespaceMarker { } }
namespace BackEnd { internal static class NamespaceMarker { } }
namespace UnityEngine.UI { internal static class NamespaceMarker { } }

public class GP_Player
{
	public string playerId { get { return Environment.GetEnvironmentVariable("PLAYER_ID") ?? "stand-in-player"; } }
}

public class GooglePlayManager
{
	public static readonly GooglePlayManager Instance = new GooglePlayManager();
	public GP_Player player = new GP_Player();
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppProduct
{
	public string id;
}

public class GooglePurchaseTemplate
{
	public string OriginalJson = "";
	public string Signature = "";
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product = new UM_InAppProduct();
	public GooglePurchaseTemplate Google_PurchaseInfo = new GooglePurchaseTemplate();
}

public class UM_PushRegistrationResult
{
	public bool IsSucceeded;
	public string deviceId = "";
}

public class UM_InAppPurchaseManager
{
	public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();
	/// <summary>Only a test's own call sets this: the next purchases report success (still subject to the receipt check).</summary>
	public static bool TestPurchasesSucceed;
	public bool IsConnected { get; private set; }
	public event Action<UM_BillingConnectionResult> OnServiceConnected;
	public event Action<UM_PurchaseResult> OnPurchaseFinished;

	public void Connect()
	{
		IsConnected = true;
		OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
	}

	public void Purchase(string productId)
	{
		UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = TestPurchasesSucceed, product = new UM_InAppProduct { id = productId } };
		if (result.isSuccess) result.Google_PurchaseInfo = new GooglePurchaseTemplate { OriginalJson = "{\"productId\":\"" + productId + "\"}", Signature = "test" };
		OnPurchaseFinished?.Invoke(result);
	}
}

public static class UM_AdManager
{
	public static void Init() { }
}

public static class GoogleMobileAd
{
	public static event Action<string, int> OnRewarded;
	public static event Action OnRewardedVideoLoaded;
	public static event Action OnRewardedVideoAdClosed;
	public static event Action<int> OnRewardedVideoAdFailedToLoad;

	public static void Init() { }
	public static void LoadRewardedVideo() { OnRewardedVideoLoaded?.Invoke(); }
	public static void ShowRewardedVideo()
	{
		OnRewarded?.Invoke("reward", 1);
		OnRewardedVideoAdClosed?.Invoke();
	}
}
