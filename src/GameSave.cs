/*
 * Converts the player's save between a GameSave object and a JSON string with System.Json. Parsing
 * reads the score and flags and keeps an optional day and month stamp. It then uses the stored
 * bundle version and the reminder date to decide whether to clear hasShownApptentive so the prompt
 * can come back. Serializing writes every field back, stamps the running bundle version, and adds
 * day and month only when saveStamp is set.
 */
using UnityEngine;
using System;
using System.Json;

public class GameSave
{
	public const string BUNDLE_VERSION = "1.0.29";

	/// <summary>
	/// Days past the stored day, within the same month, before a pending reminder clears
	/// hasShownApptentive.
	/// </summary>
	private const uint DAYS_TO_REMIND = 7;

	public int score;
	public bool hasRemovedAds;
	public bool hasShownApptentive;
	public bool hasShownAdInTitleMenu;
	public bool hasShownAdInGameOverZone;
	public bool hasShownAdInVideoLoadZone;
	public bool remindMeLater;

	//checks update
	public bool saveStamp;
	public int lastDay;
	public int lastMonth;
	public string currentVersion;

	/// <summary>
	/// remindMeLater is optional and defaults to false. The day and month keys are kept when present,
	/// and they bring the prompt back only when a reminder is pending.
	/// </summary>
	public static GameSave parseJSonToGameSave(string json)
	{
		GameSave gameSave = new GameSave();

		JsonObject obj = JsonValue.Parse(json) as JsonObject;

		// These keys are required: a missing key or text that cannot be parsed throws, so one
		// damaged value fails the whole load.
		gameSave.score = int.Parse(obj["score"].ToString());
		gameSave.hasRemovedAds = bool.Parse(obj["hasRemovedAds"].ToString());
		gameSave.hasShownApptentive = bool.Parse(obj["hasShownApptentive"].ToString());
		gameSave.hasShownAdInTitleMenu = bool.Parse(obj["hasShownAdInTitleMenu"].ToString());
		gameSave.hasShownAdInGameOverZone = bool.Parse(obj["hasShownAdInGameOverZone"].ToString());
		gameSave.hasShownAdInVideoLoadZone = bool.Parse(obj["hasShownAdInVideoLoadZone"].ToString());
		if (obj.ContainsKey("remindMeLater")) gameSave.remindMeLater = bool.Parse(obj["remindMeLater"].ToString());
		else gameSave.remindMeLater = false;
		// The reminder's date is kept, so that the next save writes it again.
		gameSave.saveStamp = obj.ContainsKey("day");
		if (gameSave.saveStamp)
		{
			// Month is read on the rule that it is stored together with day, as
			// parseGameSaveToJSon writes them.
			gameSave.lastDay = int.Parse(obj["day"].ToString());
			gameSave.lastMonth = int.Parse(obj["month"].ToString());
		}

		// The loaded object always carries the running version, so the next save records it; the
		// stored value is only compared below.
		gameSave.currentVersion = BUNDLE_VERSION;
		if (obj.ContainsKey("bundleVersion"))
		{
			Debug.Log("bundle version = " + (string)obj["bundleVersion"]);
			if ((string)obj["bundleVersion"] != gameSave.currentVersion)
			{
				//VERSION UPDATED
				gameSave.hasShownApptentive = false;
				Debug.Log("old version detected");
				// Returning here skips the reminder check, so after any version change the flag is
				// cleared whatever the reminder date.
				return gameSave;
			}
		}
		else
		{
			//NO VERSION
			gameSave.hasShownApptentive = false;
			Debug.Log("no version detected");
			return gameSave;
		}


		// Reached only when the stored version equals BUNDLE_VERSION.
		if (gameSave.remindMeLater)
		{
			// A pending reminder needs day and month in the JSON, since they are read here without
			// a check.
			int day = int.Parse(obj["day"].ToString());
			int month = int.Parse(obj["month"].ToString());
			
			// Any change of month ends the reminder and clears both flags. A stamp of day 28 in
			// month 3, checked on 2 April, clears them.
			if (DateTime.Now.Month != month)
			{
				gameSave.hasShownApptentive = false;
				gameSave.remindMeLater = false;
			}
			else if (DateTime.Now.Day > (day + DAYS_TO_REMIND))
			{
				// Same month: with day 3 stored, the flag clears from day 11 on, since 11 > 3 + 7,
				// while remindMeLater stays set.
				gameSave.hasShownApptentive = false;
			}
		}

		Debug.Log(gameSave.hasShownApptentive);
		return gameSave;
	}

	public static string parseGameSaveToJSon(GameSave gameSave)
	{
		JsonObject saveJSon = new JsonObject();

		// Keys match those read by parseJSonToGameSave, so a saved string loads back;
		// remindMeLater and bundleVersion are always written.
		saveJSon.Add("score", gameSave.score);
		saveJSon.Add("hasRemovedAds", gameSave.hasRemovedAds);
		saveJSon.Add("hasShownApptentive", gameSave.hasShownApptentive);
		saveJSon.Add("hasShownAdInTitleMenu", gameSave.hasShownAdInTitleMenu);
		saveJSon.Add("hasShownAdInGameOverZone", gameSave.hasShownAdInGameOverZone);
		saveJSon.Add("hasShownAdInVideoLoadZone", gameSave.hasShownAdInVideoLoadZone);
		saveJSon.Add("remindMeLater", gameSave.remindMeLater);
		saveJSon.Add("bundleVersion", gameSave.currentVersion);
		// Parsing sets saveStamp only when the loaded JSON had a day key, so the stamp is kept
		// across loads but never created here.
		if (gameSave.saveStamp)
		{
			saveJSon.Add("day", gameSave.lastDay);
			saveJSon.Add("month", gameSave.lastMonth);
		}

		return saveJSon.ToString();
	}
}
