/// <summary>
/// Holds static configuration: identifier strings for the Fuse, Flurry, push and Google services,
/// flags for started Flurry and Fuse sessions, and integer counts for title menus, games and videos
/// that start at zero. fuseGameId returns the Amazon identifier while isAmazon is true, which is
/// its default, and the Google identifier otherwise.
/// </summary>
public class GameConfig
{
	private const string fuseIosGameId = "FUSE_IOS_GAME_ID";
	private const string fuseGoogleGameId = "FUSE_GOOGLE_GAME_ID";
	private const string fuseAmazonId = "FUSE_AMAZON_GAME_ID";
	public const string flurryAndroidApiKey = "FLURRY_ANDROID_API_KEY";
	public const string flurryIosApiKey = "FLURRY_IOS_API_KEY";
	public static bool hasStartedFlurrySesion = false;
	public static bool hasStartedFuseSesion = false;
	public static int numTitleMenus = 0;
	public static int numGames = 0;
	public static int numVideos = 0;
	public const string gmcSenderId = "GCM_SENDER_ID";
	public static string gameThriveAppId = "GAMETHRIVE_APP_ID";
	public static string googleProjectNumber = "GOOGLE_PROJECT_NUMBER";
	public static bool isAmazon = true;

	public static string fuseGameId
	{
		get
		{
			return isAmazon ? fuseAmazonId : fuseGoogleGameId;
		}
	}
	

}
