// Stand-in for the Unity engine (not the engine): the host's part. It keeps one scene, advances
// game time frame by frame and sends the messages the engine sends, by name, to the behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		class Timer
		{
			public MonoBehaviour owner;
			public Action action;
			public string name;
			public double due;
			public long seq;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> pendingDestroy = new List<GameObject>();
		static List<Timer> timers = new List<Timer>();
		static long timerSeq;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool running;
		internal static List<Touch> touches = new List<Touch>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Vector3 tilt;
		static double fixedTime;

		/// <summary>Game time in seconds since the scene began.</summary>
		public static double time { get; private set; }

		public static bool quitCalled { get; internal set; }

		/// <summary>
		/// A fixed step of 1/targetFrameRate, or 1/30 s when none is set; Unity's Time.deltaTime is
		/// the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

		/// <summary>Begins a new empty scene.</summary>
		public static void NewScene()
		{
			objects = new List<GameObject>();
			pendingDestroy.Clear();
			timers.Clear();
			touching.Clear();
			touches.Clear();
			keys.Clear();
			tilt = Vector3.zero;
			running = false;
			time = fixedTime = 0;
			quitCalled = false;
			Application.targetFrameRate = 0;
			Soomla.Store.StoreEvents.Reset();
		}

		/// <summary>Keeps the object and its children out of the scene, as a template for Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		public static void UsePrefsFile(string path) { PlayerPrefs.Use(path); }

		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		/// <summary>A touch at a world point, for the next frame.</summary>
		public static void Tap(float x, float y)
		{
			Camera cam = Camera.main;
			// The screen here is always 1280 pixels high and 1280 times the camera's aspect wide;
			// Unity maps through the real screen size.
			float width = 1280f * cam.aspect;
			Vector3 c = cam.transform.position;
			float sx = ((x - c.x) / (2f * cam.orthographicSize * cam.aspect) + 0.5f) * width;
			float sy = ((y - c.y) / (2f * cam.orthographicSize) + 0.5f) * 1280f;
			touches.Add(new Touch { position = new Vector2(sx, sy), phase = TouchPhase.Began });
		}

		/// <summary>The device tilt from now on.</summary>
		public static void Tilt(float x) { tilt = new Vector3(x, 0f, 0f); }

		/// <summary>A key held for the next frame.</summary>
		public static void Key(KeyCode key) { keys.Add(key); }

		public static IEnumerable<GameObject> ActiveObjects { get { return objects.Where(o => o.activeInHierarchy).ToList(); } }

		/// <summary>Runs frames until the given seconds of game time have passed.</summary>
		public static void Run(float seconds)
		{
			double end = time + seconds;
			while (time + deltaTime / 2 < end && !quitCalled) Step();
		}

		/// <summary>One frame: Awake, Start, FixedUpdate and triggers, Update, invokes, audio, destroys.</summary>
		public static void Step()
		{
			running = true;
			time += deltaTime;
			foreach (GameObject go in ActiveObjects)
				foreach (Component c in go.components.ToList())
					if (!c.awoken && go.activeInHierarchy) Awaken(c);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start");
				}
			// Fixed steps are always 0.02 s here. That is Unity's default fixedDeltaTime, which a
			// game can change in Unity.
			while (fixedTime + 0.02 <= time + 1e-6)
			{
				fixedTime += 0.02;
				Broadcast("FixedUpdate");
				Triggers();
			}
			Broadcast("Update");
			long made = timerSeq;
			foreach (Timer t in timers.Where(t => t.seq < made && t.due <= time + 1e-6).OrderBy(t => t.due).ThenBy(t => t.seq).ToList())
			{
				if (timers.Remove(t) && t.owner) t.action();
			}
			foreach (GameObject go in ActiveObjects)
				foreach (AudioSource a in go.components.OfType<AudioSource>()) a.Advance(deltaTime);
			foreach (GameObject go in pendingDestroy.ToList()) Remove(go);
			pendingDestroy.Clear();
			// A tap lasts one frame, in the Began phase only, and a key is held for one frame. In
			// Unity a touch goes through later phases until it ends, and a key stays down until it
			// is released.
			touches.Clear();
			keys.Clear();
		}

		static void Remove(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
			if (go.transform.parentT != null && !go.transform.parentT.gameObject.destroyed) go.transform.parentT.children.Remove(go.transform);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return ActiveObjects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
		}

		static void Awaken(Component c)
		{
			c.awoken = true;
			Send(c, "Awake");
			c.OnActivate();
		}

		/// <summary>Awake for what is new to the scene, then activation, down the active hierarchy.</summary>
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				if (!c.awoken) Awaken(c);
				else c.OnActivate();
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
		}

		/// <summary>Calls the named method, private or public, if the component's class has one.</summary>
		internal static void Send(Component target, string message, params object[] args)
		{
			Type type = target.GetType();
			var key = (type, message, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Schedule(MonoBehaviour owner, Action action, float delay, string name = null)
		{
			timers.Add(new Timer { owner = owner, action = action, name = name, due = time + Math.Max(delay, 1e-4f), seq = timerSeq++ });
		}

		/// <summary>Drops the owner's pending invokes, of one method or, given none, all.</summary>
		internal static void Cancel(MonoBehaviour owner, string name)
		{
			timers.RemoveAll(t => t.owner == owner && t.name != null && (name == null || t.name == name));
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			// Only WaitForSeconds delays the routine; any other yielded value, a nested coroutine
			// included, resumes it next frame. Unity waits for a yielded coroutine to finish.
			float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
			Schedule(owner, () => Resume(owner, routine), wait);
		}

		/// <summary>
		/// Only OnTriggerEnter2D is sent here, and no Rigidbody2D is looked for. Unity also sends
		/// OnTriggerStay2D and OnTriggerExit2D, and needs a Rigidbody2D in the pair.
		/// </summary>
		static void Triggers()
		{
			List<Collider2D> colliders = ActiveObjects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			List<Vector2> at = colliders.Select(c => (Vector2)c.transform.position).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var enter = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (!a.Overlaps(at[i], b, at[j]) || a.gameObject == b.gameObject) continue;
					var pair = a.id < b.id ? (a, b) : (b, a);
					now.Add(pair);
					if (!touching.Contains(pair)) enter.Add(pair);
				}
			touching = now;
			foreach (var (a, b) in enter)
			{
				SendTrigger(a, b);
				SendTrigger(b, a);
			}
		}

		/// <summary>Colliders of objects switched off stop touching, so switched on again they enter anew.</summary>
		internal static void Untouch()
		{
			touching.RemoveWhere(p => !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);
		}

		static void SendTrigger(Collider2D self, Collider2D other)
		{
			if (!self.enabled || !other.enabled || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled) Send(b, "OnTriggerEnter2D", other);
		}

		/// <summary>The collider under a point, among enabled colliders of active objects.</summary>
		internal static Collider2D ColliderAt(Vector2 point)
		{
			return ActiveObjects.SelectMany(o => o.components.OfType<Collider2D>()).FirstOrDefault(c => c.enabled && c.Contains(point));
		}

		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			Transform s = source.transform, t = copy.transform;
			t.localPosition = s.localPosition;
			t.localScale = s.localScale;
			t.eulerAngles = s.eulerAngles;
			t.parentT = parent;
			parent?.children.Add(t);
			map[source] = copy;
			map[s] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.children) CloneTree(child.gameObject, t, map);
			return copy;
		}

		/// <summary>Field values of a copied component; references into the copied hierarchy point at the copies.</summary>
		internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					object v = f.GetValue(from);
					if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
					else if (v is Dictionary<string, object> values) v = new Dictionary<string, object>(values);
					f.SetValue(to, v);
				}
		}
	}
}
