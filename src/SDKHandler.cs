/*
 * Starts the push-notification and analytics sessions with configured keys; startGameCentre does
 * nothing.
 */
using UnityEngine;

using Prime31;

public static class SDKHandler
{
    private const string ONE_SIGNAL_ID = "YOUR_ONESIGNAL_APP_ID";
    private const string FLURRY_ID = "YOUR_FLURRY_API_KEY";
    private static string googleProjectId;

    public static void StartOneSignal()
    {
        googleProjectId = "YOUR_GOOGLE_PROJECT_NUMBER";
        // Incoming notifications are routed to OneSignalController.HandleNotification.
        OneSignal.Init(ONE_SIGNAL_ID, googleProjectId, OneSignalController.HandleNotification);
    }

    public static void StartFlurry()
    {
        FlurryAnalytics.startSession(FLURRY_ID, false);
    }

    public static void startGameCentre()
    {
    }
}
