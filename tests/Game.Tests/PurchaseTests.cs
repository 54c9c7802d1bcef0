/*
 * Drives in-app purchases against a test store that declines payment. It checks that each store
 * button reaches the right product id, and that nothing is awarded on a decline, an invalid
 * receipt, an empty restore or an uninitialised store. Successful purchases are simulated by
 * calling OnInAppPurchaseSuccessful directly, then checking the secure and plain preferences and
 * the UI it updates.
 */
using Secure;
using ThirdParty.IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
	public class PurchaseTests
	{
		/// <summary>
		/// Every product id is this prefix plus a suffix such as noads.
		/// </summary>
		private const string Id = "com.example.fightingheroes.";

		[Fact]
		public void StoreButtonsReachTheStoreWhichDeclines()
		{
			Play.ToMainMenu();
			Assert.Equal("= $0.99\n", Play.Run("call IAPController.GetProductLocalPrice 0"));
			string output = Play.Run("click Store", "click NoAds", "click UnlockLevels", "click UnlockHeroes", "click GetAll", "click Back",
				"click SideNoAds", "click Play", "click UnlockHeroes", "click Next", "click UnlockLevels");
			// The declines must appear in this order. After each match the output is cut past it,
			// so a repeated product such as noads has to be found again further on.
			foreach (var product in new[] { "noads", "unlocklevels", "unlockheroes", "allaccess", "noads", "unlockheroes", "unlocklevels" })
			{
				string declined = "InApp Purchase Failed. Reason = OnPurchaseFailed: FAIL. Product: '" + Id + product + "', PurchaseFailureReason: PaymentDeclined";
				Assert.Contains(declined, output);
				output = output.Substring(output.IndexOf(declined) + declined.Length);
			}
			Assert.NotEqual(1, SecurePlayerPrefs.GetInt("noads"));
		}

		[Theory]
		[InlineData("noads", true, false, false, -1)]
		[InlineData("unlocklevels", false, true, false, -1)]
		[InlineData("unlockheroes", false, false, true, -1)]
		[InlineData("allaccess", true, true, true, -1)]
		[InlineData("hero.ranger", false, false, false, 3)]
		[InlineData("hero.titan", false, false, false, 4)]
		public void ASuccessfulPurchaseAwardsItsProduct(string product, bool noAds, bool levels, bool heroes, int hero)
		{
			Play.ToMainMenu();
			Play.Run("click Play", "click Next");
			// Level 3 starts locked. Only unlocklevels and allaccess open it and set
			// UnlockedLevelNumber to 5.
			Assert.False(Play.Component<UnityEngine.UI.Button>("3").interactable);
			string output = Play.Run("call IAPManager.OnInAppPurchaseSuccessful " + Id + product + " false");
			// Only no-ads products set the secure noads flag and destroy the banner.
			Assert.Equal(noAds, SecurePlayerPrefs.GetInt("noads") == 1);
			Assert.Equal(noAds, output.Contains("Admob: banner destroyed"));
			Assert.Equal(levels, Play.Component<UnityEngine.UI.Button>("3").interactable);
			Assert.Equal(levels, UIManager.SharedInstance.UnlockedLevelNumber == 5);
			Assert.Equal(!levels, Play.IsActive("UnlockLevels"));
			Assert.Equal(heroes, UserHeroController.SharedInstance.IsAllHeroesUnlocked());
			// Heroes 1 to 4 are checked: each is unlocked only when the product unlocks all heroes
			// or is that hero's own, ranger for 3 and titan for 4.
			for (int i = 1; i < 5; i++)
				Assert.Equal(heroes || i == hero, PlayerPrefs.GetInt("_isHeroUnlocked" + i) == 1);
			Play.Run("click Back");
			Assert.Equal(!heroes, Play.IsActive("UnlockHeroes"));
		}

		[Fact]
		public void AReceiptIsRefusedAndAwardsNothing()
		{
			Play.ToMainMenu();
			// The receipt holds only a Store field and is refused. ProcessPurchase still returns
			// Complete, logs the refusal and awards nothing.
			var product = new Product(new ProductDefinition(Id + "noads", ProductType.NonConsumable), "{\"Store\":\"GooglePlay\"}");
			PurchaseProcessingResult? result = null;
			string output = Play.Capture(() => result = IAPManager.SharedInstance.ProcessPurchase(new PurchaseEventArgs(product)));
			Assert.Equal(PurchaseProcessingResult.Complete, result);
			Assert.Contains("Invalid receipt, not unlocking content", output);
			Assert.Contains("InApp Purchase Failed. Reason = Invalid receipt, not unlocking content.", output);
			Assert.NotEqual(1, SecurePlayerPrefs.GetInt("noads"));
		}

		[Fact]
		public void RestoreFindsNothingAndAwardsNothing()
		{
			Play.ToMainMenu();
			string output = Play.Run("click SideRestore");
			Assert.Contains("RestorePurchases continuing: True. If no further messages, no purchases available to restore.", output);
			Assert.DoesNotContain("Award", output);
		}

		[Fact]
		public void PurchaseAndRestoreBeforeInitializationFail()
		{
			Play.ToMainMenu();
			// Clearing the private m_StoreController makes IsIAPInitialized false, so both buying
			// and restoring fail with not-initialised messages.
			Play.Set(IAPManager.SharedInstance, "m_StoreController", null);
			Assert.False(IAPController.SharedInstance.IsIAPInitialized);
			Assert.Contains("InApp Purchase Failed. Reason = BuyProductID: FAILED. IAPs Not initialized.", Play.Run("click NoAds"));
			Assert.Contains("InApp Purchase Failed. Reason = RestorePurchases FAIL. Not initialized.", Play.Run("click SideRestore"));
		}
	}
}
