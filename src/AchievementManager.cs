/*
 * Reports one achievement at full progress for a score through SocialManager.
 */
using UnityEngine;

public class AchievementManager
{
	public static void updateScore(int score)
	{
		// Only the highest tier reached is reported: 12 reports WingmanTeddy, and anything under 5
		// reports nothing.
		if (score >= 100)
		{
			SocialManager.reportProgress(AchievementIds.FlyingAceTeddy, 100);
		}
		else if (score >= 50)
		{
			SocialManager.reportProgress(AchievementIds.CaptainTeddy, 100);
		}
		else if (score >= 20)
		{
			SocialManager.reportProgress(AchievementIds.PilotTeddy, 100);
		}
		else if (score >= 10)
		{
			SocialManager.reportProgress(AchievementIds.WingmanTeddy, 100);
		}
		else if (score >= 5)
		{
			SocialManager.reportProgress(AchievementIds.RookieTeddy, 100);
		}
	}
}
