// Stand-in for Facebook's Audience Network SDK (AudienceNetwork). No ad network is reached: a
// load succeeds at once, a show prints what was shown and uses the ad up.
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public enum AdSize { BANNER_HEIGHT_50 }

	public enum AdPosition { TOP, BOTTOM }

	public class InterstitialAd : IDisposable
	{
		private bool loaded;

		public InterstitialAd(string placementId) { }

		public Action InterstitialAdDidLoad { get; set; }
		public Action interstitialAdDidClose { get; set; }

		public void Register(GameObject gameObject) { }

		public void LoadAd()
		{
			loaded = true;
			InterstitialAdDidLoad?.Invoke();
		}

		public void Show()
		{
			if (loaded)
				Console.WriteLine("FB: interstitial shown");
			loaded = false;
		}

		public void Dispose() { }
	}

	public class AdView : IDisposable
	{
		private readonly AdSize size;

		public AdView(string placementId, AdSize size) => this.size = size;

		public Action AdViewDidLoad { get; set; }
		public Action<string> AdViewDidFailWithError { get; set; }

		public void Register(GameObject gameObject) { }
		public void LoadAd() => AdViewDidLoad?.Invoke();
		public void Show(AdPosition position) => Console.WriteLine("FB: banner shown (" + size + ", " + position + ")");
		public void Dispose() => Console.WriteLine("FB: banner destroyed (" + size + ")");

		public static implicit operator bool(AdView view) => !(view is null);
	}
}
