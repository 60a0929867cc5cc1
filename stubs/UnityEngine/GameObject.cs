// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal long order;
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transform = rect ? new RectTransform() : new Transform();
			transform.owner = this;
			this.components.Add(transform);
			Engine.Register(this);
			foreach (Type t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy)
			{
				if (was) Engine.Deactivate(this);
				else Engine.Activate(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform))
			{
				Transform old = transform;
				transform = new RectTransform();
				transform.owner = this;
				old.ReplaceWith(transform);
				components[components.IndexOf(old)] = transform;
				return transform;
			}
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null) AddComponent(required.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy && !Engine.quiet) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)(object)c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>
		/// A name is compared whole, so one containing '/' is matched here as a plain name, whereas
		/// Unity reads such a name as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects())
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined in the project gives an empty array in this stub, unlike
		/// Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.Objects())
				if (go.activeInHierarchy && go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		public GameObject gameObject
		{
			get { return this; }
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (owner != null && owner.activeInHierarchy) Engine.EnabledChanged(this, value);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && owner != null && owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.stopped = true;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Coroutine waiting;
		internal float wait;
		internal int startFrame;
		internal bool stopped, done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
