/*
 * Loads ad configuration from a JSON text asset and copies its values into static properties of
 * AdKeysController. Awake keeps the first instance in a static field and destroys any later
 * duplicate's game object. Init must be called after that. It reads the "android" section, and
 * ParseData passes each nested section to its own parser as JSON text. Each level is deserialized
 * again from the previous level's ToString output, so nested objects travel down as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace AdsSDK
{
    internal class ServerData : MonoBehaviour
    {
        private static ServerData _instance;

        private void Awake()
        {
            // Only the first ServerData to wake becomes the shared instance. DestroyImmediate
            // removes a duplicate's whole game object at once, so a scene holding a second one
            // keeps just the first.
            if (_instance == null)
            {
                _instance = this;
            }
            else
            {
                DestroyImmediate(this.gameObject);
            }
        }

        /// <summary>
        /// Null until some ServerData has run Awake.
        /// </summary>
        public static ServerData SharedInstance
        {
	        get => _instance;
        }

        public void Init()
        {
            // A missing "AdKeys" resource or a missing "android" key throws here, before any
            // AdKeysController value is set.
            Dictionary<string, object> dataDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(Resources.Load<TextAsset>("AdKeys").text);

            ParseData(dataDict["android"].ToString());
        }

        private void ParseData(string data)
        {
            Dictionary<string, object> dataDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(data);

            // Sections are parsed in this order. A missing key in a later section throws after the
            // earlier sections have already been stored.
            ParseKeys(dataDict["adKeys"].ToString());
            ParsePreferences(dataDict["adPreferences"].ToString());
            ParsePlacements(dataDict["adPlacements"].ToString());
            ParseUtils(dataDict["utils"].ToString());
        }

        private void ParseKeys(string keyStr)
        {
            Dictionary<string, object> dataDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(keyStr);

            AdKeysController.AdmobAppID = dataDict["admobAppId"].ToString();
            AdKeysController.AdmobBannerID = dataDict["admobBanner"].ToString();
            AdKeysController.AdmobInterstitialID = dataDict["admobInterstitial"].ToString();
            AdKeysController.AdmobRewardedVideoID = dataDict["admobRewardedVideo"].ToString();
            AdKeysController.ChartboostAppID = dataDict["chartboostAppID"].ToString();
            AdKeysController.ChartboostAppSignature = dataDict["chartboostAppSig"].ToString();
            AdKeysController.UnityAdsID = dataDict["unityAds"].ToString();
	        AdKeysController.ApplovinAppID = dataDict["appLovinAppID"].ToString();

        }

        private void ParsePreferences(string prefsStr)
        {
            Dictionary<string, object> dataDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(prefsStr);

            AdKeysController.BannerPreferences = dataDict["banner"].ToString();
            AdKeysController.InterstitialPreferences = dataDict["interstitial"].ToString();
            AdKeysController.RewardedVideoPreferences = dataDict["rewardedVideo"].ToString();
        }

        private void ParsePlacements(string placementsStr)
        {
            Dictionary<string, object> dataDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(placementsStr);

            AdKeysController.FBBannerPlacementID = dataDict["fbBannerPlacement"].ToString();
            AdKeysController.FBInterstitialPlacementID = dataDict["fbInterstitialPlacement"].ToString();
            AdKeysController.AdLocations = dataDict["location"].ToString();
        }

        private void ParseUtils(string utils)
        {
            Dictionary<string, object> dataDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(utils);

            AdKeysController.PrivacyURL = dataDict["privacyurl"].ToString();
            // The match is case-sensitive on the value's text. A JSON string "true" enables
            // cross-promotion. A JSON boolean true is boxed as bool, whose ToString gives "True",
            // so it leaves the flag false.
            AdKeysController.IsCrossPromoEnaled = (dataDict["crosspromo"].ToString() == "true");
        }
    }
}
