// Stand-in for the engine (Unity): the GameObject tree and the MonoBehaviour messages, as the
// scripts see them. Unity does not run here and is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		internal virtual bool gone { get { return destroyed; } }

		// An Object tests false once destroyed or missing, as in the engine.
		public static implicit operator bool(Object o)
		{
			return o != null && !o.gone;
		}

		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			return Copy(original, parent, original.name + "(Clone)");
		}

		// Copies the tree of objects, shown or not; the scene's copies carry no other components.
		static GameObject Copy(GameObject original, Transform parent, string name)
		{
			GameObject copy = new GameObject(name);
			copy.SetActive(value: false);
			copy.transform.SetParent(parent);
			foreach (Transform child in original.transform)
			{
				Copy(child.gameObject, copy.transform, child.name);
			}
			copy.SetActive(original.activeSelf);
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject g in GameObject.all)
			{
				T c = g.activeInHierarchy ? g.GetComponent<T>() : null;
				if (c != null) return c;
			}
			return null;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public string name;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t) return t;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) b.Switch(true);
			return c;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Switch(value);
		}

		internal void Switch(bool on)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour b) b.Switch(on);
			}
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf) child.gameObject.Switch(on);
			}
		}

		/// <summary>An active object by name.</summary>
		public static GameObject Find(string name)
		{
			// Matches the exact name only. Unity's GameObject.Find also follows a path containing
			// '/'.
			return all.Find(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string name { get { return gameObject.name; } }

		internal override bool gone { get { return gameObject.destroyed; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component, IEnumerable
	{
		List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public void SetParent(Transform p)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A direct child by name, shown or not.</summary>
		public Transform Find(string n)
		{
			// Unity's Transform.Find also follows a "a/b" path, whereas this stub searches only
			// the direct children.
			return children.Find(c => c.name == n);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled sends no OnEnable or OnDisable here, unlike Unity, which sends them when
		/// the object is active.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Switch(bool on)
		{
			if (on && !awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (enabled) Send(on ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls a message method of the script, private ones too, as the engine does.</summary>
		internal void Send(string message)
		{
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (m != null)
				{
					m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}

		/// <summary>
		/// Returns nothing, unlike Unity, which returns a Coroutine. Deactivating the object does
		/// not stop the routine here, whereas Unity stops it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			SceneManagement.SceneHost.Run(routine);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}
