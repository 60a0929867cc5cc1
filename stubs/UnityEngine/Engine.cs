// Stand-in for the Unity engine (UnityEngine): Engine is the stand-in's own class that plays the engine's part
// for a host or a test (frames, messages, coroutines, input, screen, folders, level loads); Time reads its clock from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static long counter;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<Object, float> destroyAt = new Dictionary<Object, float>();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static bool quiet;
		internal static float fixedTime;
		public static readonly List<Exception> errors = new List<Exception>();
		public static int frameCount;

		/// <summary>The folder of Application.persistentDataPath (saves, PlayerPrefs.txt).</summary>
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SailingShips");
		/// <summary>The folder Resources.Load reads: src/Assets/Resources of the repository the program runs in.</summary>
		public static string resourcesPath = FindResources();
		/// <summary>The screen's size in pixels.</summary>
		public static int screenWidth = 1920, screenHeight = 1080;
		/// <summary>Where the mouse is, in pixels from the bottom left.</summary>
		public static Vector3 mousePosition;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>The addresses Application.OpenURL was asked to open, in turn.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		internal static Vector3 lastMousePosition;
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static readonly List<Touch> touches = new List<Touch>();
		/// <summary>The project's input axes (its InputManager's, as the host declares them) and where each stands, -1 to 1.</summary>
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static AsyncOperation levelLoad;

		static string FindResources()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) return Path.Combine(d.FullName, "src", "Assets", "Resources");
			return Path.Combine("src", "Assets", "Resources");
		}

		/// <summary>Presses a key (or mouse button, KeyCode.Mouse0 + n): Input.GetKeyDown sees it in the next frame only, GetKey until it is released.</summary>
		public static void Press(KeyCode key)
		{
			if (keysHeld.Add(key)) keysDown.Add(key);
		}

		/// <summary>Releases a key: Input.GetKeyUp sees it in the next frame only.</summary>
		public static void Release(KeyCode key)
		{
			if (keysHeld.Remove(key)) keysUp.Add(key);
		}

		/// <summary>A finger touches the screen: TouchPhase.Began in the next frame, Stationary after.</summary>
		public static void TouchDown(int fingerId, Vector2 position)
		{
			touches.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began });
		}

		/// <summary>A finger moves: TouchPhase.Moved in the next frame, Stationary after.</summary>
		public static void TouchMove(int fingerId, Vector2 position)
		{
			int i = touches.FindIndex(t => t.fingerId == fingerId);
			touches[i] = new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Moved };
		}

		/// <summary>A finger leaves the screen: TouchPhase.Ended in the next frame, then the touch is gone.</summary>
		public static void TouchUp(int fingerId)
		{
			int i = touches.FindIndex(t => t.fingerId == fingerId);
			Touch touch = touches[i];
			touch.phase = TouchPhase.Ended;
			touches[i] = touch;
		}

		// At a frame's end: presses, releases and touch phases have been seen once.
		static void EndInputFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch touch = touches[i];
				touch.phase = TouchPhase.Stationary;
				touches[i] = touch;
			}
			lastMousePosition = mousePosition;
		}

		/// <summary>The level Application.LoadLevelAsync asked for and the host has not loaded yet; -1 when none.</summary>
		public static int requestedLevel
		{
			get { return levelLoad == null ? -1 : levelLoad.level; }
		}

		/// <summary>Unity's part of loading the requested level, for the host that then builds it: every object goes but those kept by DontDestroyOnLoad, and the load is done. Returns the level, -1 when none was asked for.</summary>
		public static int LoadRequestedLevel()
		{
			AsyncOperation load = levelLoad;
			if (load == null) return -1;
			levelLoad = null;
			foreach (GameObject go in Objects())
				if (go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
			load.done = true;
			return load.level;
		}

		internal static void Register(GameObject go)
		{
			go.order = counter++;
			objects.Add(go);
		}

		internal static List<GameObject> Objects()
		{
			objects.RemoveAll(o => o.destroyed);
			return new List<GameObject>(objects);
		}

		internal static T Quietly<T>(Func<T> make)
		{
			bool was = quiet;
			quiet = true;
			try
			{
				return make();
			}
			finally
			{
				quiet = was;
			}
		}

		internal static object Send(Component c, string message, params object[] args)
		{
			MethodInfo m;
			string key = c.GetType().FullName + ":" + message + ":" + args.Length;
			if (!messages.TryGetValue(key, out m))
			{
				Type[] types = args.Select(a => a.GetType()).ToArray();
				for (Type t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
				messages[key] = m;
			}
			if (m == null) return null;
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		// As Unity's console: an exception in a script is logged, and the frame goes on.
		static void Report(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!behaviours.Contains(mb)) behaviours.Add(mb);
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "OnEnable");
		}

		static void Subtree(GameObject go, List<MonoBehaviour> found)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) found.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Subtree(child.gameObject, found);
		}

		internal static void Activate(GameObject go)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			Subtree(go, found);
			foreach (MonoBehaviour mb in found)
				if (mb.gameObject.activeInHierarchy) Awaken(mb);
		}

		internal static void Deactivate(GameObject go)
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			Subtree(go, found);
			foreach (MonoBehaviour mb in found)
			{
				if (mb.awoken && mb.enabled && !mb.destroyed) Send(mb, "OnDisable");
				StopCoroutines(mb);
			}
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && mb.awoken) Send(mb, value ? "OnEnable" : "OnDisable");
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				List<MonoBehaviour> found = new List<MonoBehaviour>();
				Subtree(go, found);
				foreach (MonoBehaviour mb in found)
					if (mb.awoken) Send(mb, "OnDestroy");
				if (go.transform.parent != null) go.transform.SetParentQuiet(null, false);
				MarkDestroyed(go);
				return;
			}
			Component c = obj as Component;
			if (c is Transform) return;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.isActiveAndEnabled) Send(mb, "OnDisable");
				if (mb != null && mb.awoken) Send(mb, "OnDestroy");
				c.owner.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			co.startFrame = frameCount;
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.stopped = true;
		}

		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					break;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					co.stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds) co.wait = ((WaitForSeconds)current).seconds;
				co.waiting = current as Coroutine;
				return;
			}
			co.done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.stopped || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.stopped = true;
					continue;
				}
				if (co.startFrame == frameCount || (co.waiting != null && !co.waiting.done && !co.waiting.stopped)) continue;
				if (co.wait > 0)
				{
					co.wait -= Time.deltaTime;
					if (co.wait > 0) continue;
				}
				Step(co);
			}
			coroutines.RemoveAll(co => co.done || co.stopped);
		}

		/// <summary>The project's script execution order: scripts of a lower number are called first, those not named at 0.</summary>
		public static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

		static MonoBehaviour[] Ordered()
		{
			return behaviours.OrderBy(b => executionOrder.TryGetValue(b.GetType(), out int order) ? order : 0).ToArray();
		}

		static void Call(string message, params object[] args)
		{
			behaviours.RemoveAll(b => b.destroyed);
			foreach (MonoBehaviour mb in Ordered())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, message, args);
		}

		/// <summary>The player leaves the game (true) or comes back to it (false), as a phone tells Unity: OnApplicationPause goes to every active script.</summary>
		public static void ApplicationPause(bool pause)
		{
			Call("OnApplicationPause", pause);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Ordered())
			{
				if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				IEnumerator routine = Send(mb, "Start") as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
		}

		static void FlushDestroyed()
		{
			foreach (KeyValuePair<Object, float> pair in new List<KeyValuePair<Object, float>>(destroyAt))
			{
				if (Time.time < pair.Value) continue;
				destroyAt.Remove(pair.Key);
				destroyQueue.Add(pair.Key);
			}
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
		}

		/// <summary>Runs one frame of the given length in seconds: Start, FixedUpdate with the rigidbodies' step, Update, coroutines, LateUpdate, then the objects destroyed in it go and the input of the frame is spent.</summary>
		public static void Frame(float seconds)
		{
			frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += seconds;
			RunStarts();
			fixedTime += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Call("FixedUpdate");
				Rigidbody.Simulate(Time.fixedDeltaTime);
			}
			Call("Update");
			RunCoroutines();
			Call("LateUpdate");
			FlushDestroyed();
			EndInputFrame();
		}

		/// <summary>Destroys every object, clears the clock, the input and the requests to the host: a new, empty scene.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			destroyAt.Clear();
			kept.Clear();
			errors.Clear();
			keysHeld.Clear();
			keysDown.Clear();
			keysUp.Clear();
			touches.Clear();
			axes.Clear();
			mousePosition = lastMousePosition = Vector3.zero;
			levelLoad = null;
			quit = false;
			openedURLs.Clear();
			frameCount = 0;
			fixedTime = 0;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}
}
