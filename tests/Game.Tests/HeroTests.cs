/*
 * Exercises hero selection and unlocking through UserHeroController and the hero-selection screen,
 * each test starting from a fresh main menu. Heroes unlock by cash, by reaching a level, or by an
 * in-app purchase, which the test store declines. The tests check which rule each hero index
 * follows and what cash, selection and preferences change as a result.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class HeroTests
	{
		/// <summary>
		/// UnlockUserHero returns whether the hero was unlocked and reports through criteria which
		/// kind of unlock that hero needs.
		/// </summary>
		private static bool Unlock(int index, out HeroUnlockCriteria criteria) => UserHeroController.SharedInstance.UnlockUserHero(index, out criteria);

		[Fact]
		public void HeroSelectionUnlocksByCashWithAPopupWhenShort()
		{
			Play.ToMainMenu();
			Play.Run("click Play");
			Assert.True(Play.IsActive("Brawler"));
			Assert.False(Play.IsActive("Ranger"));
			// The hero carousel wraps: Previous from Brawler shows Titan, and two Next clicks land
			// on Ranger.
			Play.Run("click PreviousHero");
			Assert.True(Play.IsActive("Titan"));
			Play.Run("click NextHero", "click NextHero");
			Assert.True(Play.IsActive("Ranger"));
			// A locked hero disables Next and leaves CurrentSelectedHero unchanged.
			Assert.False(Play.Component<Button>("Next").interactable);
			Assert.Equal(0, UIManager.SharedInstance.CurrentSelectedHero);

			// The price is 500, so at 320 cash the popup asks for 500 − 320 = 180 more; Button1 is
			// Cancel and closes it.
			UIManager.SharedInstance.PlayerCash = 320;
			Play.Run("click Unlock");
			Assert.Equal("Not Enough Cash!", Play.Component<Text>("Title").text);
			Assert.Equal("You require further <b>180</b> cash to unlock it!", Play.Component<Text>("Message").text);
			Assert.Equal("Cancel", GameObject.Find("Button1").GetComponentInChildren<Text>().text);
			Play.Run("click Button1");
			Assert.False(Play.IsActive("Message"));

			// Button2 closes the popup, and the cash shown rises to $420. With cash set to 500,
			// the unlock spends all of it, enables Next, hides Unlock, selects hero 1 and saves
			// that choice.
			Play.Run("click Unlock", "click Button2");
			Assert.False(Play.IsActive("Message"));
			Assert.Equal("$420", Play.Component<Text>("Cash").text);
			UIManager.SharedInstance.PlayerCash = 500;
			Play.Run("click Unlock");
			Assert.Equal("$0", Play.Component<Text>("Cash").text);
			Assert.True(Play.Component<Button>("Next").interactable);
			Assert.False(Play.IsActive("Unlock"));
			Assert.Equal(1, UIManager.SharedInstance.CurrentSelectedHero);
			Assert.Equal(1, PlayerPrefs.GetInt("_selectedUserHero"));
		}

		[Fact]
		public void UnlockRulesPerCriterion()
		{
			Play.ToMainMenu();
			// Index 0 and the out-of-range indices -1 and 5 all return false; 0 and 5 report Both.
			Assert.False(Unlock(0, out var criteria));
			Assert.Equal(HeroUnlockCriteria.Both, criteria);
			Assert.False(Unlock(-1, out criteria));
			Assert.False(Unlock(5, out criteria));
			Assert.Equal(HeroUnlockCriteria.Both, criteria);

			// Hero 2 is level-based: it stays locked while UnlockedLevelNumber is 2 and unlocks
			// once it is 3.
			UIManager.SharedInstance.UnlockedLevelNumber = 2;
			Assert.False(Unlock(2, out criteria));
			Assert.Equal(HeroUnlockCriteria.LevelBased, criteria);
			UIManager.SharedInstance.UnlockedLevelNumber = 3;
			Assert.True(Unlock(2, out criteria));
			Assert.True(UserHeroController.SharedInstance.IsUserHeroUnlocked(2));

			// Hero 3 can only be bought; the test store declines the purchase and logs its product
			// id.
			string output = Play.Capture(() => Unlock(3, out criteria));
			Assert.Equal(HeroUnlockCriteria.IAP, criteria);
			Assert.Contains("Product: 'com.example.fightingheroes.hero.ranger', PurchaseFailureReason: PaymentDeclined", output);

			// At 1999 cash, hero 4 goes to the store and no cash is taken. At 2500 it unlocks for
			// 2000 cash, leaving 500, and hero 3 stays locked.
			UIManager.SharedInstance.PlayerCash = 1999;
			Assert.Contains("'com.example.fightingheroes.hero.titan'", Play.Capture(() => Unlock(4, out criteria)));
			Assert.Equal(1999, UIManager.SharedInstance.PlayerCash);
			UIManager.SharedInstance.PlayerCash = 2500;
			Assert.True(Unlock(4, out criteria));
			Assert.Equal(500, UIManager.SharedInstance.PlayerCash);
			Assert.False(UserHeroController.SharedInstance.IsUserHeroUnlocked(3));
		}

		[Fact]
		public void UnlockingAllHeroesHidesTheUnlockButtons()
		{
			Play.ToMainMenu();
			Play.Run("click Play", "click NextHero");
			Assert.True(Play.IsActive("Unlock"));
			// UnlockAllHeroes updates the open screen at once, hiding both unlock buttons, and the
			// unlocked count becomes 5.
			UserHeroController.SharedInstance.UnlockAllHeroes();
			Assert.False(Play.IsActive("Unlock"));
			Assert.False(Play.IsActive("UnlockHeroes"));
			Assert.Equal(5, UserHeroController.SharedInstance.GetUnlockedHeroCount());
		}
	}
}
