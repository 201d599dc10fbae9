/*
 * Runs the app's screen flow and each round of play. Awake registers ad display listeners, starts
 * the ad and analytics services and shows a waiting overlay; Start creates the title menu and
 * loads save and game data, and either data outcome leads after five seconds to wired title
 * buttons and an optional Home Screen ad, whose closing calls initTitleMenu. Play builds the
 * player and ElveDor, the ready tap starts obstacles and scoring, and a crash stores the best
 * score and waits for the crash audio before gameOverAD opens the post-game menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	static public string VideoAdZone = "VideoTriggered";
	private TitleMenu titleMenu;
	private AlmostThereOverlay almostThereOverlay;
	private ReadyOverlay readyOverlay;
	private GameHUD gameHUD;
	private ShopMenu shopMenu;
	private PostGameMenu postGameMenu;
	private BeanTVMenu videoMenu;
	private YesNoMessageOverlay yesNoMessageOverlay;

	private Player player;
	private ElveDor elveDor;

	public Background background;
    public ObstacleManager obstacleManager;

	private int score;
	private AdMenu adMenu;
	private OKMessageOverlay okMessageOverlay;

	/// <summary>
	/// Set by onBeanTVButtonClick to the video menu's handler and run by the incentivized ad
	/// listener whenever an incentivized ad hides; it keeps its last value after that menu is
	/// destroyed.
	/// </summary>
	private onAdClosed function;


	public GameObject bannerAD;
	public Vector3 tileMenuPosition;

    private void Awake()
    {
		Debug.Log("FUSE AD SESSION STARTED LISTENER");
		if (bannerAD == null)
		{
			Debug.LogError("Error- Game:Line 41 : bannerAD not added to inspector!");
		}

		// Only the Home Screen tag finishes title setup here, which is the path taken when
		// showTitleMenuAdCoroutine showed that ad; hiding the Game Over ad needs nothing since the
		// post-game menu already exists.
		HZInterstitialAd.AdDisplayListener adListener = delegate (string adState, string adTag)
		{
			if (adState.Equals("hide") && adTag.Equals("Home Screen"))
			{
				initTitleMenu();
			}
		};
		HZInterstitialAd.setDisplayListener(adListener);

		HZIncentivizedAd.AdDisplayListener incentAdListener = delegate (string state, string tag)
		{
			if (state.Equals("hide"))
			{
				if (function != null) function();
			}
		};

		HZIncentivizedAd.setDisplayListener(incentAdListener);

		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZInterstitialAd.fetch("Home Screen");

		SDKHandler.StartFlurry();
		SDKHandler.StartOneSignal();

		almostThereOverlay = UIManager.instantiateAlmostThereOverlay();
		almostThereOverlay.init();

	}

	void Start ()
	{
		score = 0;
		titleMenu = UIManager.instantiateTitleMenu();
		titleMenu.onEnabled += showBanner;
		AudioManager.instance.play(AudioIds.introMusic);
		FlurryController.logEvent("App Launched");
		HZIncentivizedAd.fetch(VideoAdZone);
		SocialManager.init();
		GameSaveManager.loadData();
		// Both handlers are attached before loadData starts, and each ends in showTitleMenuAd.
		GameDataManager.instance.onDataLoadComplete += onDataLoadComplete;
		GameDataManager.instance.onDataLoadFailed += onDataFailed;
		GameDataManager.instance.loadData();
        StartCoroutine(updateEventManager());
    }

	private void showBanner()
	{
		if (bannerAD != null && !bannerAD.activeSelf && GameDataManager.instance.gameData.showIntitialBanner)
		{
			// The first time, the title menu is raised 25 units and that spot is stored; later
			// calls restore it instead of adding 25 again, so y 0 becomes 25 and stays 25.
			if (tileMenuPosition == Vector3.zero)
			{
				titleMenu.transform.position = new Vector3(titleMenu.transform.position.x, titleMenu.transform.position.y + 25f, titleMenu.transform.position.z);
				tileMenuPosition = titleMenu.transform.position;
			}
			else
			{
				titleMenu.transform.position = tileMenuPosition;
			}
			bannerAD.SetActive(true);
		}
	}

	private void onDataLoadComplete()
	{
		showTitleMenuAd();
	}

	private void onDataFailed()
	{
		GameDataManager.instance.loadDefaultGameData();
		showTitleMenuAd();
	}

	private void showTitleMenuAd()
	{
		StartCoroutine(showTitleMenuAdCoroutine());
	}

    void initTitleMenu()
	{
        // Reached either right after the ad checks or, when a Home Screen ad was shown, only once
        // it hides.
        Destroy(almostThereOverlay.gameObject);
        titleMenu.init();
		background.init();
	}

    private IEnumerator showTitleMenuAdCoroutine()
	{
		yield return new WaitForSeconds(5);
		// Title buttons are wired only after the five-second wait, so presses during it do nothing
		// here.
		titleMenu.playButton.onClick += onPlayButtonClick;
		titleMenu.shopButton.onClick += onShopButtonClick;
		titleMenu.beanTVButton.onClick += onBeanTVButtonClick;

		if (GameDataManager.instance.gameData.showAdInTitleMenuZone && !GameSaveManager.gameSave.hasRemovedAds)
		{
			int gamesBeforeFirstTitleMenuZone = GameDataManager.instance.gameData.gamesBeforeFirstAdInTitleMenuZone;
			int gamesPerTitleMenuZone = GameDataManager.instance.gameData.gamesPerAdInTitleMenuZone;
			GameConfig.numTitleMenus++;

			// Before any title ad has been saved as shown, the threshold is
			// gamesBeforeFirstAdInTitleMenuZone, afterwards gamesPerAdInTitleMenuZone; with a
			// first threshold of 3 the count runs 1, 2, 3, shows at 3 and resets to 0.
			bool showAd = (!GameSaveManager.gameSave.hasShownAdInTitleMenu) ? (GameConfig.numTitleMenus >= gamesBeforeFirstTitleMenuZone) : (GameConfig.numTitleMenus >= gamesPerTitleMenuZone);
            if (showAd)
			{
				// The flag and counter are updated before showing, so pacing restarts even when no
				// ad is available and AdMenu is shown instead.
				GameSaveManager.gameSave.hasShownAdInTitleMenu = true;
				GameSaveManager.saveData();
				GameConfig.numTitleMenus = 0;

				if (HZInterstitialAd.isAvailable("Home Screen"))
				{
					FlurryController.logEvent("Home ADzone Shown");
					HZInterstitialAd.show("Home Screen");
				}
				else
				{
					// Without a ready ad the menu starts at once and AdMenu is put over it; its
					// close handler re-enables the title menu.
					initTitleMenu();
					FlurryController.logEvent("Videos ADzone Failed");
					showAdMenu(onAdMenuCloseFromTitleMenu);
				}
			}
			else
			{
				initTitleMenu();
            }
        }
		else
		{
			initTitleMenu();
        }

	}

	private void myDebug(string msg = "Home Screen")
	{
		if (okMessageOverlay)
		{
			okMessageOverlay = null;
		}
		okMessageOverlay = UIManager.instantiateOkMessageOverlay();
		okMessageOverlay.init("is auth = " + SocialManager.isAuthenticated);
		okMessageOverlay.okButton.onClick += onOkButtonClick;
	}

	private void onOkButtonClick()
	{
		Destroy(okMessageOverlay.gameObject);
		okMessageOverlay.okButton.onClick -= onOkButtonClick;

	}

	private void onPlayButtonClick()
	{
		if (bannerAD != null)
		{
			bannerAD.SetActive(false);
		}

		titleMenu.gameObject.SetActive(false);
		background.setActive(true);

		// A fresh ElveDor and player are built for each play from the title menu, since endGame
		// destroys them when a round is left for the shop or main menu.
		elveDor = EntityManager.instantiateElveDor();
		elveDor.init();
		elveDor.show();

		player = EntityManager.instantiatePlayer();
		player.init();

		readyOverlay = UIManager.instantiateReadyOverlay();
		readyOverlay.init(player);
		readyOverlay.onClick += onReadyOverlayClick;
	}

	private void onReadyOverlayClick()
	{
		// The overlay's handler is removed before the overlay is destroyed; play-again creates a
		// new overlay and subscribes again.
		readyOverlay.onClick -= onReadyOverlayClick;
		Destroy(readyOverlay.gameObject);

		gameHUD = UIManager.instantiateGameHUD();
		gameHUD.init();

		obstacleManager.init(player.transform);
		obstacleManager.setActive(true);

		// These subscriptions are removed in onPlayerCrash, so each round attaches them afresh.
		player.onFall += onPlayerFall;
		player.onCrash += onPlayerCrash;
		player.setControllerActive(true);
		obstacleManager.onObstaclePassed += onObstaclePass;

		MessageBus.onPause += onGamePause;
	}

	private void onGamePause(bool isPause)
	{
		background.setActive(!isPause);
		player.setActive(!isPause);
		obstacleManager.setActive(!isPause);
	}

	private void onPlayerFall()
	{
		// A fall stops the world and removes the HUD but does not end the round; the post-game
		// flow starts only from onCrash.
		background.setActive(false);
		obstacleManager.setActive(false);

		if (gameHUD != null)
		{
			Destroy(gameHUD.gameObject);
		}

		elveDor.fall();
	}

	private void showRateUs()
	{
		postGameMenu.deactivate();
		FlurryController.logEvent("Rate us displayed");
		UIManager.instantiateRateUs();
	}
	
	private void gameOverAD()
	{
		int gamesBeforeFirstGameOverZone = GameDataManager.instance.gameData.gamesBeforeFirstAdInGameOverZone;
		int gamesPerGameOverZone = GameDataManager.instance.gameData.gamesPerAdInGameOverZone;

		SocialManager.submit(score, LeaderboardIds.FlyingTeddyLeaderboard);

		postGameMenu = UIManager.instantiatePostGameMenu();
		postGameMenu.onEnabled += showBanner;
		// Runs after onPlayerCrash saved the best score, so a score of 9 over a best of 7 passes 9
		// and 9 here.
		postGameMenu.init(score, GameSaveManager.gameSave.score);
		postGameMenu.playAgainButton.onClick += onPlayAgainButtonClick;
		postGameMenu.shopButton.onClick += onShopButtonClick;
		postGameMenu.mainMenuButton.onClick += onPostGameMainMenuButtonClick;
		
		// The rate-us prompt shows once per save, for a score above 20; that round skips the
		// game-over ad and its counter, and the menu stays disabled until hackRateUsCallback
		// re-enables it.
		if(score > 20 && !GameSaveManager.gameSave.hasShownApptentive)
		{
			GameSaveManager.gameSave.hasShownApptentive = true;
			GameSaveManager.saveData();
			postGameMenu.setEnabled(false);
			Invoke("showRateUs", 1);
		}
		else if (GameDataManager.instance.gameData.showAdInGameOverZone && !GameSaveManager.gameSave.hasRemovedAds)
		{
			GameConfig.numGames++;
            bool showAd = (!GameSaveManager.gameSave.hasShownAdInGameOverZone) ? (GameConfig.numGames >= gamesBeforeFirstGameOverZone) : (GameConfig.numGames >= gamesPerGameOverZone);
            if (showAd)
			{
				GameSaveManager.gameSave.hasShownAdInGameOverZone = true;
				GameSaveManager.saveData();
				GameConfig.numGames = 0;

				if (HZInterstitialAd.isAvailable("Game Over"))
				{
					FlurryController.logEvent(FlurryController.GAME_OVER_AD);
					HZInterstitialAd.show("Game Over");
				}
				else
				{
					FlurryController.logEvent(FlurryController.GAME_OVER_AD_FAIL);
					showAdMenu(onAdMenuCloseFromPostGameMenu);
				}
			}
		}
        // The score is cleared only after everything above has used it, and this handler removes
        // itself so the next crash adds it once rather than twice.
        score = 0;
        player.onCrashAudioOver -= gameOverAD;
    }


    private void onPlayerCrash()
    {
        // The post-game flow is put off until the crash audio finishes. Fall, crash, pass and
        // pause handlers are removed so a second crash or pass cannot score or trigger again.
        player.onCrashAudioOver += gameOverAD;
        player.onFall -= onPlayerFall;
		player.onCrash -= onPlayerCrash;
		obstacleManager.onObstaclePassed -= onObstaclePass;
		MessageBus.onPause -= onGamePause;
		
		background.setActive(false);
		obstacleManager.setActive(false);

		FlurryController.logEvent("Game Over");
		if (gameHUD != null)
		{
			Destroy(gameHUD.gameObject);
		}

		// The best score is saved here, before gameOverAD reads it.
		if (score > GameSaveManager.gameSave.score)
		{
			GameSaveManager.gameSave.score = score;
			GameSaveManager.saveData();
		}
	}

	public void hackRateUsCallback()
	{
		postGameMenu.activate();
		postGameMenu.setEnabled(true);
	}

	private void onObstaclePass()
	{
		// Each pass from 5 on reports the current tier to AchievementManager again, not only when
		// a tier is first reached.
		score++;
		gameHUD.updateScore(score);
		AchievementManager.updateScore(score);
	}

	private void endGame()
	{
		if (postGameMenu != null)
		{
			Destroy(postGameMenu.gameObject);
		}

		if (player != null)
		{
			Destroy(player.gameObject);
		}

		if (elveDor != null)
		{
			Destroy(elveDor.gameObject);
		}

		obstacleManager.reset();
	}

	private void onShopButtonClick()
	{
		if (bannerAD != null)
		{
			bannerAD.SetActive(false);
		}

		titleMenu.gameObject.SetActive(false);
		// Shop entry ends any round in progress, so backing out returns to the title menu rather
		// than the post-game menu.
		endGame();

		shopMenu = UIManager.instantiateShopMenu();
		shopMenu.init();
		shopMenu.onBackButtonPressed += onShopMenuBackButtonClick;
		shopMenu.backButton.onClick += onShopMenuBackButtonClick;
	}

	private void onShopMenuBackButtonClick()
	{
		titleMenu.gameObject.SetActive(true);
		shopMenu.backButton.onClick -= onShopMenuBackButtonClick;
		Destroy(shopMenu.gameObject);
	}

	private void onPostGameMainMenuButtonClick()
	{
		titleMenu.gameObject.SetActive(true);
		// Destroy takes effect at the end of the frame, so postGameMenu can still be read on the
		// next lines after endGame scheduled its removal.
		endGame();
		postGameMenu.mainMenuButton.onClick -= onPostGameMainMenuButtonClick;
		Destroy(postGameMenu.gameObject);
	}

	private void onPlayAgainButtonClick()
	{
		if (bannerAD != null)
		{
			bannerAD.SetActive(false);
		}
		Destroy(postGameMenu.gameObject);

		readyOverlay = UIManager.instantiateReadyOverlay();
		// The same player is passed to the new overlay; onReadyOverlayClick then re-attaches the
		// handlers that onPlayerCrash removed.
		readyOverlay.init(player);
		readyOverlay.onClick += onReadyOverlayClick;

		// The player and ElveDor are reused rather than created again, so they are only reset
		// here.
		obstacleManager.reset();
		player.reset();
		elveDor.show();
		background.setActive(true);
	}

	private void onBeanTVButtonClick()
	{
		if (bannerAD != null)
		{
			bannerAD.SetActive(false);
		}

		titleMenu.gameObject.SetActive(false);
		
		videoMenu = UIManager.instantiateBeanTVMenu();
		videoMenu.onGoToShopMenu += onBeanTVGoToShopMenu;
		videoMenu.onBackButtonClick += onBeanTVMenuBackButtonClick;
		// Hides of incentivized ads from now on call the video menu's handler through the Awake
		// listener.
		function = videoMenu.onAdClosed;
		videoMenu.init();
    }

	private void onBeanTVMenuBackButtonClick()
	{
		titleMenu.gameObject.SetActive(true);
		videoMenu.onGoToShopMenu -= onBeanTVGoToShopMenu;
		videoMenu.onBackButtonClick -= onBeanTVMenuBackButtonClick;
		Destroy(videoMenu.gameObject);
	}

	private void onBeanTVGoToShopMenu()
	{
		videoMenu.onGoToShopMenu -= onBeanTVGoToShopMenu;
		videoMenu.onBackButtonClick -= onBeanTVMenuBackButtonClick;
		onShopButtonClick();
		Destroy(videoMenu.gameObject);
	}

	private void onAdManagerSessionStarted()
	{
	
	}

	public delegate void onAdClosed();

	float eventManagerUpdateTime;

	IEnumerator updateEventManager()
	{
		while (true)
		{
			// Each pass adds one frame's time and waits about that long; once the total passes 5
			// it resets and pauses an extra 2.5 seconds.
			eventManagerUpdateTime += Time.deltaTime;
			if (eventManagerUpdateTime > 5)
			{
				eventManagerUpdateTime = 0;
				yield return new WaitForSeconds(2.5f);
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}

	private void showAdMenu(System.Action onCloseAction)
	{
		// The caller chooses where closing returns by passing the close handler, which must remove
		// itself from closeButton.
		titleMenu.setEnabled(false);

		adMenu = UIManager.instantiateAdMenu();
		adMenu.init();
		adMenu.closeButton.onClick += onCloseAction;
		adMenu.goToShopButton.onClick += onAdMenuGoToShopButtonClick;
	}

	private void onAdMenuCloseFromTitleMenu()
	{
		adMenu.closeButton.onClick -= onAdMenuCloseFromTitleMenu;
		adMenu.goToShopButton.onClick -= onAdMenuGoToShopButtonClick;
		titleMenu.setEnabled(true);
		Destroy(adMenu.gameObject);
	}

	private void onAdMenuCloseFromPostGameMenu()
	{
		adMenu.closeButton.onClick -= onAdMenuCloseFromPostGameMenu;
		adMenu.goToShopButton.onClick -= onAdMenuGoToShopButtonClick;
		postGameMenu.gameObject.SetActive(true);
		Destroy(adMenu.gameObject);
	}

	private void onAdMenuCloseFromBeanTVMenu()
	{
		adMenu.closeButton.onClick -= onAdMenuCloseFromBeanTVMenu;
		adMenu.goToShopButton.onClick -= onAdMenuGoToShopButtonClick;
		postGameMenu.gameObject.SetActive(true);
		Destroy(adMenu.gameObject);
	}


	private void onAdMenuGoToShopButtonClick()
	{
		adMenu.closeButton.onClick -= onAdMenuGoToShopButtonClick;
		adMenu.goToShopButton.onClick -= onAdMenuGoToShopButtonClick;
		onShopButtonClick();
		// onShopButtonClick has already deactivated the title menu's object, so this only undoes
		// showAdMenu's setEnabled(false) for when the shop's back button reactivates it.
		titleMenu.setEnabled(true);
		Destroy(adMenu.gameObject);
	}

    private void onGameThriveHandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
  }

}
