// Stand-in for the AppLovin SDK (global AppLovin class). No ad network is reached: starting or
// preloading makes an ad ready, a show prints what was shown, uses the ad up and sends the SDK's
// events to the listener object's onAppLovinEventReceived, as UnitySendMessage does.
using System;
using UnityEngine;

public static class AppLovin
{
	private static string listenerName;
	private static bool started, interstitialReady, rewardedReady, bannerShown;

	public static void SetUnityAdListener(string gameObjectName) => listenerName = gameObjectName;
	public static void SetSdkKey(string sdkKey) { }
	public static void SetHasUserConsent(string hasConsent) { }

	public static void InitializeSdk()
	{
		started = true;
		PreloadInterstitial();
		LoadRewardedInterstitial();
	}

	public static bool HasPreloadedInterstitial() => interstitialReady;
	public static void PreloadInterstitial() => interstitialReady = started;
	public static bool IsIncentInterstitialReady() => rewardedReady;
	public static void LoadRewardedInterstitial() => rewardedReady = started;

	public static void ShowInterstitial()
	{
		if (!interstitialReady)
			return;
		interstitialReady = false;
		Console.WriteLine("AppLovin: interstitial shown");
		Send("HIDDENINTER");
	}

	/// <summary>The video is watched to the end: reward approved, then hidden.</summary>
	public static void ShowRewardedInterstitial()
	{
		if (!rewardedReady)
			return;
		rewardedReady = false;
		Console.WriteLine("AppLovin: rewarded video shown");
		Send("REWARDAPPROVEDINFO");
		Send("HIDDENREWARDED");
	}

	public static void ShowAd(float x, float y)
	{
		bannerShown = true;
		Console.WriteLine("AppLovin: banner shown (" + x + ", " + y + ")");
	}

	public static void HideAd()
	{
		if (bannerShown)
			Console.WriteLine("AppLovin: banner hidden");
		bannerShown = false;
	}

	private static void Send(string eventArgs) => GameObject.Find(listenerName)?.SendMessage("onAppLovinEventReceived", eventArgs);

	internal static void Reset() => started = interstitialReady = rewardedReady = bannerShown = false;
}
