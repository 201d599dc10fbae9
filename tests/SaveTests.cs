/*
 * Covers the rate prompt that follows a good game, and how GameSave parses and writes JSON. The
 * flow tests play to the first prompt with toFirstDialog, using a fresh data directory each time,
 * and then read gameSave.json. The parse tests build JSON with save() and check how the version
 * and the reminder date reset hasShownApptentive and remindMeLater.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	private static string saved(string data)
	{
		return File.ReadAllText(Path.Combine(data, "gameSave.json"));
	}

	private static bool postGameMenuEnabled()
	{
		// The post-game menu counts as usable once its Play Again button is marked [on] in
		// Host.Look.
		return Host.Look().Contains("PostGameMenu(Clone)/playAgainButton [on]");
	}

	/// <summary>The first game over with a score over 20, up to the first rate-us dialog.</summary>
	private static string toFirstDialog()
	{
		string data = World.NewDataDir();
		World.ToTitle(null, data);
		World.Round("playButton", 40);
		Assert.Contains("Flurry Rate us displayed", World.Printed());
		Assert.NotNull(Host.Find("RateUs1"));
		Assert.Null(Host.Find("PostGameMenu"));
		return data;
	}

	[Fact]
	public void ThePromptAsksAfterAGoodGameAndCanRemindLater()
	{
		string data = toFirstDialog();
		// Yes and then the reminder button close both dialogs and save remindMeLater true with
		// today's day. The next round of the same length, played in the same session, shows no
		// prompt.
		World.Click("yesButton");
		Assert.Contains("Flurry Rate us positive", World.Printed());
		Assert.Null(Host.Find("RateUs1"));
		World.Click("reminderButton");
		Assert.Null(Host.Find("RateUs2"));
		Assert.True(postGameMenuEnabled());
		Assert.Contains("\"remindMeLater\": true", saved(data));
		Assert.Contains("\"day\": " + DateTime.Now.Day, saved(data));

		World.Click("mainMenuButton");
		World.Round("playButton", 40);
		Assert.Null(Host.Find("RateUs1"));
	}

	[Fact]
	public void EveryWayOutOfThePromptReturnsToThePostGameMenu()
	{
		// Each way is a sequence of button clicks made from the first dialog; every way must leave
		// the post-game menu usable, hasShownApptentive true and remindMeLater false.
		string[][] ways =
		{
			new[] { "closeButton" },
			new[] { "yesButton", "yesButton" },
			new[] { "yesButton", "noButton" },
			new[] { "noButton", "yesButton" },
			new[] { "noButton", "noButton" },
		};
		// Collects the printed text of every way, so the asserts after the loop cover all five
		// ways together.
		string printed = "";
		foreach (string[] way in ways)
		{
			string data = toFirstDialog();
			foreach (string button in way) World.Click(button);
			Assert.True(postGameMenuEnabled(), string.Join(" ", way));
			Assert.Contains("\"hasShownApptentive\": true", saved(data));
			Assert.Contains("\"remindMeLater\": false", saved(data));
			printed += World.Printed();
		}
		Assert.Contains("Flurry Rate us success", printed);
		Assert.Contains("OpenURL http://links.example/app-store", printed);
		Assert.Contains("Flurry Rate us negative", printed);
		Assert.Contains("Flurry Rate us Contact us", printed);
		Assert.Contains("OpenURL mailto:support@gamestudio.example", printed);
	}

	[Fact]
	public void TheSaveHoldsAcrossRestartsAfterARemindLater()
	{
		string data = toFirstDialog();
		World.Click("yesButton");
		World.Click("reminderButton");

		World.ToTitle(null, data);
		// After a restart a longer round shows no prompt and raises the best score to 24.
		World.Round("playButton", 44);
		Assert.Null(Host.Find("RateUs1"));
		Assert.Equal("24", Host.Find("bestScoreLabel").GetComponent<CCText>().Text);

		World.ToTitle(null, data);
		Assert.DoesNotContain("Exception", World.Printed());
		Assert.Contains("TitleMenu(Clone)/playButton [on]", Host.Look());
		GameSave save = GameSaveManager.gameSave;
		Assert.Equal(24, save.score);
		Assert.True(save.hasShownApptentive);
		Assert.True(save.remindMeLater);
		Assert.True(save.hasShownAdInTitleMenu);
		Assert.True(save.hasShownAdInGameOverZone);
		Assert.Equal(GameSave.BUNDLE_VERSION, save.currentVersion);
	}

	/// <summary>
	/// Builds a save with score 3 and ads removed; a null version leaves out the bundleVersion key.
	/// </summary>
	private static string save(string version, bool remindMeLater, int day, int month)
	{
		string json = "{\"score\": 3, \"hasRemovedAds\": true, \"hasShownApptentive\": true, \"hasShownAdInTitleMenu\": true, "
			+ "\"hasShownAdInGameOverZone\": false, \"hasShownAdInVideoLoadZone\": true, \"remindMeLater\": " + (remindMeLater ? "true" : "false")
			+ ", \"day\": " + day + ", \"month\": " + month;
		return json + (version == null ? "}" : ", \"bundleVersion\": \"" + version + "\"}");
	}

	[Fact]
	public void AChangedOrMissingVersionAsksForARatingAgain()
	{
		int day = DateTime.Now.Day, month = DateTime.Now.Month;
		Assert.True(GameSave.parseJSonToGameSave(save(GameSave.BUNDLE_VERSION, false, day, month)).hasShownApptentive);
		// A different version clears hasShownApptentive and takes BUNDLE_VERSION as currentVersion
		// while keeping the other fields; a missing version also clears the flag.
		GameSave changed = GameSave.parseJSonToGameSave(save("1.0.0", false, day, month));
		Assert.False(changed.hasShownApptentive);
		Assert.Equal(GameSave.BUNDLE_VERSION, changed.currentVersion);
		Assert.True(changed.hasRemovedAds);
		Assert.Equal(3, changed.score);
		Assert.False(GameSave.parseJSonToGameSave(save(null, false, day, month)).hasShownApptentive);
	}

	[Fact]
	public void AReminderAsksAgainAfterSevenDaysOrInAnotherMonth()
	{
		int day = DateTime.Now.Day, month = DateTime.Now.Month;
		// Seven days back still counts as within the reminder; eight days back clears
		// hasShownApptentive but keeps remindMeLater. The day > 8 guard keeps day - 8 at 1 or
		// more.
		GameSave within = GameSave.parseJSonToGameSave(save(GameSave.BUNDLE_VERSION, true, day - 7, month));
		Assert.True(within.hasShownApptentive);
		Assert.True(within.remindMeLater);
		if (day > 8)
		{
			GameSave after = GameSave.parseJSonToGameSave(save(GameSave.BUNDLE_VERSION, true, day - 8, month));
			Assert.False(after.hasShownApptentive);
			Assert.True(after.remindMeLater);
		}
		// month % 12 + 1 is the next month, with December (12) wrapping to 1; a different month
		// clears both flags.
		GameSave otherMonth = GameSave.parseJSonToGameSave(save(GameSave.BUNDLE_VERSION, true, day, month % 12 + 1));
		Assert.False(otherMonth.hasShownApptentive);
		Assert.False(otherMonth.remindMeLater);

		// Without the remindMeLater key an eight-day-old date changes nothing: remindMeLater is
		// false and hasShownApptentive stays true.
		string noReminderKey = save(GameSave.BUNDLE_VERSION, true, day - 8, month).Replace("\"remindMeLater\": true, ", "");
		GameSave noKey = GameSave.parseJSonToGameSave(noReminderKey);
		Assert.False(noKey.remindMeLater);
		Assert.True(noKey.hasShownApptentive);
	}

	[Fact]
	public void APendingReminderKeepsItsDateThroughALoadAndASave()
	{
		// A save dated day 2 of this month keeps remindMeLater and lastDay 2 after
		// parseGameSaveToJSon and a second parse.
		GameSave loaded = GameSave.parseJSonToGameSave(save(GameSave.BUNDLE_VERSION, true, 2, DateTime.Now.Month));
		GameSave again = GameSave.parseJSonToGameSave(GameSave.parseGameSaveToJSon(loaded));
		Assert.True(again.remindMeLater);
		Assert.Equal(2, again.lastDay);
	}
}
