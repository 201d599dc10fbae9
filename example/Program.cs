/*
 * Parses the options, builds the scene once through Scene.Build, then reads standard input a line
 * at a time and turns each command into Host calls that run frames, inject input or print the
 * screen. The loop ends on "quit", at end of input, or once Host.quit is set. A bad option exits
 * with 2; every other way out returns 0.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then runs frames on commands typed one a line.
/// Options: --server URL, --data DIR, --no-fill. Commands: wait S, tap, drag DX, click NAME [N], back, look, quit.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string server = null;
		string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tap-flyer");
		bool noFill = false;
		// Any unknown argument, or --server or --data given last with no value after it, prints
		// the usage line and exits with 2.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
			else if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
			else if (args[i] == "--no-fill") noFill = true;
			else
			{
				Console.Error.WriteLine("usage: Example [--server URL] [--data DIR] [--no-fill]");
				return 2;
			}
		}

		Scene.Build(server, dataDir, noFill);

		string line;
		// Host.quit is tested before reading, so the loop stops as soon as a frame sets it,
		// without waiting for another line.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			// A null separator splits on any whitespace, and RemoveEmptyEntries turns a blank line
			// into zero words, which the next line skips.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0])
			{
				case "wait":
					float seconds;
					if (number(words, out seconds)) Host.Run(seconds);
					else Console.WriteLine("usage: wait SECONDS");
					break;
				case "tap":
					Host.Tap();
					break;
				case "drag":
					float dx;
					if (number(words, out dx)) Host.Drag(dx);
					else Console.WriteLine("usage: drag DX");
					break;
				case "click":
					int n = 1;
					// "click Play 2" presses the second active object named Play; a third word
					// that is not an integer gives the usage line.
					if (words.Length < 2 || words.Length > 3 || (words.Length == 3 && !int.TryParse(words[2], out n)))
					{
						Console.WriteLine("usage: click NAME [N]");
						break;
					}
					if (!Host.Press(words[1], n)) Console.WriteLine("no button on: " + line.Substring(5).Trim());
					// A frame runs whether or not anything was pressed.
					Host.Frame();
					break;
				case "back":
					Host.Back();
					break;
				case "look":
					Console.Write(Host.Look());
					Host.Frame();
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine("commands: wait S, tap, drag DX, click NAME [N], back, look, quit");
					break;
			}
		}
		return 0;
	}

	/// <summary>The command's one argument, a number written with a point.</summary>
	private static bool number(string[] words, out float value)
	{
		value = 0;
		// Invariant culture means "0.5" parses the same on any machine; anything but exactly one
		// argument fails and leaves value at 0.
		return words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
	}
}
