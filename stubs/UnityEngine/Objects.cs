// Stand-in for the game engine's object model (UnityEngine): not the engine, only the members that
// the game's scripts call. Objects live in Host's world; Host runs their scripts frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's object model over Host's object list; unlike the engine, Instantiate
	/// casts to GameObject, so a component passed in throws InvalidCastException, and Destroy
	/// passes Host null for a component, which Unity would destroy.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		private string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)(Object)Host.Copy((GameObject)(Object)original);
		}

		public static void Destroy(Object obj)
		{
			Host.Destroy(obj as GameObject);
		}

		// A destroyed object counts as null, as in the engine.
		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool template;
		internal bool placeholder;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			// Every new object gets a RectTransform here, where a plain GameObject in Unity gets a
			// Transform.
			attach(new RectTransform());
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool inScene
		{
			get { return !destroyed && (transform.parent == null ? !template : transform.parent.gameObject.inScene); }
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			active = value;
			if (!wasActive && activeInHierarchy) Host.Enable(this);
		}

		internal Component attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Host.Add(this, typeof(T));
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T) return (T)component;
			}
			// On a placeholder object a missing component is added and returned, where Unity's
			// GetComponent gives null.
			return placeholder ? AddComponent<T>() : null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject go in Host.Tree(this))
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component component in go.components)
				{
					if (component is T) return (T)component;
				}
			}
			return placeholder ? AddComponent<T>() : null;
		}

		public static GameObject Find(string name)
		{
			// Compares whole names only; Unity's Find also follows a slash-separated path through
			// the hierarchy.
			return Host.Scene().Find(go => go.activeInHierarchy && go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.Scene().Find(go => go.activeInHierarchy && go.tag == tag);
		}

		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour) Host.Call((MonoBehaviour)component, methodName);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public bool CompareTag(string tag)
		{
			return gameObject.tag == tag;
		}
	}

	public class Transform : Component
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (_parent != null) _parent.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// Sums parent offsets only; Unity also applies the parents' rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class RectTransform : Transform
	{
	}

	public class MonoBehaviour : Component
	{
		internal bool awake;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Host.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Host.Later(time, () => Host.Call(this, methodName), this);
		}
	}
}
