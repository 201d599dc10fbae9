// Stand-in for the OneSignal push notification SDK: it keeps the handler; no notification arrives here.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	private static NotificationReceived handler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler)
	{
		handler = notificationHandler;
		Host.Print("OneSignal init " + appId);
	}
}
