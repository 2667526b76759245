/*
 * Drives the shop, purchase gates and more-games page through the shell's text commands and checks
 * what the store keeps. The constructor gives each test a new StoreAssets, and Dispose deletes
 * Store.bin and starts another, so the next test reads no purchases. Purchases are completed
 * through SmartIAP's test hook. RestartStore then makes a new StoreAssets read them back, which is
 * how keeping them across runs is checked. OpenShop and QuickMatchGateShut load scenes through
 * TestKit.Load, which closes the promotion popup if it appears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop, its purchases and gates, and the more-games page.</summary>
	public class ShopTests : TestKit, IDisposable
	{
		// The store outlives scenes as in the game: each test starts it on its own empty data and
		// leaves it empty for the next.
		public ShopTests() { RestartStore(); }

		public void Dispose()
		{
			// The save must go before the restart, because the new StoreAssets reads Store.bin and
			// would otherwise bring this test's purchases into the next one.
			File.Delete(Application.persistentDataPath + "/Store.bin");
			RestartStore();
		}

		/// <summary>A new run's StoreAssets, reading Store.bin again.</summary>
		static void RestartStore()
		{
			StoreAssets old = UnityEngine.Object.FindObjectOfType<StoreAssets>();
			// Removes the previous run's store before creating a new one, as a game restart would.
			if (old != null) UnityEngine.Object.Destroy(old.gameObject);
			new GameObject("StoreAssets").AddComponent<StoreAssets>();
		}

		/// <summary>
		/// Find returns null when no object has that name, so reading text then throws and fails
		/// the test.
		/// </summary>
		static string Text(string name) { return Find<Text>(name).text; }

		void OpenShop(string firstItem)
		{
			// The back button's target comes from sceneBeforeShop, as the first test's BackBtn
			// check shows, and the first item shown comes from shopFirstItemId.
			GameControl.sceneBeforeShop = "MainMenuScene";
			GameControl.shopFirstItemId = firstItem;
			Load("ShopScene");
			// Presses OK on the dialog the shop opens with, before the item buttons are used.
			Run("gui OK");
		}

		bool QuickMatchGateShut()
		{
			Load("MainMenuScene");
			Run("tap QuickMatchBtn");
			// The gate counts as shut when the last GUI pass drew the unlock label after the tap;
			// false means the tap went past the gate.
			return GUI.LastPass.Exists(e => e.kind == "label" && e.text == TextManager.Get("UNLOCK_QUICKMATCH"));
		}

		[Fact]
		public void ShopListsItemsMovesAndGoesBack()
		{
			// Starting at superpack1, NextBtn steps through four items in a fixed order, and each
			// must show a description and a price ending in USD.
			OpenShop("superpack1");
			List<string> names = new List<string>();
			for (int i = 0; i < 4; i++)
			{
				names.Add(Text("ItemName"));
				Assert.NotEqual("", Text("ItemDescription"));
				Assert.EndsWith("USD", Text("PriceValue"));
				Run("tap NextBtn");
			}
			Assert.Equal(new[] { "Super Pack", "Isotonic Drink", "All Teams", "Balls Pack" }, names);

			// After four Next taps the list has wrapped back to Super Pack, so a left swipe moves
			// on to Isotonic Drink; a right swipe returns to Super Pack, and Prev then wraps to
			// the last item, Balls Pack.
			Run("swipe left");
			Assert.Equal("Isotonic Drink", Text("ItemName"));
			Assert.Equal("YOU HAVE: 0", Text("ItemCount"));
			Run("swipe right");
			Run("tap PrevBtn");
			Assert.Equal("Balls Pack", Text("ItemName"));
			Assert.EndsWith("-> scene MainMenuScene", Run("tap BackBtn"));
		}

		[Fact]
		public void UnpaidPurchaseAndRestoreGrantNothing()
		{
			OpenShop("teams_unlock");
			// Buying and restoring with no completed payment must leave the store empty, both in
			// memory and after a restart that rereads the save.
			Run("tap BuyBtn");
			Run("tap RestoreBtn");
			// Gives any late restore callback half a second to arrive before the check.
			Run("wait 0.5");
			Assert.False(StoreAssets.PurchasedAnything());

			RestartStore();
			Assert.False(StoreAssets.PurchasedAnything());
		}

		[Fact]
		public void CompletedPurchasesAreKeptAcrossRestartAndOpenTheGate()
		{
			// Two isotonic purchases count as a quantity of two, while superpack1 is simply owned.
			SmartIAP.Instance().CompletePurchaseForTest("superpack1");
			SmartIAP.Instance().CompletePurchaseForTest("isotonic");
			SmartIAP.Instance().CompletePurchaseForTest("isotonic");

			RestartStore();
			Assert.True(StoreAssets.IsItemOwned("superpack1"));
			Assert.Equal(2, StoreAssets.QuantityOf("isotonic"));
			// Owning superpack1 is enough to open the quick-match gate.
			Assert.False(QuickMatchGateShut());

			// Equipping a drink for quick match uses one of the two, and both the count of 1 and
			// the equipped flag survive a restart.
			StoreAssets.SetIsotonicReadyToUseInQuickMatch(true);
			RestartStore();
			Assert.Equal(1, StoreAssets.QuantityOf("isotonic"));
			Assert.True(StoreAssets.IsotonicReadyToUseInQuickMatch());
		}

		[Fact]
		public void MoreGamesOpensItsFourLinks()
		{
			Load("MainMenuScene");
			Run("click MoreGamesBtn");
			string log = LogOf(() =>
			{
				foreach (string game in new[] { "Defense39", "AnotherDream", "Bomber", "TappingDots" })
					Run("click " + game);
			});
			// Counts distinct opened URLs in what LogOf captured from standard error, so two
			// buttons opening the same link would fail.
			Assert.Equal(4, Regex.Matches(log, @"OpenURL: https://\S+").Select(m => m.Value).Distinct().Count());
			Assert.EndsWith("-> scene MainMenuScene", Run("click BackBtn"));
		}
		[Fact]
		public void UnpaidSummaryButtonsOfferTheShopAndTheAdEquipsTheDrinkOnce()
		{
			// A non-random tournament is created; the first Play tap may only make earlier
			// results, and the second must reach the summary.
			GameControl.currentGameType = GameType.Tournament;
			GameControl.playerTeamId = 1;
			GameControl.CreateNewRandomTournament(false);
			Load("TableScene");
			Run("tap PlayBtn");
			Assert.EndsWith("-> scene MatchSummaryScene", Run("tap PlayBtn"));
			// Kept so the check below can show that declining the stadium popup changes nothing.
			string hall = Text("StadiumCount");

			// With nothing bought, the ball button opens the shop at Super Pack, and coming back
			// leaves the first of five balls in use.
			Assert.EndsWith("-> scene ShopScene", Run("click BallBtn"));
			Assert.Equal("Super Pack", Text("ItemName"));
			Run("gui OK");
			Assert.EndsWith("-> scene MatchSummaryScene", Run("tap BackBtn"));
			Assert.Equal("1/5", Text("BallCount"));
			Assert.Equal("ball1", GameControl.ballMaterial.name);

			// Declining the stadium popup must leave the stadium count as it was.
			Run("click StadiumBtn");
			Assert.Contains("gui label: " + TextManager.Get("STADIUM_POPUP"), Run("show"));
			Run("gui " + TextManager.Get("Nie teraz"));
			Assert.Equal(hall, Text("StadiumCount"));

			// The drink button offers shop or ad. Taking the ad equips the drink for the
			// tournament, and a second press gets a different message, so the drink is equipped
			// only once.
			Run("click DrinkBtn");
			Assert.Contains("gui label: " + TextManager.Get("SHOP_OR_AD"), Run("show"));
			Run("gui " + TextManager.Get("SHOP_OR_AD_AD"));
			Assert.True(StoreAssets.IsotonicReadyToUseInTournament());
			Assert.Contains("gui label: " + TextManager.Get("ISOTONIC_EQUIPPED"), Run("show"));
			Run("gui OK");
			Run("click DrinkBtn");
			Assert.Contains("gui label: " + TextManager.Get("Twoja drużyna otrzymała już napoje na ten mecz."), Run("show"));
		}
	}
}
