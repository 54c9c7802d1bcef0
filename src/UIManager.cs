/*
 * Runs a persistent singleton that drives menu panels, the cash wallet, level progress and scene
 * loads. The selected hero, cash and unlocked level are stored in PlayerPrefs behind properties,
 * and setting PlayerCash also refreshes every cash label. Menu navigation goes through
 * BackStackController push, pop and replace calls. The pause, clear and fail overlays set
 * Time.timeScale to 0, and the resume, restart, next and main-menu paths set it back to 1. Scene
 * changes run through SceneLoader coroutines, which show the loading panel until the load finishes
 * and then call an optional callback.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Events;

public class UIManager : MonoBehaviour {

	[SerializeField]
	private GameObject mainMenu;
	[SerializeField]
	private GameObject userHeroSelectionMenu;
	[SerializeField]
	private GameObject levelsMenu;
	[SerializeField]
	private GameObject storeMenu;
	[SerializeField]
	private GameObject gamePausedMenu;
	[SerializeField]
	private GameObject levelClearMenu;
	[SerializeField]
	private GameObject levelFailedMenu;
	[SerializeField]
	private GameObject gamePlayMenu;
	[SerializeField]
	private GameObject loadingPanel;
	[SerializeField]
	private PrivacyPolicyDialog privacyPopup;
	[SerializeField]
	private WelcomeDialog welcomePopup;
	[SerializeField]
	private Text[] playerCashText;
	[SerializeField]
	private int numberOfLevels;
	[SerializeField]
	private GameObject levelPrefab;
	[SerializeField]
	private Transform levelsParent;
	[SerializeField]
	private ExitDialog exitPopup;
	[SerializeField]
	private GameObject unlockLevelsBtn;
	[SerializeField]
	private GameObject unlockHeroesBtn;
	[SerializeField]
	private bool debug;

    private static UIManager _instance;

    public static UIManager SharedInstance { get { return _instance; }}
    
	/// <summary>
	/// Stored under "_selectedUserHero" and defaults to hero 0.
	/// </summary>
	public int CurrentSelectedHero {
		get {
			return PlayerPrefs.GetInt("_selectedUserHero", 0);
		}
		set {
			PlayerPrefs.SetInt ("_selectedUserHero", value);
		}
	}

	/// <summary>
	/// The setter also rewrites every cash label, so code should go through this property instead
	/// of PlayerPrefs.
	/// </summary>
	public int PlayerCash {
		get {
			return PlayerPrefs.GetInt ("_cash", 0);
		}
		set {
			PlayerPrefs.SetInt ("_cash", value);
			UpdatePlayerCashText (value);
		}
	}

	/// <summary>
	/// When debug is set, the getter reports every level as unlocked without changing the stored
	/// value. A fresh install starts at level 1.
	/// </summary>
	public int UnlockedLevelNumber {
		get {
			return debug ? numberOfLevels : PlayerPrefs.GetInt ("_lvlUnlocked", 1);
		}
		set {
			PlayerPrefs.SetInt ("_lvlUnlocked", value);
		}
	}

    /// <summary>
    /// Held only in memory and not saved. OnLevelClearPlayNextClicked advances it.
    /// </summary>
    public int CurrentSelectedLevel { get; set; }

    /// <summary>
    /// Uses the same keep-first, destroy-duplicates singleton rule as RateUs.
    /// </summary>
    void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);            
        }
		else
		{
            DestroyImmediate (this.gameObject);
		}
    }

	/// <summary>
	/// Hides every panel except mainMenu, which becomes the first entry on the back stack.
	/// </summary>
	void Start () {
        levelsMenu.SetActive(false);
		userHeroSelectionMenu.SetActive (false);
		gamePausedMenu.SetActive(false);
		levelClearMenu.SetActive (false);
		levelFailedMenu.SetActive (false);
		gamePlayMenu.SetActive (false);
		loadingPanel.SetActive (false);
		storeMenu.SetActive (false);

        BackStackController.SharedInstance.PushScene(mainMenu);
        UpdatePlayerCashText(PlayerCash);
		AudioManager.SharedInstance.PlayMenuBGSound (0f);
		// If the welcome dialog is shown, the privacy dialog waits for it to close, so the two
		// never overlap.
		if (welcomePopup.ShowDialog () == true) {
			welcomePopup.onDialogClosedEvent += () => {
				privacyPopup.ShowDialog (false);
			};
		} else {
			privacyPopup.ShowDialog (false);
		}
		AdsManager.SharedInstance.ShowBanner (0);
		// Hides the unlock button once every level is already open.
		if (UnlockedLevelNumber >= numberOfLevels) {
			unlockLevelsBtn.SetActive (false);
		}
		unlockHeroesBtn.SetActive (!UserHeroController.SharedInstance.IsAllHeroesUnlocked ());
    }

    /// <summary>
    /// The coroutine runs on this persistent object, so it keeps running across the scene change it
    /// starts.
    /// </summary>
    public void LoadSceneAsync(string sceneName, UnityAction OnSceneLoaded = null)
	{
		StartCoroutine (SceneLoader (sceneName, OnSceneLoaded));
	}

	public void LoadSceneAsync(int sceneBuildIndex, UnityAction OnSceneLoaded = null)
	{
		StartCoroutine (SceneLoader (sceneBuildIndex, OnSceneLoaded));
	}

	public void ShowLoadingPanel() {
		loadingPanel.SetActive (true);
	}

	public void HideLoadingPanel() {
		loadingPanel.SetActive (false);
	}

	public void ShowLevelFailed() {
		// The activeSelf guard makes repeated calls play the sound and request the ad only once.
		if (!levelFailedMenu.activeSelf) {
			AudioManager.SharedInstance.PlayGameOverSound();
			Time.timeScale = 0f;
			levelFailedMenu.SetActive (true);
			AdsManager.SharedInstance.ShowAds(Location.LevelFailed);
		}
	}

	public void ShowLevelClear() {
		if (!levelClearMenu.activeSelf) {
			AudioManager.SharedInstance.PlayGameCompleteSound ();
			Time.timeScale = 0f;
			levelClearMenu.SetActive (true);
			// The counter is raised before the checks. Example: on the 2nd clear the popup
			// replaces the ad. On the 3rd and 5th clears the ad is requested and the popup also
			// opens.
			RateUs.SharedInstance.GamePlayNumber++;
			if (!RateUs.SharedInstance.ShowRateUsAtLevel (2)) {
				AdsManager.SharedInstance.ShowAds (Location.LevelClear);
			}
			RateUs.SharedInstance.ShowRateUsAtLevel (3, 5);
		}
	}

	public void ToggleGamePause() {
		// Pausing is ignored while a result overlay is up.
		if (levelClearMenu.activeSelf || levelFailedMenu.activeSelf) {
			return;
		}
		if (gamePausedMenu.activeSelf) {
			OnPauseMenuResumeClicked ();
		} else {
			OnPauseGameClicked ();
		}
	}

	public void ToggleExitDialog() {
		exitPopup.ToggleExitDialog ();
	}

	/// <summary>
	/// Saves the new value, then refreshes every LevelView currently loaded so the lock icons
	/// update.
	/// </summary>
	public void UnlockAllLevels() {
		UIManager.SharedInstance.UnlockedLevelNumber = numberOfLevels;
		LevelView[] lvls = FindObjectsOfType<LevelView> ();
		if (lvls != null) {
			for (int i = 0; i < lvls.Length; i++) {
				lvls [i].UpdateLockedStatus ();
			}
		}
		unlockLevelsBtn.SetActive (false);
	}

	public void OnAllHereosUnlocked() {
		unlockHeroesBtn.SetActive (false);
	}

	#region UI_BUTTON_EVENTS
	/* **************
	 * PRODUCT BUTTON EVENTS 
	 * *******************/
	public void OnNoAdsClicked() {
		IAPController.SharedInstance.PurchaseNonConsumableProduct (GameProductType.NO_ADS);
	}

	public void OnRestoreClicked() {
		IAPController.SharedInstance.RestorePurchases ();
	}

	/* ******************
	 * MAIN MENU BUTTON EVENTS
	 * **********************/
	public void OnMainMenuPlayNextClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		BackStackController.SharedInstance.PushScene (userHeroSelectionMenu);
		AdsManager.SharedInstance.ShowAds (Location.PlayNext);
    }

	public void OnMainMenuStoreClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		BackStackController.SharedInstance.PushScene(storeMenu);
	}

	public void OnMainMenuMoreGamesClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		AdsManager.SharedInstance.ShowMoreGames ();
	}

	public void OnMainMenuEarnCashClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		// The assignment replaces any earlier handler, so this cash credit is the only one that
		// runs for the video.
		AdsManager.SharedInstance.OnRewardedVideoCompleted = (reward) => {
			PlayerCash += reward;
		};
		AdsManager.SharedInstance.ShowRewardedVideo ();
	}

	public void OnMainMenuRateUsClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		RateUs.SharedInstance.ShowRateUs (true);
	}

	public void OnMainMenuLikeUsClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		string url = string.Empty;
		// Picks the page from the ads account in use. Other account values leave url empty.
		switch (AdsManager.SharedInstance.AccountUsed) {
		case AccountTitle.CaldaTro:
			url = "https://www.facebook.com/publisheralpha/";
			break;
		case AccountTitle.RenroVel:
			url = "https://www.facebook.com/publisherbeta/";
			break;
		case AccountTitle.DalvaRen:
			url = "https://www.facebook.com/publishergamma";
			break;
		}
		Application.OpenURL (url);
	}

	public void OnMainMenuExitClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		exitPopup.ShowDialog ();
	}

	/* ******************
	 * LEVELS MENU BUTTON EVENTS 
	 * ********************/

	public void OnPrivacyPolicyClicked() {
		privacyPopup.ShowDialog (true);
	}

	public void OnLevelsMenuNextClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		// Build index 2 is the gameplay scene, and the top of the back stack is swapped to the
		// gameplay menu.
		LoadSceneAsync (2);
		BackStackController.SharedInstance.Replace (gamePlayMenu);
	}

	/* ******************
	 * LEVELS MENU BUTTON EVENTS
	 * ********************/
	public void OnUnlockAllLevelsClicked() {
		IAPController.SharedInstance.PurchaseNonConsumableProduct ((int)StarterPack.Configuration.Instance_IAPs.unlock_all_levels);
	}

	/* ******************
	 * HERO SELECTION MENU BUTTON EVENTS
	 * ********************/
	public void OnMenuBackClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		BackStackController.SharedInstance.PopScene ();
		AdsManager.SharedInstance.ShowAds (Location.Back);
	}

	public void OnUserHeroSelectionNextClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		BackStackController.SharedInstance.PushScene (levelsMenu);
	}

	/* ******************
	 * HERO CUSTOMIZATION EVENTS
	 * ********************/
	public void OnUnlockAllHeroesClicked() {
		IAPController.SharedInstance.PurchaseNonConsumableProduct ((int)StarterPack.Configuration.Instance_IAPs.unlock_all_skins);
	}

	/* ******************
	 * GAMEPLAY MENU
	 * ********************/
	public void OnPauseGameClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		// Freezes game time while the pause menu is open.
		Time.timeScale = 0;
		gamePausedMenu.SetActive (true);
		AdsManager.SharedInstance.ShowAds (Location.Paused);
	}

	/* ******************
	 * GAME PAUSED MENU EVENTS
	 * ********************/
	public void OnLevelRestartClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		// Time scale is restored before reloading, so the reloaded level does not start frozen.
		Time.timeScale = 1f;
		gamePausedMenu.SetActive (false);
		levelClearMenu.SetActive (false);
		levelFailedMenu.SetActive (false);
        LoadSceneAsync (2);
	}

	public void OnMainMenuClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		Time.timeScale = 1f;
		gamePausedMenu.SetActive (false);
		levelClearMenu.SetActive (false);
		levelFailedMenu.SetActive (false);
		gamePlayMenu.SetActive (false);
		// Clears the back stack down to the main menu before build index 1 is loaded.
		BackStackController.SharedInstance.ReplaceAllWithScene (mainMenu);
		AdsManager.SharedInstance.ShowAds (Location.MainMenu);
        LoadSceneAsync (1);
		AudioManager.SharedInstance.PlayMenuBGSound (0f);
	}

	public void OnPauseMenuResumeClicked() {
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		Time.timeScale = 1f;
		gamePausedMenu.SetActive (false);
	}

	public void OnLevelClearPlayNextClicked() {
		Time.timeScale = 1f;
		AudioManager.SharedInstance.PlayButtonClickedSound ();
		// Capped at numberOfLevels. Example: with 20 levels, clearing level 20 replays level 20.
		if (CurrentSelectedLevel < numberOfLevels) {
			CurrentSelectedLevel++;
		}
		levelClearMenu.SetActive(false);
        LoadSceneAsync (2);
	}

	#endregion

	#region COROUTINES
	IEnumerator SceneLoader(string sceneName, UnityAction OnSceneLoaded) {
		ShowLoadingPanel ();
		// Yielding the AsyncOperation suspends the coroutine until the scene has finished loading.
		yield return SceneManager.LoadSceneAsync (sceneName);
		HideLoadingPanel ();
		if (OnSceneLoaded != null) {
			OnSceneLoaded ();
		}
	}

	IEnumerator SceneLoader(int sceneBuildIndex, UnityAction OnSceneLoaded) {
		ShowLoadingPanel ();
		yield return SceneManager.LoadSceneAsync (sceneBuildIndex);
		HideLoadingPanel ();
		if (OnSceneLoaded != null) {
			OnSceneLoaded ();
		}
	}
	#endregion

	#region PRIVATE_METHODS
	void UpdatePlayerCashText(int val) {
		if (playerCashText != null) {
			for (int i = 0; i < playerCashText.Length; i++) {
				// "{0:C0}" is a currency format with no decimals in the current culture, for
				// example 1500 becomes "$1,500" under en-US.
				playerCashText [i].text = string.Format ("{0:C0}", val);
			}
		}
	}
	#endregion

	#region EDITOR_DEBUG
	public GameObject g, p;
	/// <summary>
	/// A context-menu action that instantiates g as a child of p's transform.
	/// </summary>
	[ContextMenu("Init Levels")]
	void InitLevels() {
		Instantiate(g, p.transform);
	}
	#endregion
}
