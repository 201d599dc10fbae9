/*
 * Wraps the engine's Social API: init caches the local user, and every other call checks it.
 * Before init every member does nothing or reads false. Authentication, scores and progress are
 * reported through callbacks that only log success.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Leaderboard and achievements through the engine's Social API; scores and progress are sent only
/// while the player is signed in.
/// </summary>
public static class SocialManager
{
	private static ILocalUser localUser;

	public static void init()
	{
		localUser = Social.localUser;
	}

	public static bool isAuthenticated
	{
		get
		{
			// False until init has run, and until the user has signed in.
			return localUser != null && localUser.authenticated;
		}
	}

	public static void authenticate()
	{
		if (localUser != null && !localUser.authenticated)
		{
			// The result arrives later in onAuthenticated, which only logs it; isAuthenticated is
			// how other code sees the outcome.
			localUser.Authenticate(onAuthenticated);
		}
	}

	public static void submit(int score, string leaderboardId)
	{
		if (isAuthenticated)
		{
			// A score submitted while signed out is dropped, not kept for later.
			Social.ReportScore(score, leaderboardId, onScoreReported);
		}
	}

	public static void reportProgress(string achievementId, double progress)
	{
		if (isAuthenticated)
		{
			Social.ReportProgress(achievementId, progress, onProgressReported);
		}
	}

	private static void onAuthenticated(bool success)
	{
		Debug.Log("SOCIAL AUTHENTICATED: " + success);
	}

	private static void onScoreReported(bool success)
	{
		Debug.Log("SCORE REPORTED: " + success);
	}

	private static void onProgressReported(bool success)
	{
		Debug.Log("PROGRESS REPORTED: " + success);
	}
}
