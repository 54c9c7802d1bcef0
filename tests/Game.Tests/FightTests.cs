/*
 * Drives whole gameplay and menu flows through the Play helper. Each scene test first restarts the
 * game from cleared preferences with Play.ToMainMenu or Play.Start. It then feeds typed commands
 * such as "wait", "click" and "call", and asserts on active objects, UI text, Time.timeScale and
 * printed output. All tests share one running game, its static singletons and PlayerPrefs, which
 * is why the assembly turns off parallel test runs. The tests cover the round timer, win and fail
 * results, the level frontier, the rate prompt, the training-room combo counter, menu animations
 * and AI tuning defaults.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class FightTests
	{
		[Fact]
		public void TheRoundCountsDownAndTimeOutFailsTheLevelOnce()
		{
			Play.ToMainMenu();
			Play.ToLevel();
			Assert.Equal("gameplay", Play.Component<AudioSource>("Music").clip.name);
			// The timer shows remaining minutes:seconds over the round length without zero
			// padding, so a one-minute round reads 1:0 and four seconds left reads 0:4.
			Assert.Equal("0:59/1:0", Play.Component<Text>("Timer").text);
			Play.Run("wait 55");
			Assert.Equal("0:4/1:0", Play.Component<Text>("Timer").text);
			// The capture spans the moment the timer passes zero. It must hold exactly one "Level
			// Failed!" line, so the fail path runs once rather than on every frame spent at zero.
			string output = Play.Run("wait 6");
			Assert.Equal("0:0/1:0", Play.Component<Text>("Timer").text);
			Assert.True(Play.IsActive("LevelFailed"));
			// Failing the level pauses play by setting Time.timeScale to 0.
			Assert.Equal(0f, Time.timeScale);
			Assert.Single(Regex.Matches(output, "Level Failed!"));
			Assert.Contains("Level Failed!", Play.Component<Text>("Title").text);
		}

		[Fact]
		public void AWinUnlocksTheNextLevelOnlyAtTheFrontierAndShowsLevelClearAfterASecond()
		{
			Play.ToMainMenu();
			Play.ToLevel();
			// OnGameWin raises the unlocked count to 2 at once, but LevelClear appears only after
			// about a second: it is absent at 0.9 s and present by 1.1 s.
			Play.Run("call GamePlayController.OnGameWin", "wait 0.9");
			Assert.Equal(2, UIManager.SharedInstance.UnlockedLevelNumber);
			Assert.False(Play.IsActive("LevelClear"));
			Play.Run("wait 0.2");
			Assert.True(Play.IsActive("LevelClear"));
			Assert.True(Play.IsActive("StarB"));

			// Level 2 is already unlocked, so winning level 1 again, even twice, must not move the
			// frontier past 2.
			Play.Run("click MainMenu", "wait 0.1");
			Play.ToLevel(1);
			Play.Run("call GamePlayController.OnGameWin", "call GamePlayController.OnGameWin", "wait 1.1");
			Assert.Equal(2, UIManager.SharedInstance.UnlockedLevelNumber);
			// PlayNext loads level 2, whose round is 1:15 long, so 0.1 s after loading its timer
			// reads 1:14 of 1:15.
			Play.Run("click PlayNext", "wait 0.1");
			Assert.Equal(2, UIManager.SharedInstance.CurrentSelectedLevel);
			Assert.Equal("1:14/1:15", Play.Component<Text>("Timer").text);
		}

		[Fact]
		public void RateUsAsksAfterTheSecondThirdAndFifthClear()
		{
			Play.ToMainMenu();
			// Each of six simulated clears shows LevelClear, records whether the rate popup
			// opened, dismisses it with Later and hides LevelClear, so every iteration starts from
			// the same screen. Where is lazy, so these clears actually run when ToArray is called
			// in the assertion.
			var shownAt = Enumerable.Range(1, 6).Where(clear =>
			{
				UIManager.SharedInstance.ShowLevelClear();
				bool shown = Play.IsActive("RatePopup");
				RateUs.SharedInstance.OnLaterClicked();
				GameObject.Find("LevelClear").SetActive(false);
				return shown;
			});
			// The prompt opens only on the 2nd, 3rd and 5th clears.
			Assert.Equal(new[] { 2, 3, 5 }, shownAt.ToArray());
		}

		[Fact]
		public void RateUsSendsFeedbackOrOpensTheStoreAndThenStops()
		{
			Play.ToMainMenu();
			// The popup shows at once, but its Cancel button appears only between 1.4 s and 1.6 s
			// after opening.
			Play.Run("click RateUs", "wait 1.4");
			Assert.True(Play.IsActive("RatePopup"));
			Assert.False(Play.IsActive("Cancel"));
			Play.Run("wait 0.2");
			Assert.True(Play.IsActive("Cancel"));
			// Star 4 fills stars up to 4 but not 5. With that rating, Rate prints a store OpenURL
			// and closes the popup.
			Play.Run("click Star4");
			Assert.True(Play.IsActive("Filled4"));
			Assert.False(Play.IsActive("Filled5"));
			Assert.Contains("OpenURL: market://details?id=com.example.fightingheroes", Play.Run("click Rate"));
			Assert.False(Play.IsActive("RatePopup"));

			// With zero stars and typed feedback, the Rate button is relabelled Feedback and opens
			// a mail link instead of the store, carrying the star count and the typed text
			// URL-encoded.
			Play.Run("click RateUs", "click NoStars", "type Feedback Too hard");
			Assert.Equal("Feedback", GameObject.Find("Rate").GetComponentInChildren<Text>().text);
			Assert.Contains("OpenURL: mailto:support@games-studio.example?subject=Feedback%20-%20Fighting%20Heroes&body=Review%3A%200%20Stars%0D%0A%0D%0AToo%20hard%0D%0A%0D%0A",
				Play.Run("click Rate"));

			// Once rated, ShowRateUsAtLevel is false even at a qualifying play count. Deleting
			// isRated and choosing Later re-enables it, while Cancel, clicked after its delay,
			// turns it off again.
			RateUs.SharedInstance.GamePlayNumber = 2;
			Assert.False(RateUs.SharedInstance.ShowRateUsAtLevel(2));
			PlayerPrefs.DeleteKey("isRated");
			Play.Run("click RateUs", "click Later");
			Assert.True(RateUs.SharedInstance.ShowRateUsAtLevel(2));
			Play.Run("wait 1.6", "click Cancel");
			Assert.False(RateUs.SharedInstance.ShowRateUsAtLevel(2));
		}

		[Fact]
		public void ComboCounterCountsPlayerOnesNamedMovesInTheTrainingRoom()
		{
			Play.ToMainMenu();
			Play.ToLevel();
			// Only player 1's alerts whose name matches a tracked move exactly are counted. Player
			// 2, the lower-case name and Block print nothing, and each move keeps its own running
			// count.
			string output = Play.Run("alert 1 Super Jump", "alert 1 Super Jump", "alert 2 Super Jump", "alert 1 super jump", "alert 1 Hoyoku Sen", "alert 1 Block");
			Assert.Equal("Super Jump1\nSuper Jump2\nHoyoku Sen1\n", output);
			// Outside the training room the alert prints nothing, and so does a null player. The
			// earlier count survives both, so the next Super Jump prints 3.
			UFE.gameMode = GameMode.VersusMode;
			Assert.Equal(string.Empty, Play.Run("alert 1 Super Jump"));
			UFE.gameMode = GameMode.TrainingRoom;
			Assert.Equal(string.Empty, Play.Capture(() => UFE.FireAlert("Super Jump", null)));
			Assert.Equal("Super Jump3\n", Play.Run("alert 1 Super Jump"));
		}

		[Fact]
		public void MenuVisualScripts()
		{
			Play.Start();
			Play.Run("wait 5.15");
			var buttons = (RectTransform)GameObject.Find("MenuButtons").transform;
			var side = (RectTransform)GameObject.Find("SidePanel").transform;
			// Both panels start off screen; the side panel slides in after the buttons.
			Assert.InRange(buttons.anchoredPosition.x, -1000f, -1f);
			Assert.Equal(1000f, side.anchoredPosition.x);
			// After 0.2 s more the buttons have reached 0 while the side panel is still moving in;
			// it reaches 0 within another 0.4 s.
			Play.Run("wait 0.2");
			Assert.Equal(0f, buttons.anchoredPosition.x);
			Assert.True(side.anchoredPosition.x > 0f);
			Play.Run("wait 0.4");
			Assert.Equal(0f, side.anchoredPosition.x);
			Assert.False(Play.IsActive("Restore"));
			Assert.True(Play.IsActive("SideRestore"));

			var light = Play.Component<Light>("LightRig");
			Play.Run("wait 2");
			// The light's current colour must lie within a summed RGB difference of 0.01 of some
			// entry in AutoChangeLight's color array, which is read by reflection.
			var colors = Play.Get<Color[]>(GameObject.Find("LightRig").GetComponent<AutoChangeLight>(), "color");
			Assert.Contains(colors, c => System.Math.Abs(c.r - light.color.r) + System.Math.Abs(c.g - light.color.g) + System.Math.Abs(c.b - light.color.b) < 0.01f);

			// A one-second FadeIn is about halfway after 0.5 s, hence alpha between 0.4 and 0.6.
			// Once the fade-out completes, the Image is disabled.
			Play.Run("call UIFader.Fade FadeIn 1 0", "wait 0.5");
			var fader = Play.Component<Image>("Fader");
			Assert.True(fader.enabled);
			Assert.InRange(fader.color.a, 0.4f, 0.6f);
			Play.Run("wait 0.6", "call UIFader.Fade FadeOut 0.5 0", "wait 0.7");
			Assert.False(fader.enabled);

			Play.Run("call UIManager.ShowLoadingPanel", "wait 1");
			// After one second of the loading panel the spinner has turned about 90 degrees.
			Assert.InRange(GameObject.Find("Spinner").transform.localEulerAngles.z, 85f, 95f);
			// After the page and stage clicks, StagePage2 is scaled to 1.1 and StagePage1 to 0.8,
			// and StageGraphic1 shows instead of StageGraphic0.
			Play.Run("call UIManager.HideLoadingPanel", "click Play", "click Play", "click Next", "click Page2", "click Stage1");
			Assert.Equal(1.1f, GameObject.Find("StagePage2").transform.localScale.x, 3);
			Assert.Equal(0.8f, GameObject.Find("StagePage1").transform.localScale.x, 3);
			Assert.True(Play.IsActive("StageGraphic1"));
			Assert.False(Play.IsActive("StageGraphic0"));
		}

		[Fact]
		public void ComboIndicatorsFollowTheSavedChoiceAndOneMusicPlayerPlaysAcrossScenes()
		{
			Play.ToMainMenu();
			// The combo choice is read when the level loads, so changing it takes effect only
			// after Restart reloads the scene.
			PlayerPrefs.SetInt("combo", 1);
			Play.ToLevel();
			Assert.True(Play.IsActive("Combo1"));
			Assert.False(Play.IsActive("Combo2"));
			PlayerPrefs.SetInt("combo", 2);
			Play.Run("click Pause", "click Restart", "wait 0.1");
			Assert.False(Play.IsActive("Combo1"));
			Assert.True(Play.IsActive("Combo2"));
			Assert.Equal("gameplay", Play.Component<AudioSource>("Music").clip.name);
			Play.Run("click Pause", "click MainMenu", "wait 0.1");
			// Going back to the menu leaves a single AudioManager, which switches the clip to
			// menu.
			Assert.Single(Object.FindObjectsOfType<AudioManager>());
			Assert.Equal("menu", Play.Component<AudioSource>("Music").clip.name);
		}

		[Fact]
		public void AITuningDefaultsAndADeepCopy()
		{
			// These checks need no scene: they cover constructor defaults of the AI option and
			// definition types.
			var options = new AIAdvancedOptions();
			Assert.Equal(0f, options.timeBetweenDecisions);
			Assert.Equal(AIAttackDesirabilityCalculation.Max, options.attackDesirabilityCalculation);
			Assert.True(options.reactionParameters.attackWhenEnemyIsBlocking);
			Assert.False(options.reactionParameters.attackWhenEnemyIsDown);
			Assert.Equal(7f, new SpeedDefinitions().veryFast);
			Assert.Equal(0.25f, new DamageDefinitions().veryStrong);
			Assert.Null(new AIDefinitions().damage);

			// Clone must copy the conditions array and each condition rather than share them, keep
			// boolean, and leave enabled true.
			var original = new AIEvent { boolean = AIBoolean.Or, conditions = new[] { new AICondition() } };
			var copy = (AIEvent)original.Clone();
			Assert.NotSame(original, copy);
			Assert.NotSame(original.conditions, copy.conditions);
			Assert.NotSame(original.conditions[0], copy.conditions[0]);
			Assert.Equal(AIBoolean.Or, copy.boolean);
			Assert.True(copy.enabled);
		}
	}
}
