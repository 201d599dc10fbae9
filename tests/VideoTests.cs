/*
 * Serves a three-video list, thumbnails and update.txt from a TestServer, opens Bean TV and checks
 * when the rewarded ad comes before a movie, the printouts around playback, paging through the
 * list, the thumbnail cache, and what happens offline or when loading fails. Config changes go
 * through World.Config as "key:json value", overriding its defaults.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class VideoTests
{
	private static TestServer videoServer(params string[] config)
	{
		TestServer server = new TestServer();
		string[] items = Enumerable.Range(1, 3).Select(i => "{\"videoId\": \"v" + i + "\", \"videoTitle\": \"Video " + i
			+ "\", \"videoURLMP4\": \"http://media.example/" + i + ".mp4\", \"videoURLMov\": \"http://media.example/" + i
			+ ".mov\", \"thumbnailURL\": \"http://media.example/" + i + ".png\"}").ToArray();
		server.Add("/VideoList.json", "[" + string.Join(", ", items) + "]");
		for (int i = 1; i <= 3; i++) server.Add("/" + i + ".png", "thumbnail " + i);
		server.Add("/update.txt", World.Config(config));
		return server;
	}

	/// <summary>
	/// When noFill is set, a close button has to be clicked at the title before Bean TV opens. The
	/// 0.2 seconds let the list load.
	/// </summary>
	private static void toVideos(TestServer server, string data = null, bool noFill = false)
	{
		World.ToTitle(server.url, data, noFill);
		if (noFill) World.Click("closeButton");
		World.Click("beanTVButton");
		Host.Run(0.2f);
	}

	/// <summary>Presses the n-th item, then waits out an ad's fade and the video.</summary>
	private static void play(int n)
	{
		World.Click("videoItem", n);
		Host.Run(3);
	}

	[Fact]
	public void AVideoPlaysAfterTheRewardedAd()
	{
		using (TestServer server = videoServer())
		{
			toVideos(server);
			Assert.Null(Host.Find("LoadingOverlay"));
			// The ad and the fade to black come first, and the movie does not start until the run
			// below.
			World.Click("videoItem", 2);
			Assert.Contains("Flurry Videos ADzone Shown", World.Printed());
			Assert.Contains("Ad shown VideoTriggered", World.Printed());
			Assert.NotNull(Host.Find("fadeBlack"));
			Assert.DoesNotContain("PlayFullScreenMovie", World.Printed());
			Host.Run(3);
			string printed = World.Printed();
			Assert.Contains("Flurry Video : ", printed);
			// Autorotation is turned on only for the movie, and the screen goes back to portrait
			// afterwards.
			Assert.Contains("Screen orientation AutoRotation\nPlayFullScreenMovie http://media.example/2.mp4\nScreen orientation Portrait", printed);
			Assert.False(Screen.autorotateToLandscapeLeft);
			Assert.Null(Host.Find("fadeBlack"));

			World.Click("backButton");
			Assert.Null(Host.Find("BeanTVMenu"));
			Assert.Contains("TitleMenu(Clone)/beanTVButton [on]", Host.Look());
		}
	}

	[Fact]
	public void TheVideoAdComesFirstThenEveryFewVideos()
	{
		using (TestServer server = videoServer("videosBeforeFirstAdInVideoLoadZone:2", "videosPerAdInVideoLoadZone:3"))
		{
			string data = World.NewDataDir();
			toVideos(server, data);
			// The counts are cumulative ads after each play. With the first ad on the second video
			// and then one every third video, plays 2 and 5 show ads, giving 0,1,1,1,2.
			int[] adsAfter = { 0, 1, 1, 1, 2 };
			for (int video = 0; video < adsAfter.Length; video++)
			{
				play(1);
				Assert.Equal(adsAfter[video], World.Count("Ad shown VideoTriggered"));
				// Every play still plays the movie once, with or without an ad.
				Assert.Equal(video + 1, World.Count("PlayFullScreenMovie http://media.example/1.mp4"));
			}
			Assert.Contains("\"hasShownAdInVideoLoadZone\": true", File.ReadAllText(Path.Combine(data, "gameSave.json")));
		}
	}

	[Fact]
	public void WithNoVideoAdReadyTheAdMenuShows()
	{
		using (TestServer server = videoServer())
		{
			toVideos(server, null, true);
			World.Click("videoItem");
			// With no ad ready, the ad menu appears instead of the movie, and closing it plays the
			// movie.
			Assert.Equal(2, World.Count("Flurry Videos ADzone Failed"));
			Assert.DoesNotContain("PlayFullScreenMovie", World.Printed());
			World.Click("closeButton");
			Assert.Null(Host.Find("AdMenu"));
			Assert.Contains("PlayFullScreenMovie http://media.example/1.mp4", World.Printed());

			// Relaunching tests the ad menu's other button, which leaves Bean TV for the shop.
			toVideos(server, null, true);
			World.Click("videoItem");
			World.Click("goToShopButton");
			Assert.Null(Host.Find("BeanTVMenu"));
			Assert.NotNull(Host.Find("ShopMenu"));
		}
	}

	[Fact]
	public void WithAdsRemovedVideosPlayAtOnce()
	{
		using (TestServer server = videoServer())
		{
			World.ToTitle(server.url);
			// The flag is set on the loaded save without any purchase.
			GameSaveManager.gameSave.hasRemovedAds = true;
			World.Click("beanTVButton");
			Host.Run(0.2f);
			World.Click("videoItem");
			Assert.Contains("PlayFullScreenMovie http://media.example/1.mp4", World.Printed());
			Assert.DoesNotContain("Ad shown VideoTriggered", World.Printed());
		}
	}

	[Fact]
	public void TheListShowsTitlesCachesThumbnailsAndMovesBetweenItems()
	{
		using (TestServer server = videoServer())
		{
			string data = World.NewDataDir();
			// Without this file the server answers 404, so no v3.png gets cached.
			server.files.Remove("/3.png");
			toVideos(server, data);
			Assert.False(File.Exists(Path.Combine(data, "Images", "v3.png")));
			string screen = Host.Look();
			// The first item is the "videoItem" template itself, and later items are clones of it.
			Assert.Contains("/videoItem/title: Video 1\n", screen);
			Assert.Contains("/videoItem(Clone)/title: Video 3\n", screen);
			Assert.Equal("thumbnail 2", File.ReadAllText(Path.Combine(data, "Images", "v2.png")));
			Assert.Null(Host.Find("leftArrowButton"));

			World.Click("rightArrowButton");
			// The arrow hides while the list slides and comes back after the one-second run.
			Assert.Null(Host.Find("rightArrowButton"));
			Host.Run(1);
			World.Click("rightArrowButton");
			Host.Run(1);
			Assert.Null(Host.Find("rightArrowButton"));
			Assert.NotNull(Host.Find("leftArrowButton"));
			// Each page is 750 wide, so the third item sits at -1500. A 300 drag toward the right
			// goes back one page to -750, and -300 goes forward again.
			Assert.Equal(-1500, Host.Find("listHandlerTransform").transform.localPosition.x);
			Host.Drag(300);
			Host.Run(1);
			Assert.Equal(-750, Host.Find("listHandlerTransform").transform.localPosition.x);
			Host.Drag(-300);
			Host.Run(1);
			Assert.Equal(-1500, Host.Find("listHandlerTransform").transform.localPosition.x);

			// On this relaunch the server can't supply /1.png. Just one request for it and the
			// right bytes mean the thumbnail came from the Images folder in the data directory.
			server.files.Remove("/1.png");
			toVideos(server, data);
			Assert.Equal(1, server.requests.Count(path => path == "/1.png"));
			byte[] thumbnail = Host.Find("videoItem").GetComponent<VideoItem>().image.sprite.texture.bytes;
			Assert.Equal("thumbnail 1", System.Text.Encoding.UTF8.GetString(thumbnail));
		}
	}

	[Fact]
	public void OfflineOrAFailedListGoesBackToTheTitleMenu()
	{
		// No server URL, so the NO INTERNET CONNECTION message appears over the loading overlay,
		// and OK returns to the title menu.
		World.ToTitle();
		World.Click("beanTVButton");
		Assert.Contains("LoadingOverlay(Clone)/loadingLabel: LOADING", Host.Look());
		Assert.Equal("NO INTERNET CONNECTION", Host.Find("message").GetComponent<UnityEngine.UI.Text>().text);
		World.Click("okButton");
		Assert.Null(Host.Find("BeanTVMenu"));
		Assert.Null(Host.Find("LoadingOverlay"));
		Assert.Contains("TitleMenu(Clone)/playButton [on]", Host.Look());

		// This server has no files, so every request gets a 404. LOAD FAILED is printed, and the
		// overlay stays up until back is pressed.
		using (TestServer server = new TestServer())
		{
			World.ToTitle(server.url);
			World.Click("beanTVButton");
			Host.Run(1);
			Assert.Contains("LOAD FAILED", World.Printed());
			Assert.NotNull(Host.Find("LoadingOverlay"));
			World.Click("backButton");
			Assert.Null(Host.Find("BeanTVMenu"));
			Assert.Null(Host.Find("LoadingOverlay"));
		}
	}
}
