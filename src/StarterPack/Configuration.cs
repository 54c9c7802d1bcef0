/*
 * Holds game settings set in the Inspector and exposes them read-only through a static shared
 * instance. These include in-app product lists, banner settings, reward amounts, rate-us and
 * cross-promotion options, and the ads test flag. The first instance survives scene loads and
 * later ones destroy themselves, so values come from whichever object wakes first.
 */
using System.Collections.Generic;
using CrossPromoSDK;
using ThirdParty.IAP;

using UnityEngine;


namespace StarterPack
{
    public class Configuration : MonoBehaviour
    {
        /// <summary>
        /// Positions of the reward products in the in-app purchase lists.
        /// </summary>
        public enum Instance_IAPs
        {
	        /// <summary>
	        /// Values start at 0, so remove_all_ads is index 0 and all_access is index 3.
	        /// </summary>
	        remove_all_ads,
	        unlock_all_levels,
	        unlock_all_skins,
	        all_access
        }

        private static Configuration _instance;

        [Header("InApp Purchase")]
        [SerializeField] private List<IAPManager.IAPProduct> androidInApps = null;

        [SerializeField] private List<IAPManager.IAPProduct> iosInApps = null;

        [Header("Banner Ad Settings")]
        [SerializeField] private Banner[] banners = null;

        [Header("Rewarded Video Settings")]
        [Tooltip("Reward amount")]
        [SerializeField] private int videoReward;

        [Header("Welcome Bonus Settings")]
        [SerializeField] private bool isWelcomeRewardEnabled = false;

        [Tooltip("Reward Amount")]
        [SerializeField] private int welcomeReward;

        [Header("Rate us")]
        [SerializeField] private string iOSAppID = string.Empty;


        [SerializeField] private long crossPromoID = 0;

        /// <summary>
        /// The genre arrays stay null until serialized. Callers get the array itself, so an edit by
        /// one caller is seen by every reader.
        /// </summary>
        [SerializeField] private GameGenreType[] gameGenres = null;

        [SerializeField] private GameGenreType[] fallbackGameGenres = null;

        [SerializeField] private Sprite moreGamesLocalImage = null;

        [Header("Ads Manager")]
        [SerializeField] private bool isTestEnabled = true;

        [Header("Publisher Account Settings")]
        [SerializeField] private AccountTitle accountUsed = AccountTitle.DalvaRen;
        
        [Header("Cross Promotion")]
        [SerializeField] private bool isCrossPromoEnabled = true;
        

        /// <summary>
        /// Null until a Configuration has run Awake.
        /// </summary>
        public static Configuration SharedInstance
        {
	        get => _instance; 
        }

        public string IOSAppID
        {
	        get => iOSAppID;
        }

        public string SupportEmail
        {
	        get
	        {
		        string email = string.Empty;
		        // Reads the account from AdsManager, not from this object's accountUsed field. Any
		        // title without a case returns an empty string.
		        var titleUsed = AdsManager.SharedInstance.AccountUsed;
		        switch (titleUsed)
		        {
			        case AccountTitle.DalvaRen:
				        email = "support@games-studio.example";
				        break;
		        }

		        return email;
	        }
        }

        /// <summary>
        /// Returns the serialized list itself, not a copy, so changes by a caller affect all
        /// readers.
        /// </summary>
        public List<IAPManager.IAPProduct> AndroidIAPs
        {
	        get => androidInApps;
        }

        public List<IAPManager.IAPProduct> IosIAPs
        {
	        get => iosInApps;
        }

        public bool IsTestEnabled
        {
	        get => isTestEnabled;
        }

        public Banner[] Banners
        {
	        get => banners;
        }

        public int VideoReward
        {
	        get => videoReward;
        }

        public bool IsWelcomeRewardAvailable
        {
	        get => isWelcomeRewardEnabled;
        }

        public int WelcomeReward
        {
	        get => welcomeReward;
        }

        public AccountTitle AccountUsed
        {
	        get => accountUsed;
        }

        public bool IsCrossPromoEnabled
        {
	        get => isCrossPromoEnabled;
        }
        
        public long CrossPromoID
        {
	        get => crossPromoID;
        }

        public GameGenreType[] GameGenres
        {
	        get => gameGenres;
        }

        public GameGenreType[] FallbackGameGenres
        {
	        get => fallbackGameGenres;
        }

        public Sprite MoreGamesLocalImage
        {
	        get => moreGamesLocalImage;
        }

        private void Awake()
        {
            // DontDestroyOnLoad keeps the first instance across scene loads. A duplicate in a
            // later scene is removed at once, so its Inspector values are never used.
            if (_instance == null)
            {
                _instance = this;
	            DontDestroyOnLoad(gameObject);
            }
            else
            {
                DestroyImmediate(this.gameObject);
            }
        }
    }
}
