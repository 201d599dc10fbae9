/*
 * Static list of analytics event names plus a logEvent helper that forwards each name to
 * FlurryAnalytics.
 */
using UnityEngine;

using Prime31;

public static class FlurryController
{
    /// <summary>
    /// Ad events come in Shown, Clicked and Failed triples for the home, video and game-over zones.
    /// </summary>
    public const string HOME_AD = "Home ADzone Shown";
    public const string HOME_AD_CLICK = "Home ADzone Clicked";
    public const string HOME_AD_FAIL = "Home ADzone Failed";
    public const string VIDEO_AD = "Videos ADzone Shown";
    public const string VIDEO_AD_CLICK = "Videos ADzone Clicked";
    public const string VIDEO_AD_FAIL = "Videos ADzone Failed";
    public const string GAME_OVER_AD = "Game Over ADzone Shown";
    public const string GAME_OVER_AD_CLICK = "Game Over ADzone Clicked";
    public const string GAME_OVER_AD_FAIL = "Game Over ADzone Failed";

    /// <summary>
    /// Prefix that BeanTVMenu joins with the video title to name one event per video.
    /// </summary>
    public const string VIDEO = "Video : ";

    public const string START = "App Launched";

    public const string GAME_OVER = "Game Over";

    public const string SHOP_CLICK = "Shop Opened";

    public const string PURCHASE_FAIL = "Purchase Failed";

    /// <summary>
    /// RateUsDialog logs the YES and NO events, and RateUsPositive logs SUCCESS.
    /// </summary>
    public const string RATE_US = "Rate us displayed";
    public const string RATE_US_YES = "Rate us positive";
    public const string RATE_US_NO = "Rate us negative";
    public const string RATE_US_SUCCESS = "Rate us success";
    public const string RATE_US_EMAIL = "Rate us Contact us";

    private static bool setSessionReportsOnPauseEnabled = false;
    private static bool setSessionReportsOnCloseEnabled = false;

    /// <summary>
    /// Each event goes out with no parameters and the same false flag.
    /// </summary>
    public static void logEvent(string _event)
    {
        FlurryAnalytics.logEvent(_event, false);
    }
}
