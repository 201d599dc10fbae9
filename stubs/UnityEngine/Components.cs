// Stand-in for the game engine's built-in components and assets (UnityEngine): they keep what the
// game's scripts set, and print what a device would play. No renderer, no physics engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Component
	{
		public float orthographicSize;
		public float aspect;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.components.OfType<Camera>().FirstOrDefault();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(position, new Vector3(0, 0, 1));
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		private bool playing;
		private double startTime;

		public void Play()
		{
			playing = true;
			startTime = Host.time;
			Host.Print("Play " + clip.name);
		}

		public void Stop()
		{
			playing = false;
		}

		public bool isPlaying
		{
			get { return playing && (loop || Host.time < startTime + clip.length); }
		}
	}

	public class Animator : Component
	{
		public string state;

		public void Play(string stateName) { state = stateName; }
		public void SetTrigger(string name) { state = name; }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Component
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Collider2D : Component
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class Texture2D : Object
	{
		public byte[] bytes;
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}

	public static class Resources
	{
		/// <summary>What the host registered under the path; else a blank placeholder named after it.</summary>
		public static T Load<T>(string path) where T : Object
		{
			return (T)Host.Load(path, typeof(T));
		}
	}
}
