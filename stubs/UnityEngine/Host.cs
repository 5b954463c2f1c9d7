// Stand-in for the Unity player's runtime: the frame loop (Awake, Start, Update, coroutines,
// LateUpdate, OnGUI, destruction), scene loading through builders the host registers, and the
// settings a device would give (platform, device model, debug build, Android configuration).
// `Host` is the host-facing side: the example program and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		public const float FRAME_TIME = 1f / 60f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string levelToLoad;
		static int building;

		/// Lines printed by Debug.Log and the stand-ins; the host may also print them as they come.
		public static Action<string> log = Console.WriteLine;
		public static string loadedLevel = "";
		public static bool quitRequested;
		/// Android configuration fields the device stand-in answers (AndroidJavaObject.Get).
		public static Dictionary<string, int> androidConfiguration = new Dictionary<string, int> { { "screenLayout", 2 }, { "navigationHidden", 2 } };

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// Builds a scene at once (the first scene, or a test's own).
		public static void LoadScene(string name) {
			levelToLoad = name;
			LoadPending();
		}

		/// Runs one frame, as the player does.
		public static void Frame() {
			Time.BeginFrame();
			RunAwake();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (!mb.started && Runs(mb)) { mb.started = true; Send(mb, "Start"); }
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Runs(mb)) Send(mb, "Update");
			foreach (MonoBehaviour mb in Behaviours()) {
				if (!mb.active) continue;
				foreach (Coroutine co in mb.coroutines.ToArray()) if (Time.time >= co.waitUntil) Step(co);
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Runs(mb)) Send(mb, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Runs(mb)) Send(mb, "OnGUI");
			GUI.EndFrame();
			DestroyPending();
			Input.EndFrame();
			LoadPending();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// Forgets every object, scene and setting (tests start each case clean).
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) go.destroyed = true;
			objects.Clear(); toAwake.Clear(); toDestroy.Clear(); scenes.Clear();
			levelToLoad = null; loadedLevel = ""; quitRequested = false; building = 0;
			Time.Reset(); Input.Reset();
			Application.platform = RuntimePlatform.LinuxPlayer;
			SystemInfo.deviceModel = "PC";
			Debug.isDebugBuild = false;
			GUI.drawn.Clear();
			androidConfiguration["navigationHidden"] = 2;
		}

		/// Marks a template object as a prefab: not in the scene, never updated, only cloned.
		public static GameObject Prefab(GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				objects.Remove(t.gameObject);
				t.gameObject.isPrefab = true;
				foreach (Component c in t.gameObject.components) toAwake.Remove(c as MonoBehaviour);
			}
			return go;
		}

		/// While a scene builder runs, Awake waits until the whole scene is wired.
		public static void BeginBuild() { building++; }
		public static void EndBuild() { if (--building == 0) RunAwake(); }

		/// An object of the scene by name, active or not.
		public static GameObject FindAny(string name) { return Live().FirstOrDefault(o => o.name == name); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToArray(); }
		static IEnumerable<MonoBehaviour> Behaviours() {
			return Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.active && mb.awoken; }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c) {
			if (c is MonoBehaviour mb && !c.gameObject.isPrefab) {
				toAwake.Add(mb);
				if (building == 0 && c.gameObject.active) RunAwake();
			}
		}
		internal static void AwakeAll(GameObject go) { if (building == 0 && !go.isPrefab) RunAwake(); }

		static void RunAwake() {
			if (building > 0) return;
			while (true) {
				int index = toAwake.FindIndex(m => m.destroyed || m.gameObject.active);
				if (index < 0) return;
				MonoBehaviour next = toAwake[index];
				toAwake.RemoveAt(index);
				if (next.destroyed || next.awoken) continue;
				next.awoken = true;
				Send(next, "Awake");
				if (next.enabled && next.gameObject.active) Send(next, "OnEnable");
			}
		}

		internal static void Enabled(Component c) {
			if (c is MonoBehaviour mb && mb.awoken && mb.gameObject.active && mb.enabled) Send(mb, "OnEnable");
		}
		/// Disabling a behaviour keeps its coroutines; deactivating its object stops them.
		internal static void Disabled(Component c, bool deactivated = false) {
			if (c is MonoBehaviour mb && mb.awoken && mb.gameObject.active && mb.enabled) Send(mb, "OnDisable");
			if (deactivated && c is MonoBehaviour stopped) stopped.coroutines.Clear();
		}

		internal static void Step(Coroutine co) {
			while (co.stack.Count > 0) {
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { co.stack.Clear(); Report(ex); break; }
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is WaitForSeconds w) { co.waitUntil = Time.time + w.seconds; return; }
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.waitUntil = Time.time + 1e-6f;
				return;
			}
			co.owner.coroutines.Remove(co);
		}

		static void DestroyPending() {
			while (toDestroy.Count > 0) {
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is Transform tr) { DestroyNow(tr.gameObject); return; }
			if (o is Component c) {
				Destroying(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (o is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component comp in go.components.ToArray()) Destroying(comp);
				foreach (Component comp in go.components) comp.destroyed = true;
				go.transform.SetParentKeepLocal(null);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			o.destroyed = true;
		}

		static void Destroying(Component c) {
			if (!(c is MonoBehaviour mb)) return;
			Disabled(mb);
			if (mb.awoken) Send(mb, "OnDestroy");
		}

		internal static void RequestLevel(string name) { levelToLoad = name; }

		static void LoadPending() {
			if (levelToLoad == null) return;
			string name = levelToLoad;
			levelToLoad = null;
			if (!scenes.TryGetValue(name, out Action builder)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded: the host has no builder for it (not built).");
				return;
			}
			foreach (GameObject go in Live()) if (!go.keepOnLoad && go.transform.parent == null) DestroyNow(go);
			toDestroy.Clear();
			loadedLevel = name;
			Time.LevelLoaded();
			BeginBuild();
			try { builder(); }
			finally { EndBuild(); }
			foreach (GameObject go in Live().ToArray()) {
				if (!go.keepOnLoad) continue;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>()) if (Runs(mb)) Send(mb, "OnLevelWasLoaded", 1);
			}
		}

		internal static MethodInfo Find(Type type, string name, int args) {
			var key = (type, name, args);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		static void Send(MonoBehaviour mb, string message, int level = -1) {
			MethodInfo m = Find(mb.GetType(), message, level >= 0 ? 1 : 0);
			if (m == null) return;
			object result = Call(mb, m, level >= 0 ? new object[] { level } : null);
			if (result is IEnumerator e && message == "Start") mb.StartCoroutine(e);
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args) {
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException ex) { Report(ex.InnerException); return null; }
		}

		/// A script's exception is logged and the frame goes on, as in the Unity player.
		static void Report(Exception ex) {
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
			if (ThrowScriptErrors) throw new Exception("Script error", ex);
		}
		/// Tests set this so that a script's exception fails them.
		public static bool ThrowScriptErrors;
	}
}
