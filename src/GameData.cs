/// <summary>
/// Carries tunable gameplay physics, obstacle timing, per-zone ad settings, an optional initial
/// banner link and a contact address. retrieveDefaultGameData builds the built-in values.
/// UserController subtracts gravity 1500 from vertical speed per second and sets it to 500 on a
/// tap. On a fall it moves at 150 sideways and -750 vertically. Obstacles get speed 500, start time
/// 0.75 and obstacleTime 1.75. All three ad zones are on and wait one game or video before their
/// first ad; the game-over zone then uses 5 games per ad and the others 1. The banner is off with
/// an empty link.
/// </summary>
public class GameData
{
	public float gravity;
	public float bouncePower;
	public float fallSpeedX;
	public float fallSpeedY;
	public float obstacleSpeed;
	public float obstacleStartTime;
	public float obstacleTime;

	public bool showAdInTitleMenuZone;
	public bool showAdInGameOverZone;
	public bool showAdInVideoLoadZone;

	public int gamesBeforeFirstAdInTitleMenuZone;
	public int gamesPerAdInTitleMenuZone;

	public int gamesBeforeFirstAdInGameOverZone;
	public int gamesPerAdInGameOverZone;

	public int videosBeforeFirstAdInVideoLoadZone;
	public int videosPerAdInVideoLoadZone;

	public bool showIntitialBanner;
	public string initialBannerLink;

	public string contactEmail;

	public static GameData retrieveDefaultGameData()
	{
		GameData initGameData = new GameData();

		initGameData.gravity = 1500f;		
		initGameData.bouncePower = 500f;	
		initGameData.fallSpeedX = 150f;
		initGameData.fallSpeedY = -750f;
		initGameData.obstacleSpeed = 500f;
		initGameData.obstacleStartTime = 0.75f;
		initGameData.obstacleTime = 1.75f;

		initGameData.showAdInTitleMenuZone = true;
		initGameData.showAdInGameOverZone = true;
		initGameData.showAdInVideoLoadZone = true;

		initGameData.gamesBeforeFirstAdInTitleMenuZone = 1;
		initGameData.gamesPerAdInTitleMenuZone = 1;

		initGameData.gamesBeforeFirstAdInGameOverZone = 1;
		initGameData.gamesPerAdInGameOverZone = 5;

		initGameData.videosBeforeFirstAdInVideoLoadZone = 1;
		initGameData.videosPerAdInVideoLoadZone = 1;

		initGameData.showIntitialBanner = false;
		initGameData.initialBannerLink = string.Empty;

		initGameData.contactEmail = "support@gamestudio.example";

		return initGameData;
	}
}
