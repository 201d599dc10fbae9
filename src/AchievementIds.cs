/*
 * Holds the achievement id strings that AchievementManager.updateScore passes to
 * SocialManager.reportProgress, one per score tier.
 */
using UnityEngine;

public class AchievementIds 
{
	public static string RookieTeddy		= "YOUR_ACHIEVEMENT_ID_1";
	public static string WingmanTeddy		= "YOUR_ACHIEVEMENT_ID_2";
	public static string PilotTeddy			= "YOUR_ACHIEVEMENT_ID_3";
	public static string CaptainTeddy		= "YOUR_ACHIEVEMENT_ID_4";
	public static string FlyingAceTeddy		= "YOUR_ACHIEVEMENT_ID_5";
}
