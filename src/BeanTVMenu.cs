/*
 * Video menu that downloads a JSON list of videos, shows it in a VideoList and plays a chosen
 * entry full screen, sometimes after an ad. init shows a loading overlay and then either starts
 * the download or, without internet, shows an OK overlay whose button leaves through
 * onBackButtonClick. Each click counts videos in GameConfig.numVideos. When the count reaches the
 * configured threshold, the chosen video waits in downloadedVideoData while an incentivized ad or
 * the fallback AdMenu is shown. onAdClosed or the AdMenu close button then plays the held video,
 * while the shop button raises onGoToShopMenu instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Json;

public class BeanTVMenu : UIMenu
{
    public event System.Action onGoToShopMenu;
    public event System.Action onBackButtonClick;

    public GameObject fadeBlack;

    private OKMessageOverlay okMessageOverlay;

    public VideoList videoList;
    public GUIButton backButton;
    private LoadingOverlay loadingOverlay;

    private List<VideoData> videoDataList;
    /// <summary>
    /// Video held back while an ad is up; delayedVideo or onAdMenuClose plays it.
    /// </summary>
    private VideoData downloadedVideoData;

    private AdMenu adMenu;

    public void init()
    {
        fadeBlack.SetActive(false);
        loadingOverlay = UIManager.instantiateLoadingOverlay();
        // Passing false hides the background panel while the LOADING label still shows.
        loadingOverlay.init(false);

        if (Util.HasInternet())
            initVideoList();
        else
            showNoConnectionOverlay();

        
    }

    void onCheckForInternet(bool isAvailable)
    {
        if (isAvailable)
        {
            initVideoList();
        }
        else
        {
            showNoConnectionOverlay();
        }
    }

    private void initVideoList()
    {
        videoDataList = new List<VideoData>();
        // List and back-button handlers are attached only on the online path; the offline overlay
        // leaves through onBackButtonClicked directly.
        videoList.onClick += onVideoListClick;
        backButton.onClick += onBackButtonClicked;

        if(!GameSaveManager.gameSave.hasRemovedAds)
        {
        }

        StartCoroutine(downloadVideoList());
    }

    private void showNoConnectionOverlay()
    {
        okMessageOverlay = UIManager.instantiateOkMessageOverlay();
        okMessageOverlay.init("NO INTERNET CONNECTION");

        okMessageOverlay.okButton.onClick += onNoConnectionOverlayOkButtonClick;
    }

    /// <summary>
    /// Unsubscribes before destroying the overlay, then leaves as a back press would, which also
    /// removes the loading overlay.
    /// </summary>
    private void onNoConnectionOverlayOkButtonClick()
    {
        okMessageOverlay.okButton.onClick -= onNoConnectionOverlayOkButtonClick;
        Destroy(okMessageOverlay.gameObject);

        onBackButtonClicked();
    }

    /// <summary>
    /// Locks or unlocks the back button and list together while a video or the AdMenu is up.
    /// </summary>
    void setActive(bool isActive)
    {
        backButton.setEnabled(isActive);
        videoList.setActive(isActive);
    }

    IEnumerator downloadVideoList()
    {
        string url = "https://media.example/VideoList.json";

        WWW www = new WWW(url);
        
        yield return www;

        // On success each array element becomes a VideoData in order, the loading overlay is
        // removed and the first item selected; on failure only a log line is written and the
        // loading overlay stays.
        if (string.IsNullOrEmpty(www.error))
        {
            JsonArray jsonArray = JsonValue.Parse(www.text) as JsonArray;

            for (int i = 0; i < jsonArray.Count; i++)
            {
                VideoData videoData = VideoData.parseVideoData(jsonArray[i]);

                videoDataList.Add(videoData);
            }

            videoList.init(videoDataList);
            Destroy(loadingOverlay.gameObject);

            videoList.setItemIndex(0);
        }
        else
        {
            Debug.Log("LOAD FAILED");
        }
    }

    /// <summary>
    /// Example with videosBeforeFirstAdInVideoLoadZone 3 and videosPerAdInVideoLoadZone 5: before
    /// any ad was shown, the third click reaches 3, resets the count to 0, saves
    /// hasShownAdInVideoLoadZone and shows an ad; afterwards every fifth click does.
    /// </summary>
    void onVideoListClick(VideoData videoData)
    {
        bool needsToShowAds = false;

        if (GameDataManager.instance.gameData.showAdInVideoLoadZone && !GameSaveManager.gameSave.hasRemovedAds)
        {
            int firstAdRequired = GameDataManager.instance.gameData.videosBeforeFirstAdInVideoLoadZone;
            int everyAdRequired = GameDataManager.instance.gameData.videosPerAdInVideoLoadZone;

            // The counter only advances while ads are enabled and not removed by purchase.
            GameConfig.numVideos++;

            bool showAds = (!GameSaveManager.gameSave.hasShownAdInVideoLoadZone) ? (GameConfig.numVideos >= firstAdRequired) : (GameConfig.numVideos >= everyAdRequired);


            if (showAds)
            {
                GameConfig.numVideos = 0;
                GameSaveManager.gameSave.hasShownAdInVideoLoadZone = true;
                GameSaveManager.saveData();

                needsToShowAds = true;

                // The video is not played here; it waits for onAdClosed or an AdMenu button.
                if (HZIncentivizedAd.isAvailable(Game.VideoAdZone))
                {
                    FlurryController.logEvent(FlurryController.VIDEO_AD);

                    HZIncentivizedAd.show(Game.VideoAdZone);
                }
                else
                {
                    FlurryController.logEvent(FlurryController.VIDEO_AD_FAIL);

                    showAdMenu();
                }
            }
        }

        if (!needsToShowAds)
        {
            showVideo(videoData);
        }
        else
        {
            downloadedVideoData = videoData;
        }
    }

    void onOkButtonClick()
    {
        Destroy(okMessageOverlay.gameObject);
    }

    /// <summary>
    /// Invoked by name from onAdClosed, two seconds after the ad closes.
    /// </summary>
    void delayedVideo()
    {
        showVideo(downloadedVideoData);
    }

    /// <summary>
    /// Shows the black fade during the two-second wait; startVideoCoroutine hides it again.
    /// </summary>
    public void onAdClosed()
    {
        Debug.Log("ON AD CLOSED");
        fadeBlack.SetActive(true);
        Invoke("delayedVideo", 2f);
    }
    #region play videos

    void showVideo(VideoData videoData)
    {
        FlurryController.logEvent(FlurryController.VIDEO + videoData.title);

        // Requests the next video-zone ad ahead of time so a later isAvailable check can succeed.
        HZIncentivizedAd.fetch(Game.VideoAdZone);

        setActive(false);

        // Quotes are stripped because VideoData fills its fields with JsonValue.ToString, which
        // keeps the JSON quotes around strings.
        string url = videoData.videoURLMP4.Replace("\"", string.Empty);

        StartCoroutine(startVideoCoroutine(url));
    }

    /// <summary>
    /// Landscape is allowed during playback; Unity pauses while the full-screen movie plays, so
    /// after the short wait the screen returns to portrait, the menu is re-enabled and the fade
    /// hidden.
    /// </summary>
    IEnumerator startVideoCoroutine(string videoURL)
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;

        Handheld.PlayFullScreenMovie(videoURL, new Color(0, 0, 0, 0), FullScreenMovieControlMode.Full);

        yield return new WaitForSeconds(0.25f);

        Screen.orientation = ScreenOrientation.Portrait;

        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;

        setActive(true);
       
        fadeBlack.SetActive(false);
    }

    #endregion
    /// <summary>
    /// Removes the loading overlay if it still exists, covering a back press before the download
    /// finishes or after it fails.
    /// </summary>
    void onBackButtonClicked()
    {
        if (loadingOverlay != null)
        {
            Destroy(loadingOverlay.gameObject);
        }

        if (onBackButtonClick != null)
        {
            onBackButtonClick();
        }
    }
    #region AD MENU
    /// <summary>
    /// Fallback when no incentivized ad is available: lock the menu and show AdMenu.
    /// </summary>
    void showAdMenu()
    {
        setActive(false);
        adMenu = UIManager.instantiateAdMenu();
        adMenu.init();

        adMenu.closeButton.onClick += onAdMenuClose;
        adMenu.goToShopButton.onClick += onAdMenuGoToShop;
    }

    /// <summary>
    /// Handlers are removed before the destroy so the dead buttons no longer reach this menu; then
    /// the held video plays.
    /// </summary>
    void onAdMenuClose()
    {
        adMenu.closeButton.onClick -= onAdMenuClose;
        adMenu.goToShopButton.onClick -= onAdMenuGoToShop;

        Destroy(adMenu.gameObject);

        showVideo(downloadedVideoData);
    }

    /// <summary>
    /// The menu stays locked and the held video is not played; only onGoToShopMenu is raised.
    /// </summary>
    void onAdMenuGoToShop()
    {
        adMenu.closeButton.onClick -= onAdMenuClose;
        adMenu.goToShopButton.onClick -= onAdMenuGoToShop;

        Destroy(adMenu.gameObject);

        if (onGoToShopMenu != null)
        {
            onGoToShopMenu();
        }
    }
    #endregion
}
