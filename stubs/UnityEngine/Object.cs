// Stand-in for Unity 3.x's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only what the game's scripts call. Scripts' messages (Awake, Start, Update, ...) are
// found by name, as Unity does; the frame loop that sends them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// A destroyed flag makes any dead Object compare equal to null and convert to false. Every
	/// GameObject adds its Transform first, so transform reads components[0], and registers itself
	/// with Host. AddComponent, the active setter and Behaviour.enabled report each change to Host,
	/// which decides when Awake, OnEnable and OnDisable are sent, and deactivating an object also
	/// clears its behaviours' coroutines. SendMessage reaches only an active object and hands each
	/// live MonoBehaviour to Receive. Receive takes a one-parameter method when a value is passed
	/// and one exists, otherwise a parameterless one. Without a value, it falls back to a
	/// one-parameter method fed its type's default. A returned IEnumerator becomes a coroutine
	/// whose first step runs at once.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? IsNull(this) : ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) {
			return Cloner.Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Clone(original, position, rotation);
		}
		public static void Destroy(Object o) { if (!IsNull(o)) Host.toDestroy.Add(o); }
		public static void DestroyImmediate(Object o) { if (!IsNull(o)) Host.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o is Component c ? c.gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.MarkKeep();
		}
		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in Host.Live()) {
				if (!go.active) continue;
				if (type == typeof(GameObject)) { found.Add(go); continue; }
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isPrefab;
		[NonSerialized] bool activeSelf = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Host.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		/// Unity 3 activation: each object has its own flag; SetActiveRecursively sets the subtree.
		public bool active {
			get { return activeSelf && !destroyed; }
			set {
				if (activeSelf == value) return;
				if (!value) foreach (Component c in components) Host.Disabled(c, true);
				activeSelf = value;
				if (value) { Host.AwakeAll(this); foreach (Component c in components) Host.Enabled(c); }
			}
		}
		public void SetActive(bool value) { active = value; }
		public void SetActiveRecursively(bool value) {
			active = value;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(value);
		}

		internal void MarkKeep() {
			keepOnLoad = true;
			foreach (Transform child in transform.children) child.gameObject.MarkKeep();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Added(c);
			return c;
		}
		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class {
			return components.Where(c => c is T && !c.destroyed).Select(c => c as T).ToArray();
		}
		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }
		public Component GetComponentInChildren(Type type) {
			if (!active) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in transform.children) {
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class {
			var list = new List<T>();
			Collect(typeof(T), includeInactive, list);
			return list.ToArray();
		}
		void Collect<T>(Type type, bool includeInactive, List<T> list) where T : class {
			if (!includeInactive && !active) return;
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c as T);
			foreach (Transform child in transform.children) child.gameObject.Collect(type, includeInactive, list);
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject start in Host.Live()) {
					if (start.name != parts[0] || (name.StartsWith("/") && start.transform.parent != null)) continue;
					Transform t = start.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
					if (t != null && t.gameObject.active) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Host.Live()) if (go.name == name && go.active) return go;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue) {
			bool received = false;
			if (active) {
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour mb && !c.destroyed && mb.Receive(methodName, value, hasValue)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } }
		public bool active { get { return owner.active; } set { owner.active = value; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public Camera camera { get { return owner.GetComponent<Camera>(); } }
		public AudioSource audio { get { return owner.GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return owner.GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
	}

	public class Behaviour : Component {
		[NonSerialized] bool isEnabled = true;
		internal bool enabledSilently { set { isEnabled = value; } }
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				if (!value) Host.Disabled(this);
				isEnabled = value;
				if (value) Host.Enabled(this);
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			coroutines.Add(co);
			Host.Step(co);
			return co;
		}

		/// Calls a message by name, as SendMessage does: true when this behaviour has it.
		internal bool Receive(string methodName, object value, bool hasValue) {
			MethodInfo m = hasValue ? Host.Find(GetType(), methodName, 1) : null;
			object[] args = null;
			if (m != null) args = new object[] { value };
			else {
				m = Host.Find(GetType(), methodName, 0);
				if (m == null && !hasValue) m = Host.Find(GetType(), methodName, 1);
				if (m == null) return false;
				if (m.GetParameters().Length == 1) args = new object[] { DefaultOf(m.GetParameters()[0].ParameterType) };
			}
			object result = Host.Call(this, m, args);
			if (result is IEnumerator e) StartCoroutine(e);
			return true;
		}
		static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }
	}
}
