// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). No ad network is reached:
// Initialize makes an ad ready, a show prints what was shown, uses the ad up and reports the
// result through the show options' callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public class MetaData
	{
		public MetaData(string category) { }
		public void Set(string key, string value) { }
	}

	public static class Advertisement
	{
		private static bool ready;

		public static bool isSupported => true;

		public static void SetMetaData(MetaData metaData) { }
		public static void Initialize(string gameId) => ready = true;
		public static bool IsReady() => ready;
		public static void Show() => Show(null);

		/// <summary>With options the ad is a rewarded video, watched to the end.</summary>
		public static void Show(ShowOptions options)
		{
			if (!ready)
			{
				options?.resultCallback?.Invoke(ShowResult.Failed);
				return;
			}
			ready = false;
			Console.WriteLine("UnityAds: " + (options == null ? "interstitial" : "rewarded video") + " shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}

		internal static void Reset() => ready = false;
	}
}
