using System;
using System.Collections.Generic;
using System.IO;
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

	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static Game Launch(string server = null, string dataDir = null, bool noFill = false)
	{
		foreach (Type type in typeof(Game).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
			}
			if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
		}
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
		for (int frame = 0; frame < seconds * 30; frame++)
		{
			if (PlayerY() < height) Host.Tap();
			else Host.Frame();
		}
	}
}

/// <summary>A server on this machine that answers fixed paths, as the game's own server would.</summary>
public sealed class TestServer : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	public readonly List<string> requests = new List<string>();
	public readonly string url;

	public TestServer()
	{
		int port = 20000 + new System.Random().Next(20000);
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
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
