/*
 * Drives the ad code end to end through the Play harness, which starts the game, runs text
 * commands such as click, wait, key and "call Class.Method arg", and returns what was logged. Each
 * test reads either the static AdKeysController settings, the saved preferences or the logged
 * text, counting or matching provider messages such as "Admob: interstitial shown". Some tests
 * write AdKeysController's preference strings directly between commands, so the next ad request
 * picks its provider from the new order.
 */
using System.Text.RegularExpressions;
using AdsSDK;
using Secure;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class AdsTests
	{
		/// <summary>
		/// Regex.Escape makes the text match literally, so expected messages with brackets or
		/// commas, such as "(SmartBanner, Bottom)", are not read as patterns; the result is the
		/// number of non-overlapping matches.
		/// </summary>
		private static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

		[Fact]
		public void ServerDataFillsTheAdKeysFromTheResource()
		{
			Play.Start();
			// The strings are the values Play.Start leaves in AdKeysController's static fields;
			// IsCrossPromoEnaled is checked under the name it is declared with.
			Assert.Equal("placeholder-admob-app-id", AdKeysController.AdmobAppID);
			Assert.Equal("placeholder-applovin-sdk-key", AdKeysController.ApplovinAppID);
			Assert.Equal("placeholder-fb-interstitial-placement", AdKeysController.FBInterstitialPlacementID);
			Assert.Equal("Admob,FB,AppLovin", AdKeysController.BannerPreferences);
			Assert.Equal("UnityAds,Admob,Chartboost,AppLovin", AdKeysController.RewardedVideoPreferences);
			Assert.Equal("PlayNext,Back,LevelFailed,LevelClear,MainMenu", AdKeysController.AdLocations);
			Assert.True(AdKeysController.IsCrossPromoEnaled);
		}

		[Fact]
		public void OnlyTheLowerCaseTextTrueEnablesCrossPromo()
		{
			Play.Start();
			// The two payloads differ only in the JSON type of crosspromo: a boolean true leaves
			// cross-promo off, and only the string "true" turns it on.
			Play.Call(ServerData.SharedInstance, "ParseUtils", "{ \"privacyurl\": \"x\", \"crosspromo\": true }");
			Assert.False(AdKeysController.IsCrossPromoEnaled);
			Play.Call(ServerData.SharedInstance, "ParseUtils", "{ \"privacyurl\": \"x\", \"crosspromo\": \"true\" }");
			Assert.True(AdKeysController.IsCrossPromoEnaled);
		}

		[Fact]
		public void InterstitialsShowPerEnabledPlacement()
		{
			Play.ToMainMenu();
			Play.Run("click Claim", "click Agree");
			// Each Run's output is counted on its own, so a count belongs to that one step: Play,
			// then Back, each show exactly one AdMob interstitial.
			Assert.Equal(1, Count(Play.Run("click Play"), "Admob: interstitial shown"));
			Assert.Equal(1, Count(Play.Run("click Back"), "Admob: interstitial shown"));
			// PlayNext shows once per run; the refill keeps AdMob ready for the next placement.
			Assert.Equal(0, Count(Play.Run("click Play"), "interstitial shown"));
			Assert.Equal(1, Count(Play.Run("click Back"), "Admob: interstitial shown"));
			Play.ToLevel();
			// Pause is a placement that is turned off, so the expected output is the disabled
			// message.
			Assert.Contains("Ads for Placement 'Paused' are disabled!", Play.Run("click Pause"));
			Assert.Equal(1, Count(Play.Run("click MainMenu"), "Admob: interstitial shown"));
		}

		[Fact]
		public void LevelResultsShowAnInterstitialThreeTimesInFive()
		{
			Play.ToMainMenu();
			int shown = 0;
			// With a three-in-five chance over 200 calls, 120 are expected with a standard
			// deviation of sqrt(200 × 0.6 × 0.4) ≈ 6.9, so 90 to 150 allows about ±4.3 deviations.
			for (int i = 0; i < 200; i++)
				shown += Count(Play.Run("call AdsManager.ShowAds LevelFailed"), "interstitial shown");
			// 120 expected; the range is over four standard deviations wide.
			Assert.InRange(shown, 90, 150);
		}

		[Fact]
		public void InterstitialsFollowThePreferenceOrderPastProvidersThatAreNotReady()
		{
			Play.ToMainMenu();
			// Writing the static field changes the order for the very next ShowAds call.
			AdKeysController.InterstitialPreferences = "UnityAds,AppLovin,FB";
			Assert.Contains("UnityAds: interstitial shown", Play.Run("call AdsManager.ShowAds MainMenu"));
			// Unity Ads is used up; AppLovin is refilled on its hidden event.
			Assert.Contains("AppLovin: interstitial shown", Play.Run("call AdsManager.ShowAds MainMenu"));
			Assert.Contains("AppLovin: interstitial shown", Play.Run("call AdsManager.ShowAds MainMenu"));
			AdKeysController.InterstitialPreferences = "FB,Chartboost";
			// With only Chartboost behind it, FB is expected to show on two calls in a row, so it
			// must be ready again after its first show.
			Assert.Contains("FB: interstitial shown", Play.Run("call AdsManager.ShowAds MainMenu"));
			Assert.Contains("FB: interstitial shown", Play.Run("call AdsManager.ShowAds MainMenu"));
		}

		[Fact]
		public void NoAdsStopsInterstitialsAndBanners()
		{
			Play.ToMainMenu();
			string output = Play.Run("call AdsManager.DisableAllAds");
			Assert.Contains("Admob: banner destroyed (SmartBanner, Bottom)", output);
			// The no-ads choice is kept in SecurePlayerPrefs under "noads" as 1.
			Assert.Equal(1, SecurePlayerPrefs.GetInt("noads"));
			Assert.Contains("Ads have been disabled, due to No Ads IAP!", Play.Run("call AdsManager.ShowAds MainMenu"));
			// Both commands show a banner or an interstitial in the other tests; after
			// DisableAllAds their joined output must hold no "shown" at all.
			Assert.DoesNotContain("shown", Play.Run("call AdsManager.ShowBanner 0", "click Play"));
		}

		[Fact]
		public void RewardedVideosCreditTheVideoRewardFromTheFirstReadyProvider()
		{
			Play.ToMainMenu();
			// Every rewarded video adds $100: one here, one from the store, then two more give
			// $400.
			Assert.Contains("UnityAds: rewarded video shown", Play.Run("click EarnCash"));
			Assert.Equal("$100", Play.Component<Text>("Cash").text);
			Play.Run("click Store");
			Assert.Contains("Admob: rewarded video shown", Play.Run("click FreeCoins"));
			Assert.Equal("$200", Play.Component<Text>("Cash").text);

			AdKeysController.RewardedVideoPreferences = "UnityAds,Chartboost,Admob";
			// UnityAds is first in the new order yet Chartboost shows, so UnityAds is expected not
			// to be ready after its earlier video.
			Assert.Contains("Chartboost: rewarded video shown", Play.Run("click FreeCoins"));
			AdKeysController.RewardedVideoPreferences = "AppLovin";
			Assert.Contains("AppLovin: rewarded video shown", Play.Run("click FreeCoins"));
			Assert.Equal("$400", Play.Component<Text>("Cash").text);
		}

		[Fact]
		public void AppLovinEventsCountARewardOnceAndReloadOnHide()
		{
			Play.ToMainMenu();
			int rewards = 0;
			// The callback receives the reward amount; replacing it lets the test sum the rewards
			// itself.
			AdsManager.SharedInstance.OnRewardedVideoCompleted = reward => rewards += reward;
			// One event string carries two comma-separated events; the approval credits 100, and a
			// second hide event alone must not credit again while still leaving AppLovin ready.
			Play.Call(AdsManager.SharedInstance, "onAppLovinEventReceived", "REWARDAPPROVEDINFO,HIDDENREWARDED");
			Assert.Equal(100, rewards);
			Play.Call(AdsManager.SharedInstance, "onAppLovinEventReceived", "HIDDENREWARDED");
			Assert.Equal(100, rewards);
			Assert.True(AppLovin.IsIncentInterstitialReady());
		}

		[Fact]
		public void BannersWaitForMoreGamesThenShowAsConfigured()
		{
			Play.Start();
			// No banner appears during the first six seconds; the first one comes with the Play
			// click.
			Assert.DoesNotContain("banner shown", Play.Run("wait 6"));
			Assert.Contains("Admob: banner shown (SmartBanner, Bottom)", Play.Run("click Play"));
			Assert.Contains("Admob: banner shown (320x100, TopRight)", Play.Run("call AdsManager.ShowBanner 1"));
			// Only indexes 0 and 1 exist in this configuration, so index 2 gives the error instead
			// of a banner.
			Assert.Contains("Error: Starter Pack: Banner Index is out of Range, not showing ads. Index = 2", Play.Run("call AdsManager.ShowBanner 2"));
			Assert.Contains("Admob: banner hidden (320x100, TopRight)", Play.Run("call AdsManager.HideBanner 1"));
			Play.Run("call AdsManager.DestoryBanner 1");
			// After DestoryBanner, showing index 1 again is expected to bring the banner back.
			Assert.Contains("Admob: banner shown (320x100, TopRight)", Play.Run("call AdsManager.ShowBanner 1"));

			AdKeysController.BannerPreferences = "FB,Admob";
			Assert.Contains("FB: banner shown (BANNER_HEIGHT_50, BOTTOM)", Play.Run("call AdsManager.ShowBanner 0"));
			AdKeysController.BannerPreferences = "AppLovin,Admob";
			Assert.Contains("AppLovin: banner shown (-30000, -40000)", Play.Run("call AdsManager.ShowBanner 1"));
		}
	}
}
