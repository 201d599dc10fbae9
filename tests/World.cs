using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game as the start does, in a fresh process's state: the game's static fields are
/// set back to their first values, as on each app launch. What the device prints is kept.
/// </summary>
public static class World
{
	public static StringWriter output;
	private static Dictionary<FieldInfo, object> firstValues;

	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static Game Launch(string server = null, string dataDir = null, bool noFill = false)
	{
		if (firstValues == null)
		{
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(Game).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral && !field.IsInitOnly) firstValues[field] = field.GetValue(null);
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> first in firstValues) first.Key.SetValue(null, first.Value);
		output = new StringWriter();
		Host.Out = output;
		return Scene.Build(server, dataDir ?? NewDataDir(), noFill);
	}

	/// <summary>Runs to the title menu: the buttons are wired after five seconds.</summary>
	public static Game ToTitle(string server = null, string dataDir = null, bool noFill = false)
	{
		Game game = Launch(server, dataDir, noFill);
		Host.Run(6);
		return game;
	}

	/// <summary>
	/// The JSON of update.txt: the default game data, with changes given as "key:json value"; a key
	/// alone leaves it out.
	/// </summary>
	public static string Config(params string[] changes)
	{
		Dictionary<string, string> values = new Dictionary<string, string>
		{
			{ "gravity", "1500" }, { "bouncePower", "500" }, { "fallSpeedX", "150" }, { "fallSpeedY", "-750" },
			{ "obstacleSpeed", "500" }, { "obstacleStartTime", "0.75" }, { "obstacleTime", "1.75" },
			{ "showAdInTitleMenuZone", "true" }, { "showAdInGameOverZone", "true" }, { "showAdInVideoLoadZone", "true" },
			{ "gamesBeforeFirstAdInTitleMenuZone", "1" }, { "gamesPerAdInTitleMenuZone", "1" },
			{ "gamesBeforeFirstAdInGameOverZone", "1" }, { "gamesPerAdInGameOverZone", "5" },
			{ "videosBeforeFirstAdInVideoLoadZone", "1" }, { "videosPerAdInVideoLoadZone", "1" },
			{ "showCrossPromotion", "false" }, { "crossPromotionLinkAndroid", "\"\"" }, { "beanContactEmail", "\"support@gamestudio.example\"" }
		};
		foreach (string change in changes)
		{
			string[] parts = change.Split(new[] { ':' }, 2);
			if (parts.Length == 1) values.Remove(parts[0]);
			else values[parts[0]] = parts[1];
		}
		return "{" + string.Join(", ", values.Select(pair => "\"" + pair.Key + "\": " + pair.Value)) + "}";
	}

	public static int Count(string text)
	{
		string printed = Printed();
		int count = 0;
		for (int at = printed.IndexOf(text); at >= 0; at = printed.IndexOf(text, at + 1)) count++;
		return count;
	}

	public static string Printed()
	{
		return output.ToString();
	}

	public static void Click(string name, int n = 1)
	{
		Assert.True(Host.Press(name, n), "no button on: " + name);
		Host.Frame();
	}

	public static float PlayerY()
	{
		return Host.Find("Player").transform.position.y;
	}

	/// <summary>Taps whenever the character sinks below the height, for that many seconds.</summary>
	public static void Fly(float seconds, float height = 100)
	{
		for (int frames = 0; frames < seconds * 30; frames += 2)
		{
			if (PlayerY() < height) Host.Tap();
			else Host.Run(2 * Time.deltaTime);
		}
	}

	/// <summary>Starts a round from the button, flies for a while, then lets the character crash.</summary>
	public static void Round(string button = "playButton", float flight = 0)
	{
		Click(button);
		Host.Run(2);
		Host.Tap();
		Fly(flight);
		Host.Run(4);
	}
}

/// <summary>A server on this machine that answers fixed paths, as the game's own server would.</summary>
public sealed class TestServer : IDisposable
{
	private readonly HttpListener listener;
	public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	public readonly List<string> requests = new List<string>();
	public readonly string url;

	public TestServer()
	{
		for (int tries = 0; ; tries++)
		{
			url = "http://127.0.0.1:" + (20000 + new System.Random().Next(20000)) + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(url);
			try
			{
				listener.Start();
				break;
			}
			catch (HttpListenerException) when (tries < 10)
			{
				// That port is taken: another one is tried.
			}
		}
		new Thread(serve) { IsBackground = true }.Start();
	}

	public void Add(string path, string text)
	{
		files[path] = Encoding.UTF8.GetBytes(text);
	}

	private void serve()
	{
		try
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string path = context.Request.Url.AbsolutePath;
				byte[] body;
				lock (requests) requests.Add(path);
				context.Response.StatusCode = files.TryGetValue(path, out body) ? 200 : 404;
				body = body ?? Encoding.UTF8.GetBytes("not found");
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}
		catch (Exception)
		{
			// The listener was stopped.
		}
	}

	public void Dispose()
	{
		listener.Stop();
	}
}
