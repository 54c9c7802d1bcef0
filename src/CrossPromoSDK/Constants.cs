/*
 * Holds compile-time constants for the cross-promotion code: a base address, list and genre count
 * thresholds, a list item height, four prefab paths and three storage key names. Because they are
 * const, their values are copied into each caller at compile time.
 */
namespace CrossPromoSDK
{
	/// <summary>
	/// Cross promotion constants.
	/// </summary>
	internal sealed class Constants
	{
		public const string BASE_URL = "https://crosspromo-data.example/";

		public const int MIN_COUNT_FOR_FALLBACK_GENRES = 3;

		public const int LIST_ITEMS_MIN_THRESHOLD = 2;

		public const int LIST_ITEMS_MAX_THRESHOLD = 5;

		public const float LIST_ITEM_HEIGHT = 350.0f;
		public const string LANDSCAPE_INTER_PREFAB_PATH = "Prefabs/CrossPromoInterstitialLandscape";
		public const string PORTRAIT_INTER_PREFAB_PATH = "Prefabs/CrossPromoInterstitialPortrait";
		public const string LIST_VIEW_PREFAB_PATH = "Prefabs/CrossPromoMoreGames";
		public const string LIST_ITEM_PREFAB_PATH = "Prefabs/CrossPromoMoreGamesItem";

		public const string VERSION_KEY = "version";
		public const string TEMP_VERSION_KEY = "_temp_version";
		public const string LOCAL_CROSS_KEY = "myCrossPromos";
	}
}
