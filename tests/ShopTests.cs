/*
 * Exercises the shop menu through World's launch-and-click helpers, checking the on-screen
 * message, the Flurry and billing printouts and the saved game for buying and restoring. toShop
 * relaunches the game every time, and World.Launch sets the game's static fields back before each
 * launch. A live TestServer stands for being online; a null server launches with no server URL,
 * which the game treats as offline.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
	private static string message()
	{
		return Host.Find("message").GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>
	/// A null server passes a null URL to ToTitle. A data directory can be passed in so that a
	/// later relaunch reads the same save.
	/// </summary>
	private static void toShop(TestServer server, string data = null)
	{
		World.ToTitle(server == null ? null : server.url, data);
		World.Click("shopButton");
		Assert.Contains("Flurry Shop Opened", World.Printed());
		Assert.Contains("ANDROID BILLING SUPPORTED", World.Printed());
	}

	[Fact]
	public void BuyingUnpaidFailsAndTheBackKeyWaitsForOK()
	{
		using (TestServer server = new TestServer())
		{
			toShop(server);
			World.Click("buyButton");
			Assert.Contains("LoadingOverlay(Clone)/loadingLabel: LOADING", Host.Look());
			// The LOADING overlay covers the wait for the request. One second of game time lets
			// the request fail and the overlay close.
			Host.Run(1);
			Assert.Null(Host.Find("LoadingOverlay"));
			Assert.Equal("PURCHASE FAILED. IF YOU HAVE ALREADY PURCHASED THIS ITEM, TAP ON RESTORE PURCHASES.", message());
			Assert.Contains("Flurry Purchase Failed", World.Printed());
			// The OK message sits over the shop, so the buy button beneath it can't be pressed and
			// the back key does nothing. Only after OK does back leave the shop.
			Assert.False(Host.Press("buyButton"));
			Host.Back();
			Assert.NotNull(Host.Find("ShopMenu"));

			World.Click("okButton");
			Assert.Null(Host.Find("OKMessageOverlay"));
			Assert.Contains("ShopMenu(Clone)/buyButton [on]", Host.Look());
			Host.Back();
			Assert.Null(Host.Find("ShopMenu"));
			Assert.Contains("TitleMenu(Clone)/shopButton [on]", Host.Look());
		}
	}

	[Fact]
	public void OfflineBuyAndRestoreFindNoConnection()
	{
		toShop(null);
		foreach (string button in new[] { "buyButton", "restoreButton" })
		{
			World.Click(button);
			Assert.Equal("NO INTERNET CONNECTION", message());
			// With no connection, the back button is blocked under the message too, and OK brings
			// back that same shop button.
			Assert.False(Host.Press("backButton"));
			World.Click("okButton");
			Assert.Contains("ShopMenu(Clone)/" + button + " [on]", Host.Look());
		}
		World.Click("backButton");
		Assert.Null(Host.Find("ShopMenu"));
	}

	[Fact]
	public void RestoringUnpaidFindsNothing()
	{
		using (TestServer server = new TestServer())
		{
			toShop(server);
			World.Click("restoreButton");
			Host.Run(1);
			Assert.Equal("NO PRODUCT TO RESTORE", message());
			World.Click("okButton");
			Assert.NotNull(Host.Find("ShopMenu"));
			// Finding nothing to restore must leave the save flag false.
			Assert.False(GameSaveManager.gameSave.hasRemovedAds);
		}
	}

	[Fact]
	public void APaidPurchaseOrRestoreRemovesTheAdsForGood()
	{
		using (TestServer server = new TestServer())
		{
			string[][] ways = { new[] { "buyButton", "PURCHASE SUCCESS" }, new[] { "restoreButton", "PURCHASES RESTORED" } };
			foreach (string[] way in ways)
			{
				// A fresh data directory for each way keeps the restore from starting with the
				// save the buy already wrote.
				string data = World.NewDataDir();
				toShop(server, data);
				// Set after toShop, which relaunches the game.
				GoogleIAB.paid = true;
				World.Click(way[0]);
				Host.Run(1);
				Assert.Equal(way[1], message());
				World.Click("okButton");
				Assert.Null(Host.Find("ShopMenu"));
				Assert.Null(Host.Find("shopButton"));
				Assert.Contains("\"hasRemovedAds\": true", File.ReadAllText(Path.Combine(data, "gameSave.json")));

				// Relaunching from the same data directory shows the flag was saved. The shop
				// button stays hidden, and after a round Bean TV opens with no ad printed.
				World.ToTitle(server.url, data);
				Assert.Null(Host.Find("shopButton"));
				World.Round();
				World.Click("mainMenuButton");
				World.Click("beanTVButton");
				Assert.DoesNotContain("Ad shown", World.Printed());
			}
		}
	}
}
