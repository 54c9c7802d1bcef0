// Stand-in for the Chartboost SDK (ChartboostSDK). No ad network is reached: starting or caching
// makes an ad ready at a location, a show prints what was shown and uses the ad up.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public enum CBPIDataUseConsent { NO, YES }

	public class CBLocation
	{
		private readonly string name;
		private CBLocation(string name) => this.name = name;

		public static readonly CBLocation Default = new CBLocation("Default");
		public static CBLocation locationFromName(string name) => new CBLocation(name);
		public override string ToString() => name;
	}

	public static class Chartboost
	{
		private static bool started;
		private static readonly HashSet<string> interstitials = new HashSet<string>(), rewardedVideos = new HashSet<string>();

		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void CreateWithAppId(string appId, string appSignature)
		{
			started = true;
			cacheInterstitial(CBLocation.Default);
			cacheRewardedVideo(CBLocation.Default);
		}

		public static void setPIDataUseConsent(CBPIDataUseConsent consent) { }

		public static bool hasInterstitial(CBLocation location) => interstitials.Contains(location.ToString());
		public static bool hasRewardedVideo(CBLocation location) => rewardedVideos.Contains(location.ToString());

		public static void cacheInterstitial(CBLocation location)
		{
			if (started)
				interstitials.Add(location.ToString());
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			if (started)
				rewardedVideos.Add(location.ToString());
		}

		public static void showInterstitial(CBLocation location)
		{
			if (interstitials.Remove(location.ToString()))
				Console.WriteLine("Chartboost: interstitial shown");
		}

		/// <summary>The video is watched to the end; the reward amount is set on the network's dashboard, which is not here.</summary>
		public static void showRewardedVideo(CBLocation location)
		{
			if (!rewardedVideos.Remove(location.ToString()))
				return;
			Console.WriteLine("Chartboost: rewarded video shown");
			didCompleteRewardedVideo?.Invoke(location, 0);
		}

		internal static void Reset()
		{
			started = false;
			interstitials.Clear();
			rewardedVideos.Clear();
		}
	}
}
