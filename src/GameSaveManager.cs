using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Keeps the player's save as the JSON of GameSave in a file under persistentDataPath.
/// </summary>
public static class GameSaveManager
{
	private const string fileName = "gameSave.json";

	public static GameSave gameSave;
	public static bool isInit = false;

	private static string filePath
	{
		get { return Path.Combine(Application.persistentDataPath, fileName); }
	}

	public static void loadData()
	{
		if (File.Exists(filePath))
		{
			gameSave = GameSave.parseJSonToGameSave(File.ReadAllText(filePath));
		}
		else
		{
			gameSave = new GameSave();
			gameSave.currentVersion = GameSave.BUNDLE_VERSION;
		}
		isInit = true;
	}

	public static void saveData()
	{
		File.WriteAllText(filePath, GameSave.parseGameSaveToJSon(gameSave));
	}

	/// <summary>
	/// The rate-us prompt never comes back.
	/// </summary>
	public static void neverRemind()
	{
		gameSave.hasShownApptentive = true;
		gameSave.remindMeLater = false;
		saveData();
	}

	/// <summary>
	/// Remind me later: today's date is kept, and GameSave brings the prompt back from it.
	/// </summary>
	public static void getTimeStamp()
	{
		gameSave.remindMeLater = true;
		gameSave.saveStamp = true;
		gameSave.lastDay = DateTime.Now.Day;
		gameSave.lastMonth = DateTime.Now.Month;
		saveData();
	}
}
