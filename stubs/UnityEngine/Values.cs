// Stand-in for the game engine's value types and static services (UnityEngine): only the members
// that the game's scripts call, doing simply what the engine does for them.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's value types and static services; several of them print through
	/// Host.Print instead of acting on a device.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Exact per-component comparison; Unity's Vector3 == treats nearly equal vectors as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 one { get { return new Vector2(1, 1); } }

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>The game has no 3D colliders: a ray hits nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public static class LayerMask
	{
		/// <summary>
		/// Only UI is known here; Unity also resolves other built-in layer names, such as Default,
		/// which is 0.
		/// </summary>
		public static int NameToLayer(string layerName) { return layerName == "UI" ? 5 : -1; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Print("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/30 of a second for every frame; in Unity deltaTime is the measured length of
		/// the last frame.
		/// </summary>
		public const float deltaTime = 1f / 30f;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		private static bool down, up, escape;
		internal static bool held;
		internal static float x = 384;

		/// <summary>Taps land in the middle of the 768 x 1024 screen; a drag moves across it.</summary>
		public static Vector3 mousePosition { get { return new Vector3(x, 512, 0); } }

		internal static void set(bool down, bool held, bool up, bool escape)
		{
			Input.down = down;
			Input.held = held;
			Input.up = up;
			Input.escape = escape;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
	}

	public enum ScreenOrientation { Portrait, AutoRotation }

	public static class Screen
	{
		private static ScreenOrientation _orientation = ScreenOrientation.Portrait;

		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;

		public static ScreenOrientation orientation
		{
			get { return _orientation; }
			set
			{
				_orientation = value;
				Host.Print("Screen orientation " + value);
			}
		}
	}

	public static class Application
	{
		private static string _persistentDataPath;

		/// <summary>Set by the host; made when missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		public static void OpenURL(string url) { Host.Print("OpenURL " + url); }

		public static void Quit()
		{
			Host.Print("Quit");
			Host.quit = true;
		}
	}

	public enum FullScreenMovieControlMode { Full }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Host.Print("PlayFullScreenMovie " + path);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
