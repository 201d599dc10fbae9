// Stand-in for the game engine's player loop: keeps the world's objects and runs their scripts frame
// by frame on simulated time. Host is also the one surface that the start (example/) and the tests
// drive: frames, input, button presses, assets, the printed screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double due;
		}

		private class Timer
		{
			public MonoBehaviour owner;
			public double due;
			public Action action;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<Timer> timers = new List<Timer>();
		private static readonly List<GameObject> pendingDestroys = new List<GameObject>();
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		internal static double time;
		private static int frame;

		/// <summary>Where the device's output (sounds, ads, links, logs) is printed.</summary>
		public static TextWriter Out = Console.Out;

		/// <summary>Base address that every http and https request is sent to instead, when set.</summary>
		public static string server;

		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool quit;

		public static void Print(string line)
		{
			Out.WriteLine(line);
		}

		//=========================
		// THE HOST'S SURFACE
		//=========================
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray()) Destroy(go);
			flushDestroys();
			objects.Clear();
			pendingStarts.Clear();
			routines.Clear();
			timers.Clear();
			contacts.Clear();
			assets.Clear();
			time = 0;
			frame = 0;
			quit = false;
			server = null;
			Input.set(false, false, false, false);
			HeyzapAds.reset();
			GoogleIAB.paid = false;
			Social.reset();
		}

		/// <summary>Runs frames for that much game time, at least one.</summary>
		public static void Run(float seconds)
		{
			int count = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
			for (int i = 0; i < count && !quit; i++) Frame();
		}

		/// <summary>One tap on the screen: the button goes down one frame and up the next.</summary>
		public static void Tap()
		{
			Input.set(true, true, false, false);
			Frame();
			Input.set(false, false, true, false);
			Frame();
		}

		/// <summary>
		/// A drag from the middle of the screen: the button goes down, the touch moves dx across ten
		/// frames, then it is lifted where it stopped.
		/// </summary>
		public static void Drag(float dx)
		{
			Input.set(true, true, false, false);
			Frame();
			for (int i = 1; i <= 10; i++)
			{
				Input.x = 384 + dx * i / 10;
				Frame();
			}
			Input.set(false, false, true, false);
			Frame();
			Input.x = 384;
		}

		/// <summary>The device's back key, for one frame.</summary>
		public static void Back()
		{
			Input.set(false, false, false, true);
			Frame();
		}

		/// <summary>
		/// Presses the button on the n-th active object of that name, as the click listener set in the
		/// engine's editor would. False when there is none, or its Button is not interactable.
		/// </summary>
		public static bool Press(string name, int n = 1)
		{
			GameObject go = named(name).Skip(n - 1).FirstOrDefault();
			if (go == null || !clickable(go)) return false;
			Button button = go.GetComponent<Button>();
			if (button != null && !button.interactable) return false;
			go.SendMessage("onButtonClick");
			return true;
		}

		/// <summary>The first active object of that name, a "(Clone)" suffix ignored.</summary>
		public static GameObject Find(string name)
		{
			return named(name).FirstOrDefault();
		}

		private static IEnumerable<GameObject> named(string name)
		{
			return Scene().Where(o => o.activeInHierarchy && baseName(o.name) == name);
		}

		/// <summary>What Resources.Load gives for that path.</summary>
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
		}

		/// <summary>Takes the object out of the scene: a prefab that is only copied.</summary>
		public static GameObject Template(GameObject go)
		{
			go.template = true;
			return go;
		}

		/// <summary>Makes the object supply any component asked of it, as a blank prefab does.</summary>
		public static GameObject Placeholder(GameObject go)
		{
			go.placeholder = true;
			return go;
		}

		/// <summary>The screen: each active text with its path, and each button, on or off.</summary>
		public static string Look()
		{
			StringBuilder screen = new StringBuilder();
			foreach (GameObject root in Scene().Where(o => o.transform.parent == null)) look(root, root.name, screen);
			return screen.ToString();
		}

		private static void look(GameObject go, string path, StringBuilder screen)
		{
			if (!go.active) return;
			foreach (Component component in go.components)
			{
				if (component is Text) screen.AppendLine(path + ": " + ((Text)component).text);
				if (component is CCText) screen.AppendLine(path + ": " + ((CCText)component).Text);
			}
			bool click = clickable(go);
			Button button = go.components.OfType<Button>().FirstOrDefault() ?? (click ? go.GetComponent<Button>() : null);
			if (button != null || click) screen.AppendLine(path + (button == null || button.interactable ? " [on]" : " [off]"));
			foreach (Transform child in go.transform.children.ToArray()) look(child.gameObject, path + "/" + child.name, screen);
		}

		private static bool clickable(GameObject go)
		{
			return go.components.OfType<MonoBehaviour>().Any(mb => method(mb.GetType(), "onButtonClick") != null);
		}

		private static string baseName(string name)
		{
			return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7) : name;
		}

		//=========================
		// THE FRAME
		//=========================
		public static void Frame()
		{
			frame++;
			time += Time.deltaTime;

			foreach (MonoBehaviour mb in pendingStarts.ToArray())
			{
				if (!alive(mb) || !mb.gameObject.activeInHierarchy) continue;
				pendingStarts.Remove(mb);
				mb.started = true;
				Call(mb, "Start");
			}

			List<MonoBehaviour> scripts = Scene().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(mb => mb.started).ToList();
			foreach (MonoBehaviour mb in scripts)
			{
				if (alive(mb) && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			}

			foreach (Routine routine in routines.ToArray())
			{
				if (!alive(routine.owner) || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
				else if (routine.frame <= frame && time >= routine.due - 1e-6) step(routine);
			}

			foreach (Timer timer in timers.ToArray())
			{
				if (time < timer.due - 1e-6 || !timers.Remove(timer)) continue;
				if (timer.owner == null || alive(timer.owner)) timer.action();
			}

			touch();
			flushDestroys();
			Input.set(false, Input.held, false, false);
		}

		private static void touch()
		{
			List<BoxCollider2D> boxes = Scene().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
			HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					Vector3 d = a.transform.position - b.transform.position;
					if (Math.Abs(d.x) >= (a.size.x + b.size.x) / 2 || Math.Abs(d.y) >= (a.size.y + b.size.y) / 2) continue;
					touching.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					enter(a.gameObject, b);
					enter(b.gameObject, a);
				}
			}
			contacts = touching;
		}

		private static void enter(GameObject go, Collider2D other)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (alive(mb)) Call(mb, "OnTriggerEnter2D", other);
			}
		}

		//=========================
		// OBJECTS AND SCRIPTS
		//=========================
		internal static List<GameObject> Scene()
		{
			return objects.Where(o => o.inScene).ToList();
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
			{
				foreach (GameObject o in Tree(child.gameObject)) yield return o;
			}
		}

		private static bool alive(MonoBehaviour mb)
		{
			return mb.gameObject != null && mb.gameObject.inScene;
		}

		internal static Component Add(GameObject go, Type type)
		{
			Component component = go.attach((Component)Activator.CreateInstance(type));
			if (go.placeholder && component is MonoBehaviour) fill(component);
			if (component is MonoBehaviour && go.inScene && go.activeInHierarchy) wake((MonoBehaviour)component);
			return component;
		}

		// A placeholder's script gets a placeholder child for each public object field still empty.
		private static void fill(Component script)
		{
			foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				bool isObject = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType);
				if (!isObject || field.GetValue(script) != null) continue;
				GameObject child = Placeholder(new GameObject(field.Name));
				child.transform.parent = script.transform;
				child.transform.localPosition = Vector3.zero;
				if (field.FieldType == typeof(GameObject)) field.SetValue(script, child);
				else if (typeof(Transform).IsAssignableFrom(field.FieldType)) field.SetValue(script, child.transform);
				else field.SetValue(script, Add(child, field.FieldType));
			}
		}

		internal static void Enable(GameObject go)
		{
			if (!go.inScene) return;
			foreach (GameObject o in Tree(go).ToArray())
			{
				if (!o.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToArray()) wake(mb);
			}
		}

		private static void wake(MonoBehaviour mb)
		{
			if (!mb.awake)
			{
				mb.awake = true;
				Call(mb, "Awake");
			}
			Call(mb, "OnEnable");
			if (!mb.started && !pendingStarts.Contains(mb)) pendingStarts.Add(mb);
		}

		internal static GameObject Copy(GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject root = copyTree(original, null, copies);
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			foreach (KeyValuePair<Object, Object> pair in copies.ToArray())
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					object value = field.GetValue(pair.Key);
					Object copy;
					if (value is Object && copies.TryGetValue((Object)value, out copy)) value = copy;
					field.SetValue(pair.Value, value);
				}
			}
			Enable(root);
			return root;
		}

		private static GameObject copyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject go = new GameObject(original.name);
			go.active = original.active;
			go.tag = original.tag;
			go.placeholder = original.placeholder;
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			copies[original] = go;
			copies[original.transform] = go.transform;
			foreach (Component component in original.components.Skip(1))
			{
				copies[component] = go.attach((Component)Activator.CreateInstance(component.GetType()));
			}
			foreach (Transform child in original.transform.children.ToArray()) copyTree(child.gameObject, go.transform, copies);
			return go;
		}

		internal static void Destroy(GameObject go)
		{
			if (go != null) pendingDestroys.Add(go);
		}

		private static void flushDestroys()
		{
			while (pendingDestroys.Count > 0)
			{
				GameObject go = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				if (go.destroyed) continue;
				List<GameObject> tree = Tree(go).ToList();
				foreach (GameObject o in tree)
				{
					foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().Where(mb => mb.awake)) Call(mb, "OnDestroy");
				}
				foreach (GameObject o in tree)
				{
					o.destroyed = true;
					foreach (Component component in o.components) component.destroyed = true;
					objects.Remove(o);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				routines.RemoveAll(r => r.owner.destroyed);
				timers.RemoveAll(t => t.owner != null && t.owner.destroyed);
				pendingStarts.RemoveAll(mb => mb.destroyed);
			}
		}

		internal static Object Load(string path, Type type)
		{
			Object asset;
			if (!assets.TryGetValue(path, out asset))
			{
				string last = path.Substring(path.LastIndexOf('/') + 1);
				if (type == typeof(AudioClip)) asset = new AudioClip { name = last, length = 1 };
				else asset = Template(Placeholder(new GameObject(last)));
				assets[path] = asset;
			}
			return asset;
		}

		//=========================
		// COROUTINES, INVOKES, MESSAGES
		//=========================
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			step(routine);
		}

		private static void step(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.frame = frame + 1;
			routine.due = wait == null ? 0 : time + wait.seconds;
		}

		/// <summary>Runs the action after that much game time, unless its owner is destroyed first.</summary>
		internal static void Later(float seconds, Action action, MonoBehaviour owner = null)
		{
			timers.Add(new Timer { owner = owner, due = time + seconds, action = action });
		}

		/// <summary>Calls a method by name on the most derived class of the script that declares it.</summary>
		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = method(mb.GetType(), name);
			if (m == null) return;
			try
			{
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}

		private static MethodInfo method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
			}
			return methods[key] = m;
		}
	}
}
