/*
 * Routes the game's ad requests through one persistent singleton to several ad SDKs: AdMob, Unity
 * Ads, Chartboost, AppLovin and Facebook Audience Network. Init copies keys from AdKeysController,
 * applies the stored consent and no-ads flags, starts each SDK and pre-caches interstitials. It
 * must run before any show call, because it allocates the banner slot array. Interstitials and
 * rewarded videos walk a comma-separated provider preference list and use the first ready
 * provider, while banners use only the first listed provider. Rewards arrive later through
 * provider callbacks, which all lead to one event carrying the configured reward amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using AdsSDK;
using Secure;
using StarterPack;
using GoogleMobileAds.Common;

public class AdsManager : MonoBehaviour
{
	#region SINGLETON_BLOCK
	/// <summary>
	/// Raised by VideoWatchedCompletely with Configuration.VideoReward after any provider reports a
	/// finished rewarded video; the provider's own reward amount is not passed through.
	/// </summary>
	public UnityAction<int> OnRewardedVideoCompleted;
	private static AdsManager _instance;
	/// <summary>
	/// Null until the first Awake runs; later copies destroy themselves, so this stays the first
	/// instance.
	/// </summary>
	public static AdsManager SharedInstance
	{
		get
		{
			return _instance;
		}
	}

	#endregion
	#region PUBLIC_VARIABLE

	public AccountTitle AccountUsed => Configuration.SharedInstance.AccountUsed;
	internal bool IsTestEnabled => Configuration.SharedInstance.IsTestEnabled;


	#endregion
	#region PRIVATE_VARIABLE

	/// <summary>
	/// One AdMob banner view per configured slot, indexed like Configuration.Banners; sized in Init
	/// and null for slots never shown or already destroyed.
	/// </summary>
	private BannerView[] bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd admobRewardBasedVideo;
	/// <summary>
	/// One Facebook interstitial and one Facebook banner exist at a time, and the banner is shared
	/// across all banner indices.
	/// </summary>
	private AudienceNetwork.InterstitialAd fbInterstitialAd;
	private AudienceNetwork.AdView fbBannerAd;
	/// <summary>
	/// Set when the Facebook banner loads, and reused by Update to show it again after the device
	/// rotates.
	/// </summary>
	private AudienceNetwork.AdPosition fbBannerPosition;

	public readonly ChartboostSDK.CBLocation CB_VideoLocation = ChartboostSDK.CBLocation.locationFromName("Video");
	public readonly ChartboostSDK.CBLocation CB_CrossPromoLocation = ChartboostSDK.CBLocation.locationFromName("CrossPromo");

	private string admobAppID = string.Empty;
	private string admobBannerID = string.Empty;
	private string admobInterstitialID = string.Empty;
	private string admobRewardedVideoID = string.Empty;

	private string unityAdsID = string.Empty;
	private string chartboostAppID = string.Empty;
	private string chartboostAppSignature = string.Empty;
	private string appLovinAppID = string.Empty;
	private string fbInterstitialPlacementID = string.Empty;
	private string fbBannerPlacementID = string.Empty;

	/// <summary>
	/// Read from secure prefs in Init and changed by SetPersonalizedAds; every new AdMob request
	/// reads it to set the "npa" extra, where "1" asks for non-personalized ads.
	/// </summary>
	private bool showPersonalizedAds = true;

	/// <summary>
	/// Set by the Facebook load callback and cleared when ShowInterstitial shows the ad;
	/// CacheInterstitial creates a new ad only while this is false and no ad object is held.
	/// </summary>
	private bool isFBInterstitialLoaded;

	private DeviceOrientation currentDeviceOrientation;
	/// <summary>
	/// Banner indices requested while the cross-promo screen is up; created lazily and replayed in
	/// request order, duplicates included, by OnCrossPromoMoreGamesPlayClickedEvent.
	/// </summary>
	private List<int> pendingBanners;

	/// <summary>
	/// Limits PlayNext to one interstitial attempt per lifetime of this object; it is set even when
	/// no provider had an ad ready.
	/// </summary>
	private bool isPlayNextAdShown;
	#endregion
	#region MONOBEHAVIOUR_METHODS
	/// <summary>
	/// ServerData.Init runs first and InitializeIDs runs before any SDK call, because every ID
	/// field starts empty.
	/// </summary>
	public void Init()
	{
		ServerData.SharedInstance.Init();
		InitializeIDs();
		// A missing key defaults to 1 (personalized); SetPersonalizedAds stores -1 for a refusal,
		// which fails this check.
		showPersonalizedAds = SecurePlayerPrefs.GetInt("personalized_ads", 1) == 1;

		// AdMob starts only when the no-ads flag is absent or 0; the other SDKs start either way.
		if (SecurePlayerPrefs.GetInt("noads", 0) == 0)
		{
			//ADMOB
			MobileAds.Initialize(admobAppID);
			interstitial = new InterstitialAd(admobInterstitialID);
			AdRequest request = new AdRequest.Builder()
				.AddExtra("npa", showPersonalizedAds ? "0" : "1")
				.Build();
			interstitial.LoadAd(request);

			admobRewardBasedVideo = RewardBasedVideoAd.Instance;
			AdRequest requestRewarded = new AdRequest.Builder()
			    .AddExtra("npa", showPersonalizedAds ? "0" : "1")
			    .Build();

			// Handlers are attached only here; the rewarded video instance is shared, so attaching
			// them again would run each handler twice per event.
			admobRewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			admobRewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			admobRewardBasedVideo.LoadAd(requestRewarded, admobRewardedVideoID);
		}

		// Allocated even with ads disabled, so the banner index checks and the hide and destroy
		// methods can index it.
		bannerView = new BannerView[Configuration.SharedInstance.Banners.Length];

		if (Advertisement.isSupported)
		{
			// Each SDK receives consent in its own form: Unity Ads as gdpr metadata, Chartboost as
			// a consent enum, AppLovin as a string flag.
			MetaData metaData = new MetaData("gdpr");
			metaData.Set("consent", showPersonalizedAds ? "true" : "false");
			Advertisement.SetMetaData(metaData);
			Advertisement.Initialize(unityAdsID);
		}

		Chartboost.CreateWithAppId(chartboostAppID, chartboostAppSignature);
		Chartboost.setPIDataUseConsent(showPersonalizedAds ? CBPIDataUseConsent.YES : CBPIDataUseConsent.NO);

		// AppLovin delivers its events to this GameObject by name, and onAppLovinEventReceived
		// handles them.
		AppLovin.SetUnityAdListener(gameObject.name);
		AppLovin.SetSdkKey(appLovinAppID);
		AppLovin.InitializeSdk();
		AppLovin.SetHasUserConsent(showPersonalizedAds ? "true" : "false");

		//Cache Interstitial
		CacheInterstitial();
	}

	/// <summary>
	/// Only the stored value and the field change here; new AdMob requests use it at once, but the
	/// other SDKs receive consent only in the next Init.
	/// </summary>
	public void SetPersonalizedAds(bool consent)
	{
		showPersonalizedAds = consent;
		SecurePlayerPrefs.SetInt("personalized_ads", consent ? 1 : -1);
	}

	/// <summary>
	/// Save writes the flag right away. Interstitials and banners check it on each call;
	/// ShowRewardedVideo does not read it.
	/// </summary>
	public void DisableAllAds()
	{
		SecurePlayerPrefs.SetInt("noads", 1);
		SecurePlayerPrefs.Save();
		DestroyAllBanners();
	}

    public void ShowAds(Location location)
    {
        // GetInt without a default returns int.MinValue for a missing key, not 1, so ads still
        // show.
        if (SecurePlayerPrefs.GetInt("noads") == 1)
        {
            Debug.Log("Starter Pack: Ads have been disabled, due to No Ads IAP!");
            return;
        }

        // The location's name must appear somewhere in the AdLocations string; this is a substring
        // test.
        if(!AdKeysController.AdLocations.Contains(location.ToString()))
        {
            Debug.Log(string.Format("Starter Pack: Ads for Placement '{0}' are disabled!",location.ToString()));
            return;
        }

        switch (location)
        {
            case Location.PlayNext:
                if (!isPlayNextAdShown)
                {
                    ShowInterstitial();
                    isPlayNextAdShown=true;
                }
                break;
                case Location.Back:
				ShowInterstitial();
				break;
                case Location.Paused:
				ShowInterstitial();
				break;
                case Location.LevelFailed:
				// Integer Random.Range excludes the upper bound and yields 0 to 4; only 0, 1 and 2
				// pass, so about 3 in 5 failures show an ad.
				if(Random.Range(0,5)<=2)
				{
					ShowInterstitial();
				}
				break;
				case Location.LevelClear:
				if(Random.Range(0,5)<=2)
				{
					ShowInterstitial();
				}
				break;
				case Location.MainMenu:
				ShowInterstitial();
				break;
        }
    }

	/// <summary>
	/// Opens the store page for the configured account; an account not listed here leaves the URL
	/// empty.
	/// </summary>
	public void ShowMoreGames()
    {
        string url=string.Empty;

        switch (AccountUsed)
        {
            case AccountTitle.CaldaTro:
                url = "https://play.google.com/store/apps/developer?id=Example+Publisher+A";
                break;
            case AccountTitle.RenroVel:
                url = "https://play.google.com/store/apps/developer?id=Example+Publisher+B";
                break;
            case AccountTitle.DalvaRen:
                url = "https://play.google.com/store/apps/developer?id=Example+Publisher+C";
                break;
        }
        Application.OpenURL(url);
        
    }
    /// <summary>
    /// Returns true only if a provider started showing; the reward arrives later through that
    /// provider's callback. Example: with preferences "Chartboost,UnityAds" and no Chartboost video
    /// cached, Unity Ads is tried next. Names that match no AdsProvider entry are skipped.
    /// </summary>
    public bool ShowRewardedVideo()
	{
        bool canShow = false;
		string[] rewardedPreferences = AdKeysController.RewardedVideoPreferences.Split(',');
        for (int i = 0; i < rewardedPreferences.Length; i++)
        {
            if (rewardedPreferences[i].Equals(AdsProvider.UnityAds.ToString()))
            {
                if (Advertisement.IsReady())
                {
                    ShowOptions options = new ShowOptions
                    {
                        resultCallback = (result) =>
                        {
                            OnUnityRewardedVideoShown(result);

                        }
                    };
                    Advertisement.Show(options);
                    canShow = true;
                }
            }
            else if (rewardedPreferences[i].Equals(AdsProvider.Chartboost.ToString()))
            {
                if (Chartboost.hasRewardedVideo(CBLocation.Default))
                {
                    Chartboost.showRewardedVideo(CBLocation.Default);
                    canShow = true;
                }
            }
            else if (rewardedPreferences[i].Equals(AdsProvider.AppLovin.ToString()))
            {
                if (AppLovin.IsIncentInterstitialReady())
                {
                    AppLovin.ShowRewardedInterstitial();
                    canShow = true;
                }
            }
            else if(rewardedPreferences[i].Equals(AdsProvider.Admob.ToString()))
            {
                if (admobRewardBasedVideo != null && admobRewardBasedVideo.IsLoaded())
                {
                    admobRewardBasedVideo.Show();
                    canShow = true;
                }
            }
            if (canShow)
                break;
        }

		
        // AppLovin and Chartboost are re-cached here because a shown ad is used up; AdMob reloads
        // in HandleRewardBasedVideoClosed instead.
        if (!AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.LoadRewardedInterstitial();
        }

        if (!Chartboost.hasRewardedVideo(CBLocation.Default))
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        return canShow;
    }
    /// <summary>
    /// Checks all four providers in a fixed order and ignores RewardedVideoPreferences, so it can
    /// return true while the preferred providers have nothing ready.
    /// </summary>
    public bool IsRewardedVideoAvailable()
	{
		if (Advertisement.IsReady())
		{
			return true;
		}
		else if (Chartboost.hasRewardedVideo(CBLocation.Default))
		{
			return true;
		}
		else if (admobRewardBasedVideo != null && admobRewardBasedVideo.IsLoaded())
		{
			return true;
		}
		else if (AppLovin.IsIncentInterstitialReady())
		{
			return true;
		}
		return false;
	}

    public void ShowBanner(int index)
	{
        //Hide Banner if no ads purchased
        if (SecurePlayerPrefs.GetInt("noads") == 1)
		{
			return;
		}

		// A banner index is a position in Configuration.Banners, which also sizes bannerView.
		if (index < 0 || index >= Configuration.SharedInstance.Banners.Length)
		{
			Debug.LogError("Starter Pack: Banner Index is out of Range, not showing ads. Index = " + index);
			return;
		}
		
        //Queue Banners until Cross Promo is hidden
        if(CrossPromoManager.SharedInstance.IsMoreGamesDisplayed())
        {
            if (pendingBanners == null)
                pendingBanners = new List<int>();

            // The click handler is attached only when the queue goes from empty to non-empty, so
            // it runs once per cross-promo display however many banners wait.
            if(pendingBanners.Count==0)
            {
                CrossPromoManager.SharedInstance.OnMoreGamesPlayGameClicked += OnCrossPromoMoreGamesPlayClickedEvent;
            }
            pendingBanners.Add(index);
            return;
        }

		//Show banner of the first preferred provider
		string[] bannerPreferences = AdKeysController.BannerPreferences.Split(',');
		// The loop breaks after its first entry, so only the first listed provider is tried; if
		// that name matches no case, no banner shows.
		for(int i=0;i<bannerPreferences.Length;i++)
		{
			if(bannerPreferences[i].Equals(AdsProvider.FB.ToString()))
			{
				ShowFBBanner(index);
			}
			else if(bannerPreferences[i].Equals(AdsProvider.Admob.ToString()))
			{
				ShowAdmobBanner(index);
			}
			else if(bannerPreferences[i].Equals(AdsProvider.AppLovin.ToString()))
			{
				ShowApplovinBanner(index);
			}
			break;
		}
	}

	public void HideBanner(int index)
	{
		if (index < 0 || index >= Configuration.SharedInstance.Banners.Length)
		{
			Debug.LogError("Banner Index is out of Range, not hiding ads. Index = " + index);
			return;
		}

		// The AdMob slot is checked first. Otherwise the single Facebook banner is disposed
		// whichever index created it, and failing both, AppLovin is told to hide.
		if (bannerView[index] != null)
		{
			bannerView[index].Hide();
		}
		else if (fbBannerAd != null)
		{
			fbBannerAd.Dispose();
			fbBannerAd = null;
		}
		else
		{
			AppLovin.HideAd();
		}
	}

	public void DestoryBanner(int index)
	{
		if (index < 0 || index >= Configuration.SharedInstance.Banners.Length)
		{
			Debug.LogError("Banner Index is out of Range, not destroying ads. Index = " + index);
			return;
		}

		// Unlike HideBanner, the AdMob view is destroyed and its slot cleared, so the next
		// ShowAdmobBanner builds and loads a new one.
		if (bannerView[index] != null)
		{
			bannerView[index].Hide();
			bannerView[index].Destroy();
			bannerView[index] = null;
		}
		else if (fbBannerAd != null)
		{
			fbBannerAd.Dispose();
			fbBannerAd = null;
		}
		else
		{
			AppLovin.HideAd();
		}
	}

	/// <summary>
	/// Hides every AdMob slot and the AppLovin banner; the Facebook banner has no hide step here,
	/// so it is disposed.
	/// </summary>
	public void HideAllBanners()
	{
		for (int i = 0; i < Configuration.SharedInstance.Banners.Length; i++)
		{
			if (bannerView[i] != null)
			{
				bannerView[i].Hide();
			}
		}

		AppLovin.HideAd();

		if (fbBannerAd != null)
		{
			fbBannerAd.Dispose();
			fbBannerAd = null;
		}
	}

	/// <summary>
	/// Called from DisableAllAds after the no-ads flag is saved.
	/// </summary>
	public void DestroyAllBanners()
	{
		for (int i = 0; i < Configuration.SharedInstance.Banners.Length; i++)
		{
			if (bannerView[i] != null)
			{
				bannerView[i].Hide();
				bannerView[i].Destroy();
			}
		}

		AppLovin.HideAd();

		if (fbBannerAd != null)
		{
			fbBannerAd.Dispose();
			fbBannerAd = null;
		}
	}


	/// <summary>
	/// Refills each interstitial source that is not ready. It runs at the end of Init and after
	/// each ShowInterstitial, so a used ad is replaced before the next show.
	/// </summary>
	private void CacheInterstitial()
	{
		//Skip if no ads purchased
		if (SecurePlayerPrefs.GetInt("noads") == 1)
		{
			return;
		}

		//Facebook Interstitials
		if (fbInterstitialAd == null && !isFBInterstitialLoaded)
		{
			// The local copy lets the close callback dispose this ad after ShowInterstitial has
			// cleared the field.
			AudienceNetwork.InterstitialAd ad = fbInterstitialAd = new AudienceNetwork.InterstitialAd(fbInterstitialPlacementID);

			fbInterstitialAd.Register(gameObject);

			// Set delegates to get notified on changes or when the user interacts with the ad.
			fbInterstitialAd.InterstitialAdDidLoad = () =>
			{	
				isFBInterstitialLoaded = true;
			};

			fbInterstitialAd.interstitialAdDidClose = () =>
			{
				// The interstitial ad is closed. ShowInterstitial has already cleared the field, so
				// the ad that closed is disposed through its own reference.
				ad.Dispose();
			};

			// Initiate the request to load the ad.
			fbInterstitialAd.LoadAd();
		}

		//Applovin
		if (!AppLovin.HasPreloadedInterstitial())
		{
			AppLovin.PreloadInterstitial();
		}

		//Admob Interstitial
		if (interstitial == null || !interstitial.IsLoaded())
		{
			if (interstitial != null)
				interstitial.Destroy();
			interstitial = new InterstitialAd(admobInterstitialID);
			AdRequest request = new AdRequest.Builder().AddExtra("npa", showPersonalizedAds ? "0" : "1").Build();
			interstitial.LoadAd(request);
		}

		//Chartboost
		if (!Chartboost.hasInterstitial(CBLocation.Default))
			Chartboost.cacheInterstitial(CBLocation.Default);
	}

	/// <summary>
	/// Walks InterstitialPreferences in order and shows the first ready provider; with
	/// "Admob,Chartboost" and AdMob not loaded, Chartboost shows if it has an ad cached.
	/// </summary>
	private void ShowInterstitial()
	{
		//Skip if no ads purchased
		if (SecurePlayerPrefs.GetInt("noads") == 1)
		{
			return;
		}

		bool canShow = false;
		//FB Interstitial
		string[] interstitialPreferences = AdKeysController.InterstitialPreferences.Split(',');
		for(int i=0;i<interstitialPreferences.Length;i++)
		{
			if(interstitialPreferences[i].Equals(AdsProvider.FB.ToString()))
			{
				if (isFBInterstitialLoaded)
				{
					fbInterstitialAd.Show();
					// Cleared so CacheInterstitial creates a new FB ad. The close callback disposes
					// the shown one.
					fbInterstitialAd = null;
					isFBInterstitialLoaded = false;
					canShow = true;
				}
			}
			else if(interstitialPreferences[i].Equals(AdsProvider.Chartboost.ToString()))
			{
				//Chartboost
				if (Chartboost.hasInterstitial(CBLocation.Default))
				{
					Chartboost.showInterstitial(CBLocation.Default);
					canShow = true;
				}
			}
			else if(interstitialPreferences[i].Equals(AdsProvider.Admob.ToString()))
			{
				//INTERSTITIAL AD
				if (interstitial != null && interstitial.IsLoaded())
				{
					interstitial.Show();
					interstitial = null;
					canShow = true;
				}
			}
			else if(interstitialPreferences[i].Equals(AdsProvider.AppLovin.ToString()))
			{
				if (AppLovin.HasPreloadedInterstitial())
				{
					AppLovin.ShowInterstitial();
					canShow = true;
				}
			}
			else if(interstitialPreferences[i].Equals(AdsProvider.UnityAds.ToString()))
			{
				//Unity Ads
				if (Advertisement.IsReady())
				{
					Advertisement.Show();
					canShow = true;
				}
			}

			if (canShow)
				break;
		}

		// Runs whether or not anything showed, so it replaces the used ad and retries loads that
		// failed.
		CacheInterstitial();
	}

	/// <summary>
	/// An existing view for this slot is shown again without a new request; otherwise a view is
	/// built from the slot's Banner settings and loaded.
	/// </summary>
	private void ShowAdmobBanner(int index)
	{
		if (bannerView[index] != null)
		{
			bannerView[index].Show();
		}
		else
		{
			// SmartBanner stays as the size if the configured size matches no case.
			AdSize bannerSizeBottom = AdSize.SmartBanner;

			switch (Configuration.SharedInstance.Banners[index].bannerSize)
			{
				case BannerSize.Banner:
					bannerSizeBottom = AdSize.Banner;
					break;
				case BannerSize.IABBanner:
					bannerSizeBottom = AdSize.IABBanner;
					break;
				case BannerSize.Leaderboard:
					bannerSizeBottom = AdSize.Leaderboard;
					break;
				case BannerSize.MediumRectangle:
					bannerSizeBottom = AdSize.MediumRectangle;
					break;
				case BannerSize.SmartBanner:
					bannerSizeBottom = AdSize.SmartBanner;
					break;
				case BannerSize.Custom:
					bannerSizeBottom = new AdSize(Configuration.SharedInstance.Banners[index].width, Configuration.SharedInstance.Banners[index].height);
					break;
			}

			bannerView[index] = new BannerView(admobBannerID, bannerSizeBottom, Configuration.SharedInstance.Banners[index].bannerPosition);
			
			AdRequest request = new AdRequest.Builder().AddExtra("npa", showPersonalizedAds ? "0" : "1").Build();

			bannerView[index].LoadAd(request);
		}
	}
    /// <summary>
    /// Any existing Facebook banner is disposed first, because one banner serves all indices.
    /// </summary>
    private void ShowFBBanner(int index)
	{

		AdPosition position = Configuration.SharedInstance.Banners[index].bannerPosition;

		if (fbBannerAd)
		{
			fbBannerAd.Dispose();
			fbBannerAd = null;
		}

		//Create Banner
		fbBannerAd = new AudienceNetwork.AdView(fbBannerPlacementID, AudienceNetwork.AdSize.BANNER_HEIGHT_50);
		//Register
		fbBannerAd.Register(gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		fbBannerAd.AdViewDidLoad = () =>
		{
			// Bottom, BottomLeft and BottomRight map to BOTTOM; every other position, Center
			// included, shows at TOP.
			fbBannerPosition = AudienceNetwork.AdPosition.TOP;

			if (position == AdPosition.Bottom || position == AdPosition.BottomLeft || position == AdPosition.BottomRight)
			{
				fbBannerPosition = AudienceNetwork.AdPosition.BOTTOM;
			}

			fbBannerAd.Show(fbBannerPosition);
		};

		fbBannerAd.AdViewDidFailWithError = (string error) =>
										{
											// Clearing the field makes Update and the hide methods
											// treat the banner as absent.
											fbBannerAd = null;
		};

		fbBannerAd.LoadAd();
	}

	/// <summary>
	/// Passes per-position x and y values to AppLovin.ShowAd; a position not listed keeps the same
	/// values as Top.
	/// </summary>
	private void ShowApplovinBanner(int index)
	{
		float x = -10000f;
		float y = -40000f;
		switch (Configuration.SharedInstance.Banners[index].bannerPosition)
		{
			case AdPosition.Bottom:
				{
					x = -10000f;
					y = -50000f;
				}
				break;
			case AdPosition.BottomLeft:
				{
					x = -20000f;
					y = -50000f;
				}
				break;
			case AdPosition.BottomRight:
				{
					x = -30000f;
					y = -50000f;
				}
				break;
			case AdPosition.Center:
				{
					x = -10000f;
					y = -10000f;
				}
				break;
			case AdPosition.Top:
				{
					x = -10000f;
					y = -40000f;

				}
				break;
			case AdPosition.TopLeft:
				{
					x = -20000f;
					y = -40000f;
				}
				break;
			case AdPosition.TopRight:
				{
					x = -30000f;
					y = -40000f;
				}
				break;
		}
		
		AppLovin.ShowAd(x, y);

	}

	/// <summary>
	/// The surviving instance also persists across scene loads, which keeps banner state and SDK
	/// callbacks bound to one object.
	/// </summary>
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			currentDeviceOrientation = Input.deviceOrientation;
		}
		else
		{
			Destroy(gameObject);
		}
	}

    void Update()
	{
		// Shows the Facebook banner again at its stored edge when the orientation changes, then
		// records the new orientation so this runs once per change.
		if (fbBannerAd != null && (Input.deviceOrientation != currentDeviceOrientation))
		{
			fbBannerAd.Show(fbBannerPosition);
			currentDeviceOrientation = Input.deviceOrientation;
		}
	}
	void OnEnable()
	{
		// Subscribed and removed in pairs, so a disabled or destroyed object gets no Chartboost
		// callbacks.
		Chartboost.didCompleteRewardedVideo += OnChartboostRewardedVideoCompleted;
	}
	void OnDisable()
	{
		Chartboost.didCompleteRewardedVideo -= OnChartboostRewardedVideoCompleted;
	}
	void OnDestroy()
	{
		//Dispose FBInterstitial
		if (fbInterstitialAd != null)
		{
			fbInterstitialAd.Dispose();
		}

		//Dispose FBBanner
		if (fbBannerAd != null)
		{
			fbBannerAd.Dispose();
		}
	}

	#endregion
	#region PRIVATE_METHODS

	/// <summary>
	/// Every rewarded path ends here, and each passes Configuration.VideoReward.
	/// </summary>
	private void VideoWatchedCompletely(int reward)
	{
		Debug.Log("Rewarded Video Finished!!!");

		if (OnRewardedVideoCompleted != null)
		{
			OnRewardedVideoCompleted(reward);
		}
    }

    #endregion
    #region CALLBACKS

    private void OnCrossPromoMoreGamesPlayClickedEvent()
    {
        // Unsubscribed first because ShowBanner may queue the index again and subscribe anew if
        // the cross-promo screen is still displayed.
        CrossPromoManager.SharedInstance.OnMoreGamesPlayGameClicked -= OnCrossPromoMoreGamesPlayClickedEvent;

        if(pendingBanners!=null)
        {
            // Cleared before the loop, so an index that ShowBanner queues again waits for the
            // next click.
            int[] banners = pendingBanners.ToArray();
            pendingBanners.Clear();
            for(int i=0;i<banners.Length;i++)
            {
                ShowBanner(banners[i]);
            }
        }
    }


	/// <summary>
	/// The reward argument from Chartboost is ignored in favor of the configured amount.
	/// </summary>
	private void OnChartboostRewardedVideoCompleted(CBLocation location, int reward)
	{
		VideoWatchedCompletely(Configuration.SharedInstance.VideoReward);
	}
	/// <summary>
	/// Only Finished grants the reward; Skipped and Failed are only logged.
	/// </summary>
	private void OnUnityRewardedVideoShown(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				{
					VideoWatchedCompletely(Configuration.SharedInstance.VideoReward);
					break;
				}
			case ShowResult.Skipped:
				Debug.LogWarning("Video was skipped.");
				break;
			case ShowResult.Failed:
				Debug.LogError("Video failed to show.");
				break;
		}
	}
	void onAppLovinEventReceived(string eventArgs)
	{
		// Events are matched by substring in this order; the hidden events reload the AppLovin ad
		// that was just used.
		if (eventArgs.Contains("REWARDAPPROVEDINFO"))
		{
			VideoWatchedCompletely(Configuration.SharedInstance.VideoReward);
		}
		else if (eventArgs.Contains("HIDDENREWARDED"))
		{
			AppLovin.LoadRewardedInterstitial();
		}
		else if (eventArgs.Contains("HIDDENINTER"))
		{
			AppLovin.PreloadInterstitial();
		}
	}


	/// <summary>
	/// Loads the next AdMob rewarded video on close, using the current consent setting.
	/// </summary>
	private void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
		//Load New Video
		AdRequest request = new AdRequest.Builder()
			.AddExtra("npa", showPersonalizedAds ? "0" : "1")
			.Build();
		admobRewardBasedVideo.LoadAd(request,
								 admobRewardedVideoID);
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		VideoWatchedCompletely(Configuration.SharedInstance.VideoReward);
	}

	#endregion
	#region PRIVATE_FUNCTION

	private void InitializeIDs()
	{
		admobAppID = AdKeysController.AdmobAppID;
		admobBannerID = AdKeysController.AdmobBannerID;
		admobInterstitialID = AdKeysController.AdmobInterstitialID;
		admobRewardedVideoID = AdKeysController.AdmobRewardedVideoID;

		unityAdsID = AdKeysController.UnityAdsID;

		chartboostAppID = AdKeysController.ChartboostAppID;
		chartboostAppSignature = AdKeysController.ChartboostAppSignature;

		appLovinAppID = AdKeysController.ApplovinAppID;

		fbBannerPlacementID = AdKeysController.FBBannerPlacementID;
		fbInterstitialPlacementID = AdKeysController.FBInterstitialPlacementID;

		// Test mode replaces only the three AdMob unit IDs; the app ID and the other providers
		// keep their configured keys.
		if (IsTestEnabled)
		{
			admobBannerID = "ca-app-pub-3940256099942544/6300978111";
			admobInterstitialID = "ca-app-pub-3940256099942544/1033173712";
			admobRewardedVideoID = "ca-app-pub-3940256099942544/5224354917";
		}
	}
	#endregion
}
