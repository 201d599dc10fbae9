/*
 * Builds a fresh world in Host: it resets Host, stores the run's settings, then creates the
 * camera, background, obstacle manager with three obstacle templates, ground, banner and a player
 * template registered for Resources.Load. The Game script is added last, with its fields set
 * before it is activated.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds the scene that the engine would load, and wakes the Game script in it. The start and the
/// tests both build it here.
/// </summary>
public static class Scene
{
	/// <param name="server">The game's own server on this machine, or null: no internet.</param>
	/// <param name="dataDir">Application.persistentDataPath.</param>
	/// <param name="noFill">The ad network has no ad to show.</param>
	public static Game Build(string server, string dataDir, bool noFill)
	{
		Host.Clear();
		Host.server = server;
		HeyzapAds.noFill = noFill;
		Application.persistentDataPath = dataDir;
		if (server != null)
		{
			// Only the host name of the server address is kept, without scheme or port.
			Util.internetCheckHost = new Uri(server).Host;
		}

		GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
		Camera camera = mainCamera.AddComponent<Camera>();
		// Half-height 512 and aspect 0.75 give a 768 by 1024 view, edges at x ±384, bottom at y
		// -512; 0.75 also counts as a tablet, being at least 0.7.
		camera.orthographicSize = 512;
		camera.aspect = 0.75f;
		new GameObject("UI Camera") { tag = "UICamera" }.AddComponent<Camera>();

		Background background = Host.Placeholder(new GameObject("Background")).AddComponent<Background>();

		ObstacleManager obstacleManager = new GameObject("ObstacleManager").AddComponent<ObstacleManager>();
		// Both positions lie beyond the screen edges at ±384, level with the ground.
		obstacleManager.startPosition = at(new GameObject("startPosition"), 500, -512).transform;
		obstacleManager.endPosition = at(new GameObject("endPosition"), -500, -512).transform;
		obstacleManager.obstacleSmallPrefab = obstacle("ObstacleSmall", 300);
		obstacleManager.obstacleMediumPrefab = obstacle("ObstacleMedium", 600);
		obstacleManager.obstacleBigPrefab = obstacle("ObstacleBig", 900);

		GameObject ground = at(new GameObject("Ground"), 0, -512);
		ground.AddComponent<Ground>();
		ground.AddComponent<BoxCollider2D>().size = new Vector2(2000, 20);

		// Placeholder objects fill any empty public object field of a script added to them with a
		// placeholder child.
		GameObject bannerAD = Host.Placeholder(new GameObject("bannerAD"));
		bannerAD.SetActive(false);
		bannerAD.AddComponent<BannerAD>();

		// As a template the player is only copied, never in the scene itself; registering it makes
		// Resources.Load return it instead of a blank placeholder.
		GameObject player = Host.Template(Host.Placeholder(at(new GameObject("Player"), -500, 0)));
		player.tag = "Player";
		player.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
		Host.Register("Prefabs/Game/Player", player);

		GameObject gameObject = new GameObject("Game");
		// Host.Add wakes a script only on an active object, so adding Game while inactive keeps it
		// from waking before its three fields are set.
		gameObject.SetActive(false);
		Game game = gameObject.AddComponent<Game>();
		game.background = background;
		game.obstacleManager = obstacleManager;
		game.bannerAD = bannerAD;
		gameObject.SetActive(true);
		return game;
	}

	private static GameObject obstacle(string name, float height)
	{
		GameObject go = Host.Template(new GameObject(name));
		go.AddComponent<Obstacle>();
		// The 100-wide box touches the 80 by 80 player box when centres are under 90 apart in x.
		go.AddComponent<BoxCollider2D>().size = new Vector2(100, height);
		return go;
	}

	/// <summary>
	/// Sets the world position and returns the same object so calls can be chained.
	/// </summary>
	private static GameObject at(GameObject go, float x, float y)
	{
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}
}
