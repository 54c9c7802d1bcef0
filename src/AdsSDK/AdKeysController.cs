/*
 * Static holder for provider keys, enabled ad locations and comma-separated provider order lists,
 * all read by AdsManager; the setters are internal to this assembly.
 */
namespace AdsSDK
{
	using StarterPack;

	using UnityEngine;

	public static class AdKeysController
	{
		internal static string AdmobAppID { get; set; }
		internal static string AdmobBannerID { get; set; }
		internal static string AdmobInterstitialID { get; set; }
		internal static string AdmobRewardedVideoID { get; set; }
		internal static string UnityAdsID { get; set; }
		internal static string ChartboostAppID { get; set; }
		internal static string ChartboostAppSignature { get; set; }
		internal static string ApplovinAppID { get; set; }
		internal static string FBBannerPlacementID { get; set; }
		internal static string FBInterstitialPlacementID { get; set; }
        internal static string AdLocations { get; set; }
		/// <summary>
		/// Each preference list holds AdsProvider names separated by commas and tried in order; a
		/// name with spaces around it fails to match.
		/// </summary>
		internal static string BannerPreferences {get;set;}
        internal static string InterstitialPreferences{get;set;}
        internal static string RewardedVideoPreferences{get;set;}
        internal static string PrivacyURL{get;set;}
        internal static bool IsCrossPromoEnaled{get;set;}
	}
}
