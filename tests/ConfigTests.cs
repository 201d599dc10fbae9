/*
 * Serves a config at /update.txt from a local TestServer, built by World.Config from key:value
 * entries, and checks that the game follows it. Each test reaches the title with World.ToTitle,
 * passing the server's URL when there is one. It then drives the game with World.Click, Host.Tap,
 * Host.Back and Host.Run. Results are read from the printed log through World.Printed, from
 * objects found by Host.Find, and from the [on] or [off] button marks in Host.Look.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class ConfigTests
{
	/// <summary>
	/// Returns a server that answers only /update.txt; the caller disposes it through using.
	/// </summary>
	private static TestServer configServer(params string[] config)
	{
		TestServer server = new TestServer();
		server.Add("/update.txt", World.Config(config));
		return server;
	}

	[Fact]
	public void TheGamePlaysByTheServedConfig()
	{
		// A device whose decimal separator is a comma reads the fractions of the config the same.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// gravity 0 keeps the player at height 0 for the check at the end; obstacleSpeed 1000 sets
		// the distance an obstacle covers per unit of run time.
		using (TestServer server = configServer("obstacleStartTime:0.2", "obstacleTime:0.5", "obstacleSpeed:1000", "gravity:0", "showAdInGameOverZone:false"))
		{
			World.ToTitle(server.url);
			string printed = World.Printed();
			Assert.Contains("HeyzapAds start", printed);
			Assert.Contains("Flurry session", printed);
			Assert.Contains("OneSignal init", printed);
			Assert.DoesNotContain("COULDN'T DOWNLOAD GAME DATA", printed);
			Assert.Equal(1000, GameDataManager.instance.gameData.obstacleSpeed);

			World.Click("playButton");
			Host.Run(2);
			Host.Tap();
			Host.Run(0.1f);
			// A tenth of a second after the tap no obstacle exists yet; after 0.3 one does, so the
			// 0.2 start time was read with a dot despite the comma culture.
			Assert.Null(Host.Find("ObstacleSmall") ?? Host.Find("ObstacleMedium") ?? Host.Find("ObstacleBig"));
			Host.Run(0.2f);
			GameObject obstacle = Host.Find("ObstacleSmall") ?? Host.Find("ObstacleMedium") ?? Host.Find("ObstacleBig");
			float x = obstacle.transform.position.x;
			Host.Run(0.1f);
			// At speed 1000, Run(0.1f) moves the obstacle 1000 × 0.1 = 100 to the left, compared
			// to two decimal places.
			Assert.Equal(x - 100, obstacle.transform.position.x, 2);
			Assert.Equal(0, World.PlayerY());
		}
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void AFailedDownloadOrAMissingKeyKeepsTheDefaults()
	{
		// null serves nothing at all; the Replace turns every 1500 in a served file into 900, so a
		// gravity still at 1500 shows that no value from that file was taken.
		string[] servedFiles = { null, World.Config("beanContactEmail"), "not json" };
		foreach (string file in servedFiles)
		{
			using (TestServer server = new TestServer())
			{
				if (file != null) server.Add("/update.txt", file.Replace("1500", "900"));
				World.ToTitle(server.url);
				Assert.Contains("COULDN'T DOWNLOAD GAME DATA", World.Printed());
				Assert.Equal(1500, GameDataManager.instance.gameData.gravity);
				Assert.Equal("support@gamestudio.example", GameDataManager.instance.gameData.contactEmail);
				// Even after a failed download, the title menu ends up usable.
				Assert.Contains("TitleMenu(Clone)/playButton [on]", Host.Look());
			}
		}
	}

	[Fact]
	public void TheBannerShowsWithTheMenusAndOpensItsLink()
	{
		using (TestServer server = configServer("showCrossPromotion:true", "crossPromotionLinkAndroid:\"http://promo.example/\""))
		{
			World.ToTitle(server.url);
			Assert.NotNull(Host.Find("bannerAD"));
			// With the banner shown the title menu sits at y 25; the same value is checked again
			// after a return from a round.
			Assert.Equal(25, Host.Find("TitleMenu").transform.position.y);
			World.Click("trigger");
			Assert.Contains("OpenURL http://promo.example/", World.Printed());

			// After a round the banner is present, Play Again hides it, Main Menu brings it back,
			// and Shop and TV hide it again.
			World.Round();
			Assert.NotNull(Host.Find("bannerAD"));
			World.Click("playAgainButton");
			Assert.Null(Host.Find("bannerAD"));
			Host.Run(2);
			Host.Tap();
			Host.Run(4);
			World.Click("mainMenuButton");
			Assert.NotNull(Host.Find("bannerAD"));
			Assert.Equal(25, Host.Find("TitleMenu").transform.position.y);
			foreach (string button in new[] { "shopButton", "beanTVButton" })
			{
				World.Click(button);
				Assert.Null(Host.Find("bannerAD"));
				World.Click("backButton");
			}
		}
		// Without a link entry in the config, the trigger opens nothing.
		using (TestServer server = configServer("showCrossPromotion:true"))
		{
			World.ToTitle(server.url);
			World.Click("trigger");
			Assert.DoesNotContain("OpenURL", World.Printed());
		}
	}

	[Fact]
	public void TheTitleMenuOpensMoreAppsAndAsksBeforeQuitting()
	{
		World.ToTitle();
		World.Click("moreAppsButton");
		Assert.Contains("OpenURL http://moreapps.example", World.Printed());
		// Back on the title asks a yes/no question and disables the title buttons until it is
		// answered; No closes it, and Yes sets Host.quit.
		Host.Back();
		Assert.Equal("ARE YOU SURE YOU WANT TO QUIT THE APP?", Host.Find("message").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Contains("TitleMenu(Clone)/playButton [off]", Host.Look());
		World.Click("noButton");
		Assert.Null(Host.Find("YesNoMessageOverlay"));
		Assert.Contains("TitleMenu(Clone)/playButton [on]", Host.Look());
		Host.Back();
		World.Click("yesButton");
		Assert.True(Host.quit);
	}

	[Fact]
	public void TheTitleAdFollowsTheFirstAndRepeatCounts()
	{
		using (TestServer server = configServer("gamesBeforeFirstAdInTitleMenuZone:1", "gamesPerAdInTitleMenuZone:2"))
		{
			string data = World.NewDataDir();
			// The same data directory is used on both visits, so the second visit sees the saved
			// game; with a first count of 1 and a repeat count of 2, only the first visit shows
			// the ad.
			World.ToTitle(server.url, data);
			Assert.Contains("Flurry Home ADzone Shown\nAd shown Home Screen", World.Printed());
			World.ToTitle(server.url, data);
			Assert.DoesNotContain("Ad shown Home Screen", World.Printed());
			Assert.Contains("TitleMenu(Clone)/playButton [on]", Host.Look());
		}
		// With a first count of 2, the first visit shows no ad and leaves the saved flag false.
		using (TestServer server = configServer("gamesBeforeFirstAdInTitleMenuZone:2", "gamesPerAdInTitleMenuZone:1"))
		{
			World.ToTitle(server.url);
			Assert.DoesNotContain("Ad shown Home Screen", World.Printed());
			Assert.False(GameSaveManager.gameSave.hasShownAdInTitleMenu);
		}
	}

	[Fact]
	public void WithNoTitleAdReadyTheAdMenuShowsOverTheMenu()
	{
		// With the third argument true, the log shows a failed ad zone, and an ad menu covers the
		// title until it is closed or leads to the shop.
		World.ToTitle(null, null, true);
		Assert.Contains("Flurry Videos ADzone Failed", World.Printed());
		Assert.Contains("TitleMenu(Clone)/playButton [off]", Host.Look());
		World.Click("closeButton");
		Assert.Null(Host.Find("AdMenu"));
		Assert.Contains("TitleMenu(Clone)/playButton [on]", Host.Look());

		World.ToTitle(null, null, true);
		World.Click("goToShopButton");
		Assert.Null(Host.Find("AdMenu"));
		Assert.NotNull(Host.Find("ShopMenu"));
		World.Click("backButton");
		Assert.Contains("TitleMenu(Clone)/playButton [on]", Host.Look());
	}
}
