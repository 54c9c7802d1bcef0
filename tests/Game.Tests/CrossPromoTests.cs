/*
 * Checks the cross-promotion flow: which promo games are listed for the configured and fallback
 * genres, the More Games, interstitial, banner and icon views, store links opened on click, and
 * the offline path that falls back to a copy kept in PlayerPrefs. Tests either start normally or
 * restart with other genre settings written into Configuration's private fields before the list is
 * processed, then read the shown objects by name.
 */
using System.IO;
using System.Linq;
using CrossPromoSDK;
using StarterPack;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class CrossPromoTests
	{
		private static string[] ListedGames() =>
			Enumerable.Range(0, GameObject.Find("Content").transform.childCount).Select(i => GameObject.Find("Content").transform.GetChild(i).name).ToArray();

		/// <summary>Starts with other genres set before the promo list is read.</summary>
		private static void StartWithGenres(GameGenreType[] genres, GameGenreType[] fallback)
		{
			Play.Start();
			Play.Set(Configuration.SharedInstance, "gameGenres", genres);
			Play.Set(Configuration.SharedInstance, "fallbackGameGenres", fallback);
			// The short wait lets the list be read with the new genres before the test looks at
			// it.
			Play.Run("wait 0.1");
		}

		[Fact]
		public void PromosShowAtSplashInTheMenuViewsAndOpenTheStore()
		{
			Play.Start();
			Play.Run("wait 0.2");
			// Two fighting games are fewer than three, so the action and arcade games are added;
			// the game itself (101) is left out.
			Assert.Equal(new[] { "102", "103", "106", "107" }, ListedGames());
			Assert.All(GameObject.Find("Content").GetComponentsInChildren<Image>(), image => Assert.True(image.enabled && image.sprite != null));
			// Each listed game takes 350 units of height, so four games give a content height of
			// 1400.
			Assert.Equal(350f * 4, ((RectTransform)GameObject.Find("Content").transform).sizeDelta.y);
			Assert.Equal(3, PlayerPrefs.GetInt(Constants.VERSION_KEY));

			// Six seconds in, the More Games view is expected to be up.
			Play.Run("wait 6");
			Assert.True(Play.IsActive("CrossPromoMoreGames"));
			Assert.Contains("OpenURL: market://details?id=com.example.zombierun", Play.Run("click 106"));
			// Pressing Play is expected to close More Games and bring up the banner and icon
			// views.
			Play.Run("click Play", "wait 0.1");
			Assert.False(CrossPromoManager.SharedInstance.IsMoreGamesDisplayed());
			var banner = Play.Component<CrossPromoBannerAdView>("PromoBanner");
			var icon = Play.Component<CrossPromoIconAdView>("PromoIcon");
			Assert.NotNull(Play.Component<Image>("PromoBanner").sprite);
			Assert.NotNull(Play.Component<Image>("IconImage").sprite);
			string title = Play.Component<Text>("GameTitle").text;
			Assert.Equal(icon.Model.GameName, title);
			// Five seconds later the icon is expected to hold another game and to be mid-scale,
			// its scale no longer 1.
			Play.Run("wait 5");
			Assert.NotEqual(title, Play.Component<Text>("GameTitle").text);
			Assert.NotEqual(1f, GameObject.Find("PromoIcon").transform.localScale.x);
			Assert.Contains("OpenURL: market://details?id=" + banner.Model.AndroidID, Play.Run("click PromoBanner"));
			Assert.Contains("OpenURL: market://details?id=" + icon.Model.AndroidID, Play.Run("click PromoIcon"));
		}

		[Fact]
		public void NoFallbackGenresWhenEnoughGamesMatchAndAtMostFiveListed()
		{
			StartWithGenres(new[] { GameGenreType.Fighting, GameGenreType.Racing, GameGenreType.Puzzle }, new[] { GameGenreType.Action });
			// Three genres already match four games, so the Action fallback is not used; five
			// genres give five games.
			Assert.Equal(new[] { "102", "103", "104", "105" }, ListedGames());
			StartWithGenres(new[] { GameGenreType.Fighting, GameGenreType.Racing, GameGenreType.Puzzle, GameGenreType.Action, GameGenreType.Arcade }, new GameGenreType[0]);
			Assert.Equal(new[] { "102", "103", "104", "105", "106" }, ListedGames());
		}

		[Fact]
		public void OfflineTheStoredCopyIsUsedAndTheSplashEndsWithout()
		{
			// A file URL that does not exist makes the download fail; the splash still moves on to
			// scene 1 without More Games.
			Play.Start("file:///nonexistent/");
			Play.Run("wait 6");
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.False(CrossPromoManager.SharedInstance.IsMoreGamesDisplayed());

			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString(Constants.LOCAL_CROSS_KEY, File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "crosspromo", "crosspromos.json")));
			// keepPrefs keeps the stored list across the restart, and the same four games as
			// online are expected from it.
			Play.Start("file:///nonexistent/", keepPrefs: true);
			Assert.Contains("promo list not downloaded, using the stored copy", Play.Run("wait 0.1"));
			Assert.Equal(new[] { "102", "103", "106", "107" }, ListedGames());
		}

		[Fact]
		public void DisabledCrossPromoStillReportsTheListReceived()
		{
			Play.ToMainMenu();
			// Init is called again with cross-promo turned off; it must still fire
			// OnCrossPromosReceived, while ShowMoreGamesIfLoaded returns false.
			Play.Set(Configuration.SharedInstance, "isCrossPromoEnabled", false);
			bool received = false;
			CrossPromoManager.SharedInstance.OnCrossPromosReceived = () => received = true;
			CrossPromoManager.SharedInstance.Init();
			Assert.True(received);
			Assert.False(CrossPromoManager.SharedInstance.ShowMoreGamesIfLoaded());
		}

		[Fact]
		public void ASinglePromoShowsAsTheInterstitialAndViewsDoNotShareIt()
		{
			// Racing alone matches a single game, which is shown as the landscape interstitial
			// while the orientation is not Portrait.
			StartWithGenres(new[] { GameGenreType.Racing }, new GameGenreType[0]);
			Assert.True(Play.IsActive("CrossPromoInterstitialLandscape"));
			Assert.True(Play.Component<Image>("AdImage").enabled);
			Assert.NotNull(Play.Component<Image>("AdImage").sprite);
			Play.Run("wait 6", "key Escape", "wait 0.1");
			Assert.False(CrossPromoManager.SharedInstance.IsMoreGamesDisplayed());
			Assert.False(Play.IsActive("CrossPromoInterstitialLandscape"));
			// With one promo, only the banner gets it; the icon stays hidden so the two never show
			// the same game.
			Assert.True(Play.IsActive("PromoBanner"));
			Assert.False(Play.IsActive("PromoIcon"));

			Input.deviceOrientation = DeviceOrientation.Portrait;
			Assert.True(CrossPromoManager.SharedInstance.ShowMoreGamesIfLoaded());
			// The portrait view is checked only after an empty Run.
			Play.Run();
			Assert.True(Play.IsActive("CrossPromoInterstitialPortrait"));
			// Clicking the ad opens the store link and is expected to close the view, as the Close
			// button does.
			Assert.Contains("OpenURL: market://details?id=com.example.skyracer", Play.Run("click AdImage"));
			Assert.False(CrossPromoManager.SharedInstance.IsMoreGamesDisplayed());
			Assert.True(CrossPromoManager.SharedInstance.ShowMoreGamesIfLoaded());
			Play.Run("click Close");
			Assert.False(CrossPromoManager.SharedInstance.IsMoreGamesDisplayed());
		}

		[Fact]
		public void BannerAndIconNeverHoldTheSamePromo()
		{
			StartWithGenres(new[] { GameGenreType.Fighting }, new GameGenreType[0]);
			Play.Run("wait 6", "click Play");
			var banner = Play.Component<CrossPromoBannerAdView>("PromoBanner");
			var icon = Play.Component<CrossPromoIconAdView>("PromoIcon");
			// Six rounds alternate a rotation wait with a Store and Back trip, checking by
			// reference that the banner and icon models differ each time.
			for (int i = 0; i < 6; i++)
			{
				Assert.NotSame(banner.Model, icon.Model);
				Play.Run(i % 2 == 0 ? new[] { "wait 5" } : new[] { "click Store", "click Back" });
			}
		}
	}
}
