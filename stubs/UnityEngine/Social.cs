// Stand-in for the platform's sign-in, leaderboard and achievement service, reached through the game
// engine's Social API (UnityEngine.Social). Sign-in always succeeds here; reports are printed.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		private static LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		internal static void reset()
		{
			user = new LocalUser();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Host.Print("ReportScore " + score + " " + board);
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.Print("ReportProgress " + achievementID + " " + progress);
			callback(true);
		}
	}
}
