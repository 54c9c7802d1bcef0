/*
 * Checks the splash, main menu, navigation, privacy consent, exit dialog and level-select flows.
 * It starts the game through Play and asserts on active objects, scene build indices, UI text and
 * printed log lines. Scene 0 is the splash, 1 the main menu and 2 the level. Most tests begin at
 * the main menu with cleared preferences. A few call Play.Start directly, to watch the splash or
 * to write preferences before the menu reads them.
 */
using System;
using AdsSDK;
using Secure;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		[Fact]
		public void SplashShowsTheVersionFillsTheBarAndOpensTheMainMenu()
		{
			Play.Start();
			Assert.Equal("v1.0b2", Play.Component<Text>("Version").text);
			Play.Run("wait 1");
			// The promos are in, so the bar fills in 5 s instead of 10.
			Assert.InRange(Play.Component<Image>("LoadingBar").fillAmount, 0.18f, 0.22f);
			Assert.True(Play.IsActive("CrossPromoMoreGames"));
			// At 4.8 s the splash is still scene 0; by 5.2 s scene 1 has loaded.
			Play.Run("wait 3.8");
			Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
			Play.Run("wait 0.4");
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.True(Play.IsActive("MainMenu"));
		}

		[Fact]
		public void MainMenuStartsWithMusicThenWelcomeThenPrivacy()
		{
			// The start output includes the bottom banner ad being shown. Menus are looked up
			// under UICanvas with transform.Find because GameObject.Find cannot see inactive
			// objects.
			string output = Play.ToMainMenu();
			Assert.Contains("Admob: banner shown (SmartBanner, Bottom)", output);
			foreach (var menu in new[] { "HeroSelection", "Levels", "Store", "Paused", "LevelClear", "LevelFailed", "GamePlayMenu" })
				Assert.False(GameObject.Find("UICanvas").transform.Find(menu).gameObject.activeSelf);
			Assert.Equal("$0", Play.Component<Text>("Cash").text);
			var music = Play.Component<AudioSource>("Music");
			Assert.True(music.isPlaying);
			Assert.Equal("menu", music.clip.name);
			Assert.Equal("Welcome to Fighting Heroes! Here are 500 coins to start with.", GameObject.Find("WelcomeDialog").GetComponentInChildren<Text>().text);

			// Claim adds the 500-coin gift and opens the privacy dialog. After a restart with kept
			// preferences, the gift is not offered again and the cash persists.
			Play.Run("click Claim");
			Assert.Equal("$500", Play.Component<Text>("Cash").text);
			Assert.False(Play.IsActive("WelcomeDialog"));
			Assert.True(Play.IsActive("PrivacyDialog"));

			Play.ToMainMenu(keepPrefs: true);
			Assert.False(Play.IsActive("WelcomeDialog"));
			Assert.Equal("$500", Play.Component<Text>("Cash").text);
		}

		[Fact]
		public void UnlockButtonsAreHiddenWhenAllIsUnlocked()
		{
			Play.Start();
			// These preferences are written after the start but before the menu loads at 6 s, so
			// the menus read all levels and all five heroes as unlocked.
			PlayerPrefs.SetInt("_lvlUnlocked", 5);
			for (int i = 0; i < 5; i++)
				PlayerPrefs.SetInt("_isHeroUnlocked" + i, 1);
			Play.Run("wait 6", "click Play", "click Play");
			Assert.False(Play.IsActive("UnlockHeroes"));
			Play.Run("click Next");
			Assert.False(Play.IsActive("UnlockLevels"));
		}

		[Fact]
		public void PrivacyConsentIsStoredAndReadByTheAdsOnTheNextStart()
		{
			Play.ToMainMenu();
			Play.Run("click Claim");
			// Character appears only after the privacy dialog is answered. Disagree stores -1
			// under personalized_ads in the secure preferences, and Agree stores 1.
			Assert.False(Play.IsActive("Character"));
			Play.Run("click Disagree");
			Assert.Equal(-1, SecurePlayerPrefs.GetInt("personalized_ads"));
			Assert.True(Play.IsActive("Character"));

			Play.Run("click PrivacyPolicy");
			Assert.True(Play.IsActive("PrivacyDialog"));
			Assert.Contains("OpenURL: https://policies.example/account-three/privacy", Play.Run("click Policy"));
			Play.Run("click Agree");
			Assert.Equal(1, SecurePlayerPrefs.GetInt("personalized_ads"));

			Play.Run("click PrivacyPolicy");
			// ProVersion starts the no-ads purchase and closes the privacy dialog.
			Assert.Contains("Purchasing product asychronously: 'com.example.fightingheroes.noads'", Play.Run("click ProVersion"));
			Assert.False(Play.IsActive("PrivacyDialog"));

			Play.Run("click PrivacyPolicy", "click Disagree");
			// After a restart with consent declined, AdsManager's private showPersonalizedAds
			// field is false.
			string output = Play.ToMainMenu(keepPrefs: true);
			Assert.False(Play.Get<bool>(AdsManager.SharedInstance, "showPersonalizedAds"));
			// npa=1 asks AdMob for non-personalized ads, on the first loads and on every reload.
			Assert.Contains("Admob: interstitial requested npa=1", output);
			Assert.Contains("Admob: rewarded video requested npa=1", output);
			Assert.Contains("Admob: banner requested npa=1", output);
			Assert.Contains("Admob: interstitial requested npa=1", Play.Run("call AdsManager.ShowAds MainMenu"));
			Assert.False(Play.IsActive("PrivacyDialog"));
		}

		[Fact]
		public void NavigationAndTheBackKey()
		{
			Play.Start();
			// At 6 s the menu is up with the more-games list open; Escape there leaves the exit
			// dialog's Image disabled.
			Play.Run("wait 6", "key Escape");
			Assert.True(Play.IsActive("CrossPromoMoreGames"));
			Assert.False(Play.Component<Image>("ExitDialog").enabled);

			// The first Play closes the more-games list, Claim and Agree clear the first-run
			// dialogs, and the second Play opens hero selection.
			Play.Run("click Play", "click Claim", "click Agree", "click Play");
			Assert.True(Play.IsActive("HeroSelection"));
			Play.Run("click Next");
			Assert.True(Play.IsActive("Levels"));
			Assert.False(Play.IsActive("HeroSelection"));
			// Escape steps back one screen. On the main menu it toggles the exit dialog, and in a
			// level it toggles pause, moving Time.timeScale between 0 and 1.
			Play.Run("key Escape");
			Assert.True(Play.IsActive("HeroSelection"));
			Play.Run("click Back");
			Assert.True(Play.IsActive("MainMenu"));
			Play.Run("key Escape");
			Assert.True(Play.Component<Image>("ExitDialog").enabled);
			Play.Run("key Escape");
			Assert.False(Play.Component<Image>("ExitDialog").enabled);

			Play.ToLevel();
			Play.Run("key Escape");
			Assert.True(Play.IsActive("Paused"));
			Assert.Equal(0f, Time.timeScale);
			Play.Run("key Escape");
			Assert.False(Play.IsActive("Paused"));
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void ExitDialogTogglesQuitsHidesAndOpensMoreGames()
		{
			Play.ToMainMenu();
			Play.Run("click Exit", "wait 0.1");
			Assert.True(Play.Component<Image>("ExitDialog").enabled);
			Assert.True(Play.IsActive("ExitPanel"));
			Assert.NotEqual(string.Empty, GameObject.Find("ExitAd1").GetComponentInChildren<Text>().text);
			Assert.NotNull(Play.Component<Image>("ExitAd2").sprite);
			Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Example+Publisher+C", Play.Run("click MoreGames"));
			Play.Run("click No");
			Assert.False(Play.IsActive("ExitPanel"));

			// Yes quits, which is observed through Application.quitting. The handler is removed
			// again so later tests are not affected.
			bool quit = false;
			Action onQuit = () => quit = true;
			Application.quitting += onQuit;
			Play.Run("click Exit", "click Yes");
			Application.quitting -= onQuit;
			Assert.True(quit);
		}

		[Fact]
		public void LockedLevelsShowNoNumberAndOnlyUnlockedOnesStart()
		{
			Play.ToMainMenu();
			Play.Run("click Play", "click Next");
			// On a fresh start level 2 is locked: its button is not interactable, shows no number
			// and refuses clicks. Even calling OnLevelSelected directly leaves scene 1 loaded.
			Assert.False(Play.Component<Button>("2").interactable);
			Assert.Null(GameObject.Find("2").GetComponentInChildren<Text>());
			Assert.Contains("2 is not interactable", Play.Run("click 2"));
			GameObject.Find("2").GetComponent<LevelView>().OnLevelSelected();
			Play.Run("wait 0.1");
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

			// Level 1 is open: it loads scene 2 and sets CurrentSelectedLevel to 1.
			Play.Run("click 1", "wait 0.1");
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(1, UIManager.SharedInstance.CurrentSelectedLevel);
		}

		[Fact]
		public void PauseResultMenusAndAFullCycle()
		{
			Play.ToMainMenu();
			Play.ToLevel();
			var game = GamePlayController.SharedInstance;
			// Pause sets timeScale to 0 and Resume restores 1. Restart reloads the level, giving a
			// new GamePlayController instance, timeScale 1 and no pause panel.
			Play.Run("click Pause");
			Assert.Equal(0f, Time.timeScale);
			Play.Run("click Resume");
			Assert.Equal(1f, Time.timeScale);
			Play.Run("click Pause", "click Restart", "wait 0.1");
			Assert.NotSame(game, GamePlayController.SharedInstance);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Play.IsActive("Paused"));

			Play.Run("click Pause", "click MainMenu", "wait 0.1");
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.True(Play.IsActive("MainMenu"));
			Play.ToLevel();
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

			// Play Next stops at the last level.
			UIManager.SharedInstance.CurrentSelectedLevel = 5;
			// Win, wait past the one-second LevelClear delay, then press PlayNext.
			Play.Run("call GamePlayController.OnGameWin", "wait 1.1", "click PlayNext", "wait 0.1");
			Assert.Equal(5, UIManager.SharedInstance.CurrentSelectedLevel);
		}

		[Fact]
		public void LinksOpenThePagesOfTheAccount()
		{
			Play.ToMainMenu();
			// Each button prints an OpenURL line for a page of the same account.
			string output = Play.Run("click LikeUs", "click MoreGames", "click PrivacyPolicy", "click Policy");
			Assert.Contains("OpenURL: https://www.facebook.com/publishergamma", output);
			Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Example+Publisher+C", output);
			Assert.Contains("OpenURL: https://policies.example/account-three/privacy", output);
		}

		[Fact]
		public void InitLevelsInstantiatesTheLevelPrefabUnderItsParent()
		{
			Play.ToMainMenu();
			// After InitLevels the grid holds 6 buttons, and the last of them is interactable.
			Play.Run("call UIManager.InitLevels", "click Play", "click Next");
			var grid = GameObject.Find("LevelGrid").transform;
			Assert.Equal(6, grid.childCount);
			Assert.True(grid.GetChild(5).GetComponent<Button>().interactable);
		}
	}
}
