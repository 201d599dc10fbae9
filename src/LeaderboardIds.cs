/*
 * Holds the leaderboard id that Game submits final scores to.
 */
using UnityEngine;

public class LeaderboardIds
{
	public static string FlyingTeddyLeaderboard = "YOUR_LEADERBOARD_ID";
}
