/*
 * Notification callback that SDKHandler hands to OneSignal.Init; it takes no action for any input.
 */
using UnityEngine;
using Prime31;

public static class OneSignalController
{
    public static void HandleNotification(string message, System.Collections.Generic.Dictionary<string, object> additionalData, bool isActive)
	{
		if (isActive) 
		{
		}
	}
}
