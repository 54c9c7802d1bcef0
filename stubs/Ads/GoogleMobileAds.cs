// Stand-in for the AdMob SDK (GoogleMobileAds.Api, GoogleMobileAds.Common). No ad network is
// reached: a load prints its request and makes an ad ready, a show prints what was shown and uses
// the ad up.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		/// <summary>
		/// Initialize does nothing here, while the SDK sets itself up with the app ID.
		/// </summary>
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		private readonly string extras;

		private AdRequest(string extras) => this.extras = extras;

		/// <summary>The extras as " key=value" pairs, as a request prints them.</summary>
		public override string ToString() => extras;

		public class Builder
		{
			private string extras = "";

			public Builder AddExtra(string key, string value)
			{
				extras += " " + key + "=" + value;
				return this;
			}

			public AdRequest Build() => new AdRequest(extras);
		}
	}

	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

	public class AdSize
	{
		private readonly string name;
		public AdSize(int width, int height) => name = width + "x" + height;
		private AdSize(string name) => this.name = name;

		public static readonly AdSize Banner = new AdSize("Banner");
		public static readonly AdSize IABBanner = new AdSize("IABBanner");
		public static readonly AdSize Leaderboard = new AdSize("Leaderboard");
		public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle");
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

		public override string ToString() => name;
	}

	public class InterstitialAd
	{
		private bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			AdLog.Print("interstitial requested" + request);
			// The ad is ready at once and a load never fails, while the SDK loads over the network
			// and IsLoaded stays false until that load succeeds.
			loaded = true;
		}

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (loaded)
				AdLog.Print("interstitial shown");
			loaded = false;
		}

		public void Destroy() => loaded = false;
	}

	public class Reward : EventArgs { }

	public class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd instance;
		private bool loaded;

		public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			AdLog.Print("rewarded video requested" + request);
			loaded = true;
		}
		public bool IsLoaded() => loaded;

		/// <summary>The video is watched to the end: rewarded, then closed.</summary>
		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			AdLog.Print("rewarded video shown");
			// This reward has no type or amount, unlike the SDK's Reward, which has Type and
			// Amount.
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		internal static void Reset() => instance = null;
	}

	public class BannerView
	{
		private readonly string description;
		private bool destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) => description = " (" + adSize + ", " + position + ")";

		public void LoadAd(AdRequest request)
		{
			AdLog.Print("banner requested" + request);
			Show();
		}

		/// <summary>A destroyed view shows nothing.</summary>
		public void Show()
		{
			if (!destroyed)
				AdLog.Print("banner shown" + description);
		}

		public void Hide() => AdLog.Print("banner hidden" + description);

		public void Destroy()
		{
			destroyed = true;
			AdLog.Print("banner destroyed" + description);
		}
	}
}

namespace GoogleMobileAds.Common
{
	internal static class AdLog
	{
		internal static void Print(string what) => Console.WriteLine("Admob: " + what);
	}
}
