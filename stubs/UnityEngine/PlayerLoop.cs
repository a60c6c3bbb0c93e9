// Stand-in only, no Unity counterpart: the player's frame loop, scene loading and object registry, driven by the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static float step = 0.02f;
		public static Action<string> sceneLoader;
		public static Func<string, Object> assetLoader;
		public static bool quitRequested;
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> live = new List<Component>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly HashSet<Type> core = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingLoad;
		internal static int building;

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float at, rate;
			internal bool dead;
		}

		// One frame: time, input, Start, Update, invokes and coroutines, triggers, LateUpdate, end-of-frame destroys, then a pending scene load.
		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			Input.NewFrame();
			live.RemoveAll(c => c.destroyed);
			Component[] all = live.ToArray();
			foreach (Component c in all) if (c.on && !c.started) { c.started = true; Send(c, "Start"); }
			foreach (Component c in all) if (c.on && c.started) Send(c, "Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.dead || Time.time + 1e-4f < i.at) continue;
				if (i.rate > 0f) i.at += i.rate; else i.dead = true;
				if (i.owner) Send(i.owner, i.method); else i.dead = true;
			}
			invokes.RemoveAll(i => i.dead);
			foreach (Coroutine r in routines.ToArray()) if (!r.done && r.Due) r.Next();
			routines.RemoveAll(r => r.done);
			Physics.Simulate();
			foreach (Component c in live.ToArray()) if (c.on && c.started) Send(c, "LateUpdate");
			Bury();
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		static void Bury()
		{
			while (doomed.Count > 0)
			{
				Object[] d = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in d) Kill(o);
			}
		}

		// Runs build with Awake/OnEnable held back, then sends them to every active scene object, as a scene load does.
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) foreach (GameObject g in objects.ToArray()) if (g.transform.p is null) Refresh(g);
		}

		// Builds a prefab: the returned root and its hierarchy are never in the scene, never get messages, and survive loads and Reset.
		// Loaded during a frame, it wakes nothing in the scene.
		public static GameObject Asset(Func<GameObject> build)
		{
			building++;
			try { GameObject g = build(); g.asset = true; return g; }
			finally { building--; }
		}

		// Loads at once: destroys scene objects not kept by DontDestroyOnLoad, then builds the scene through sceneLoader.
		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (GameObject g in objects.ToArray()) if (g.transform.p is null && !g.asset && !g.keep) Kill(g);
			Application.loadedLevelName = name;
			Build(() => sceneLoader?.Invoke(name));
			Bury(); // What the scene's Awakes destroy is gone before its first frame, so it never starts.
			if (pendingLoad != null) pendingLoad.isDone = true;
			pendingLoad = null;
		}

		// Destroys every scene object (DontDestroyOnLoad ones too; prefabs stay) and clears timers, coroutines, time and flags.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.p is null && !g.asset) Kill(g);
			live.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			exceptions.Clear();
			pendingLevel = null;
			pendingLoad = null;
			building = 0;
			quitRequested = Application.runInBackground = false;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void Refresh(GameObject g)
		{
			if (building > 0) return;
			foreach (Component c in g.components.ToArray()) Refresh(c);
			foreach (Transform t in g.transform.kids.ToArray()) Refresh(t.gameObject);
		}

		// Awake the first time the object is active, then OnEnable/OnDisable as its state changes.
		internal static void Refresh(Component c)
		{
			GameObject g = c.gameObject;
			if (building > 0 || g is null || c is Transform || c.destroyed || g.IsAsset) return;
			if (!c.awoken && g.activeInHierarchy)
			{
				c.awoken = true;
				live.Add(c);
				Send(c, "Awake");
			}
			bool on = !c.destroyed && g.activeInHierarchy && (!(c is Behaviour b) || b.enabledField);
			if (on == c.on) return;
			c.on = on;
			Send(c, on ? "OnEnable" : "OnDisable");
		}

		internal static void Kill(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				Transform[] all = g.GetComponentsInChildren<Transform>(true);
				foreach (Transform t in all) foreach (Component c in t.gameObject.components.ToArray()) Farewell(c);
				g.transform.SetParentRaw(null);
				foreach (Transform t in all)
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					foreach (Component c in t.gameObject.components) c.destroyed = true;
				}
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				Farewell(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Farewell(Component c)
		{
			if (c.on)
			{
				c.on = false;
				Send(c, "OnDisable");
			}
			if (c.awoken) Send(c, "OnDestroy");
		}

		// Calls a message on c by reflection (private and inherited methods too); an IEnumerator result runs as a coroutine.
		internal static bool Send(Component c, string name, object arg = null)
		{
			MethodInfo m = Method(c.GetType(), name, arg != null);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (Exception e) { Report(e is TargetInvocationException t ? t.InnerException : e); }
			return true;
		}

		// The most derived method of that name with no parameter or one, preferring one parameter when an argument is given.
		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo best)) return best;
			for (Type t = type; best == null && !core.Contains(t); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && n <= 1 && (best == null || (n == 1) == withArg)) best = m;
				}
			return methods[(type, name, withArg)] = best;
		}
	}
}
