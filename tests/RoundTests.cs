/*
 * Plays rounds from the title menu: World.Click("playButton"), two seconds of run time, a tap,
 * then World.Fly or World.Round. The tests check score labels, printed sounds and reports, the
 * saved gameSave.json, pause, the post-game menu buttons, and when the game-over ad or the ad menu
 * shows. Labels are read from the CCText component of a named object.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// Throws NullReferenceException when no object of that name exists.
	/// </summary>
	private static string label(string name)
	{
		return Host.Find(name).GetComponent<CCText>().Text;
	}

	private static GameObject anyObstacle()
	{
		return Host.Find("ObstacleSmall") ?? Host.Find("ObstacleMedium") ?? Host.Find("ObstacleBig");
	}

	[Fact]
	public void ARoundIsPlayedToGameOverAndTheBestIsSaved()
	{
		string data = World.NewDataDir();
		World.ToTitle(null, data);
		World.Click("playButton");
		Assert.Equal("Tap when ready!", Host.Find("readyLabel").GetComponent<CCText>().Text);
		// The hill animation runs at speed 1 while the player waits; pausing sets it to 0.
		Assert.Equal(1, Host.Find("hillAnimation").GetComponent<Animation>()["Hill_Anim"].speed);
		Host.Run(2);
		Host.Tap();
		Assert.Null(Host.Find("ReadyOverlay"));
		World.Fly(8);
		Assert.Equal("4", label("scoreLabel"));
		Assert.Contains("Play enginerev2", World.Printed());

		Host.Run(4);
		string printed = World.Printed();
		Assert.Contains("Play planecrash_AM", printed);
		Assert.Contains("ReportScore 4 YOUR_LEADERBOARD_ID", printed);
		Assert.Equal("4", label("scoreLabel"));
		Assert.Equal("4", label("bestScoreLabel"));
		// The best score is written to gameSave.json in the data directory given to ToTitle.
		Assert.Contains("\"score\": 4", File.ReadAllText(Path.Combine(data, "gameSave.json")));
		Assert.DoesNotContain("Exception", printed);

		// A new round on the same data directory starts at 0 but loads 4 as the best.
		World.ToTitle(null, data);
		World.Round();
		Assert.Equal("0", label("scoreLabel"));
		Assert.Equal("4", label("bestScoreLabel"));
	}

	[Fact]
	public void EachObstaclePassedAddsAPoint()
	{
		World.ToTitle();
		World.Click("playButton");
		Host.Run(2);
		Host.Tap();
		World.Fly(2);
		// Before the first point the label text is null, not "0".
		Assert.Null(Host.Find("scoreLabel").GetComponent<CCText>().Text);
		// Points arrive between 2.0 and 2.4 seconds of flying, then between 3.6 and 4.0: 2 + 0.4 =
		// 2.4 gives 1, 3.6 still gives 1, and 4.0 gives 2.
		World.Fly(0.4f);
		Assert.Equal("1", label("scoreLabel"));
		World.Fly(1.2f);
		Assert.Equal("1", label("scoreLabel"));
		World.Fly(0.4f);
		Assert.Equal("2", label("scoreLabel"));
	}

	[Fact]
	public void HittingAnObstacleMakesTheCharacterFallThenCrash()
	{
		World.ToTitle();
		World.Click("playButton");
		Host.Run(2);
		Host.Tap();
		// With -400 as the second argument the player hits an obstacle. The engine-trouble sound
		// plays and the animator state is Fall; four seconds later the crash sound plays, with the
		// score still 0.
		World.Fly(2.5f, -400);
		Assert.Contains("Play enginetrouble2", World.Printed());
		Assert.Equal("Fall", Host.Find("ElveDor").GetComponent<Animator>().state);
		Host.Run(4);
		Assert.Contains("Play planecrash_AM", World.Printed());
		Assert.Equal("0", label("scoreLabel"));
	}

	[Fact]
	public void AchievementTiersAreReportedWhileSignedIn()
	{
		World.Launch();
		// A call made right after launch reports nothing; the scores below are reported only after
		// Host.Run(6).
		AchievementManager.updateScore(100);
		Assert.DoesNotContain("ReportProgress", World.Printed());

		Host.Run(6);
		int[] scores = { 4, 5, 9, 10, 20, 50, 100 };
		foreach (int score in scores) AchievementManager.updateScore(score);
		Assert.Equal(0, World.Count("ID_0"));
		Assert.Equal(2, World.Count("ReportProgress YOUR_ACHIEVEMENT_ID_1 100"));
		Assert.Equal(1, World.Count("ReportProgress YOUR_ACHIEVEMENT_ID_2 100"));
		Assert.Equal(1, World.Count("ReportProgress YOUR_ACHIEVEMENT_ID_3 100"));
		Assert.Equal(1, World.Count("ReportProgress YOUR_ACHIEVEMENT_ID_4 100"));
		Assert.Equal(1, World.Count("ReportProgress YOUR_ACHIEVEMENT_ID_5 100"));
	}

	[Fact]
	public void MutedTheEngineStillStopsAndTheRoundStillEnds()
	{
		World.ToTitle();
		World.Click("playButton");
		Host.Run(2);
		Host.Tap();
		// Reads Player's private field engineLoopAudio by reflection, so renaming that field
		// breaks this test.
		FieldInfo engineLoop = typeof(Player).GetField("engineLoopAudio", BindingFlags.NonPublic | BindingFlags.Instance);
		AudioSource engine = (AudioSource)engineLoop.GetValue(Host.Find("Player").GetComponent<Player>());
		// Muting before the crash must still stop the engine loop and still bring up the post-game
		// menu.
		AudioManager.instance.toggleMute();
		Host.Run(4);
		Assert.False(engine.isPlaying);
		Assert.NotNull(Host.Find("PostGameMenu"));
	}

	[Fact]
	public void PauseStopsTheRoundAndASecondPressGoesOn()
	{
		World.ToTitle();
		World.Click("playButton");
		Host.Run(2);
		Host.Tap();
		World.Fly(1.5f);
		// While paused, two seconds change neither the player's height nor the obstacle's x; a
		// second press resumes both and restores the hill animation's speed.
		World.Click("pauseButton");
		float y = World.PlayerY();
		float x = anyObstacle().transform.position.x;
		Host.Run(2);
		Assert.Equal(y, World.PlayerY());
		Assert.Equal(x, anyObstacle().transform.position.x);
		Assert.Equal(0, Host.Find("hillAnimation").GetComponent<Animation>()["Hill_Anim"].speed);

		World.Click("pauseButton");
		Host.Run(0.2f);
		Assert.NotEqual(y, World.PlayerY());
		Assert.True(anyObstacle().transform.position.x < x);
		Assert.Equal(1, Host.Find("hillAnimation").GetComponent<Animation>()["Hill_Anim"].speed);
	}

	[Fact]
	public void PostGameMenuPlaysAgainGoesToTheMenuOrTheShop()
	{
		World.ToTitle();
		World.Round();
		GameObject player = Host.Find("Player");
		// Four seconds of flying gives 2 points, as in EachObstaclePassedAddsAPoint; Play Again
		// keeps the same Player object, while Main Menu removes it.
		World.Round("playAgainButton", 4);
		Assert.Equal("2", label("scoreLabel"));
		Assert.Same(player, Host.Find("Player"));

		World.Click("mainMenuButton");
		Assert.Null(Host.Find("PostGameMenu"));
		Assert.Null(Host.Find("Player"));
		Assert.Contains("TitleMenu(Clone)/playButton [on]", Host.Look());

		World.Round();
		World.Click("shopButton");
		Assert.NotNull(Host.Find("ShopMenu"));
		Assert.Null(Host.Find("PostGameMenu"));
	}

	[Fact]
	public void TheGameOverAdShowsFirstThenEveryFewGames()
	{
		string data = World.NewDataDir();
		World.ToTitle(null, data);
		World.Round();
		// The ad shows in game 1, not in games 2 to 5, and again in game 6; the saved flag is
		// written after the first showing.
		Assert.Equal(1, World.Count("Ad shown Game Over"));
		Assert.Contains("\"hasShownAdInGameOverZone\": true", File.ReadAllText(Path.Combine(data, "gameSave.json")));
		for (int game = 2; game <= 5; game++)
		{
			World.Click("mainMenuButton");
			World.Round();
		}
		Assert.Equal(1, World.Count("Ad shown Game Over"));
		World.Click("mainMenuButton");
		World.Round();
		Assert.Equal(2, World.Count("Ad shown Game Over"));
		Assert.Null(Host.Find("AdMenu"));
	}

	[Fact]
	public void WithNoGameOverAdReadyTheAdMenuShows()
	{
		// The title's ad menu is closed first, so the menu checked after the round is the
		// game-over one.
		World.ToTitle(null, null, true);
		World.Click("closeButton");
		World.Round();
		Assert.Contains("Flurry Game Over ADzone Failed", World.Printed());
		World.Click("closeButton");
		Assert.Null(Host.Find("AdMenu"));
		Assert.NotNull(Host.Find("PostGameMenu"));

		World.ToTitle(null, null, true);
		World.Click("closeButton");
		World.Round();
		World.Click("goToShopButton");
		Assert.Null(Host.Find("AdMenu"));
		Assert.NotNull(Host.Find("ShopMenu"));
	}

	[Fact]
	public void WithAdsRemovedNoGameOverAdShows()
	{
		World.ToTitle();
		// The flag is set on the loaded save in memory before the round starts.
		GameSaveManager.gameSave.hasRemovedAds = true;
		World.Round();
		Assert.DoesNotContain("Ad shown Game Over", World.Printed());
		Assert.Null(Host.Find("AdMenu"));
		Assert.NotNull(Host.Find("PostGameMenu"));
	}
}
