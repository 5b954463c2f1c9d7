// Stand-in for Unity's Object.Instantiate: clones a whole hierarchy and copies every component's
// serialized fields; references into the original hierarchy are pointed at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	static class Cloner {

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			Host.BeginBuild();
			GameObject copy;
			try {
				copy = CloneTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
				}
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.localPosition = position.Value;
				if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
			}
			finally { Host.EndBuild(); }
			return original is Component oc ? map[oc] : copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = nc;
				go.Attach(nc);
			}
			if (parent != null) go.transform.SetParentKeepLocal(parent);
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			foreach (Component nc in go.components) if (!(nc is Transform)) Host.Added(nc);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabledSilently = b.enabled;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return o != null && map.TryGetValue(o, out Object m) ? m : value;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0])) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Other values, such as an int[] or a List<string>, are shared with the original here,
			// whereas Unity's Instantiate gives the clone its own copy.
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
