// Stand-in for the Flurry analytics plugin (Prime31.FlurryAnalytics): events are printed, not sent.
using UnityEngine;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting)
		{
			Host.Print("Flurry session " + apiKey);
		}

		public static void logEvent(string eventName, bool isTimed)
		{
			Host.Print("Flurry " + eventName);
		}
	}
}
