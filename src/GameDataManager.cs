/*
 * Loads tunable game settings from a remote JSON text file and exposes them through a lazily
 * created singleton component. These settings cover physics values, obstacle timing, ad frequency,
 * cross-promotion and contact fields. With a connection, loadData starts a coroutine that
 * downloads and parses the file, giving up after about 2.5 seconds of frame time; without one it
 * falls back to GameData.retrieveDefaultGameData. Each outcome sets _gameData, parsed or default,
 * before onDataLoadComplete or onDataLoadFailed fires, so handlers can read gameData. Subscribe
 * before calling loadData, because the offline branch raises onDataLoadComplete synchronously.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Json;

public class GameDataManager: MonoBehaviour
{
	/// <summary>
	/// Source of the JSON settings, requested once per loadData call that finds a connection.
	/// </summary>
	private const string url = "https://game-config.example/update.txt";
	/// <summary>
	/// Backing field for instance; it stays null until the first access creates the host object.
	/// </summary>
	private static GameDataManager _instance;
	private GameData _gameData;
	
	public event Action onDataLoadComplete;
	public event Action onDataLoadFailed;
	
	/**
 	 * Public interface
 	 */

 	public static GameDataManager instance {
 		get {
 			// The first access creates a GameObject named GameDataManager and adds this component
 			// to it, so the download coroutine has a MonoBehaviour to run on.
 			if (_instance == null)
 			{
 				_instance = new GameObject("GameDataManager").AddComponent<GameDataManager>();
 			}
 			return _instance;
 		}
 	}
	
	public void loadData()
	{
		// Util.HasInternet chooses between downloading and the built-in defaults; the offline
		// branch reports completion, not failure.
		if (Util.HasInternet ()) {
			StartCoroutine(loadDataCoroutine());
		} else {
			_gameData = GameData.retrieveDefaultGameData();
			if (onDataLoadComplete != null) {
				onDataLoadComplete();
			}
		}

	}
	
	/// <summary>
	/// Installs the defaults without raising either event, so no listener is notified.
	/// </summary>
	public void loadDefaultGameData()
	{
		_gameData = GameData.retrieveDefaultGameData();
	}
	
	private IEnumerator loadDataCoroutine()
	{		
		WWW www = new WWW(url);
		// time sums frame deltas while the request runs; once it passes 2.5 the request is
		// disposed and the failure path installs the defaults.
		float time = 0;
		while (!www.isDone) {
			time += Time.deltaTime;
			if (time > 2.5f) {
				www.Dispose();
				onDownloadFailed();
				yield break;
			} else {
				// Waits roughly one frame's duration before checking isDone again.
				yield return new WaitForSeconds(Time.deltaTime);
			}

		}
		
		if (www != null) {
			// Any exception from parsing is caught here and sent to the failure path. Causes
			// include malformed JSON, a missing key, an unparsable number or a wrong cast. Because
			// parseGameData assigns only on return, _gameData never holds a partly filled object.
			try {
				_gameData = parseGameData(www.text);
				if (onDataLoadComplete != null) {
					onDataLoadComplete();
				}
			} catch (Exception e) {
				Debug.Log ("GameData download failed: " + e.ToString());
				onDownloadFailed();
			}
			// Disposed after both a successful parse and a parse failure.
			www.Dispose();
		} else {
			onDownloadFailed();
		}
	}
	
	/**
 	* Private
 	*/
	
	private void onDownloadFailed()
	{
		// Shared failure path for timeout and parse errors; the defaults are assigned before
		// onDataLoadFailed fires, so handlers can still read gameData.
		Debug.Log ("COULDN'T DOWNLOAD GAME DATA");
		_gameData = GameData.retrieveDefaultGameData();
		if (onDataLoadFailed != null) {
			onDataLoadFailed();
		}
	}
	
	/// <summary>
	/// Builds a GameData from the JSON text; if a key is missing or has the wrong kind of value, an
	/// exception propagates to the coroutine's catch.
	/// </summary>
	private GameData parseGameData(string json)
	{
		GameData gameData = new GameData();
		JsonObject jsonObject = JsonValue.Parse(json) as JsonObject;

		// The cross-promotion key is assembled as crossPromotionLink plus Android, giving
		// crossPromotionLinkAndroid.
		string	xPromoLink = "crossPromotionLink";
		xPromoLink +=  "Android";

		// Floats parse with the invariant culture, so a value like 9.81 reads the same on devices
		// whose locale uses a comma as decimal separator.
		gameData.gravity = float.Parse(jsonObject["gravity"].ToString(), CultureInfo.InvariantCulture);
		gameData.bouncePower = float.Parse(jsonObject["bouncePower"].ToString(), CultureInfo.InvariantCulture);
		gameData.fallSpeedX = float.Parse(jsonObject["fallSpeedX"].ToString(), CultureInfo.InvariantCulture);
		gameData.fallSpeedY = float.Parse(jsonObject["fallSpeedY"].ToString(), CultureInfo.InvariantCulture);
		gameData.obstacleSpeed = float.Parse(jsonObject["obstacleSpeed"].ToString(), CultureInfo.InvariantCulture);
		gameData.obstacleStartTime = float.Parse (jsonObject["obstacleStartTime"].ToString (), CultureInfo.InvariantCulture);
		gameData.obstacleTime = float.Parse(jsonObject["obstacleTime"].ToString(), CultureInfo.InvariantCulture);
		
		// Booleans and the two strings below are read through JsonValue's explicit conversions
		// rather than by parsing text.
		gameData.showAdInTitleMenuZone = (bool)jsonObject["showAdInTitleMenuZone"];
		gameData.showAdInGameOverZone = (bool)jsonObject["showAdInGameOverZone"];
		gameData.showAdInVideoLoadZone = (bool)jsonObject["showAdInVideoLoadZone"];
		
		// Game counts before the first ad and between ads, per zone; these ints parse with the
		// current culture.
		gameData.gamesBeforeFirstAdInTitleMenuZone = int.Parse(jsonObject["gamesBeforeFirstAdInTitleMenuZone"].ToString());
		gameData.gamesPerAdInTitleMenuZone = int.Parse(jsonObject["gamesPerAdInTitleMenuZone"].ToString());
		gameData.gamesBeforeFirstAdInGameOverZone = int.Parse(jsonObject["gamesBeforeFirstAdInGameOverZone"].ToString());
		gameData.gamesPerAdInGameOverZone = int.Parse(jsonObject["gamesPerAdInGameOverZone"].ToString());
		
		gameData.videosBeforeFirstAdInVideoLoadZone = int.Parse(jsonObject["videosBeforeFirstAdInVideoLoadZone"].ToString());
		gameData.videosPerAdInVideoLoadZone = int.Parse(jsonObject["videosPerAdInVideoLoadZone"].ToString());
		
		// Field and key names differ here: showIntitialBanner comes from showCrossPromotion, and
		// contactEmail comes from beanContactEmail.
		gameData.showIntitialBanner = (bool)jsonObject["showCrossPromotion"];
		gameData.initialBannerLink = (string)jsonObject[xPromoLink];
		gameData.contactEmail = (string)jsonObject["beanContactEmail"];
		return gameData;
	}
	
	/// <summary>
	/// Null until a load path or loadDefaultGameData assigns it; ObstacleManager reads it during
	/// play.
	/// </summary>
	public GameData gameData {
		get { return _gameData;}
	}
}
