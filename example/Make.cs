// Part of the example (the Unity player's part): small helpers that build scene objects as the Unity
// editor would have saved them, with blank placeholder meshes, materials, clips and textures.
using System;
using UnityEngine;

public static class Make {

	/// A scene object, under a parent when one is given.
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParentLocal(parent.transform);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Inactive(string name, GameObject parent = null) {
		GameObject go = Obj(name, parent);
		go.active = false;
		return go;
	}

	/// An NGUI button: a label and a collider; the click goes to target.functionName when one is given.
	public static GameObject Button(string name, GameObject parent, GameObject target = null, string functionName = null, bool label = true) {
		GameObject go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		if (label) go.AddComponent<UILabel>().text = name;
		if (functionName != null) {
			UIButtonMessage message = go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = functionName;
		}
		return go;
	}

	public static UILabel Label(string name, GameObject parent, string text = "") {
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, GameObject parent, string sprite = "") {
		UISprite s = Obj(name, parent).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	static int placeholders;
	public static Material Material(string name) { return new Material { name = name }; }
	public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	public static GUISkin Skin() { return new GUISkin { name = "skin" }; }

	/// A model: a child with a blank mesh and a renderer with its own material.
	public static GameObject Model(string name, GameObject parent, string material = null) {
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name + " mesh " + ++placeholders };
		go.AddComponent<MeshRenderer>().sharedMaterial = Material(material ?? name);
		return go;
	}

	public static Animation Animation(GameObject go, string clip) {
		Animation a = go.AddComponent<Animation>();
		a.clip = new AnimationClip { name = clip };
		return a;
	}

	/// A template object for Instantiate: out of the scene, never updated.
	public static GameObject Prefab(string name, Action<GameObject> build) {
		var go = new GameObject(name);
		build(go);
		return Host.Prefab(go);
	}

	public static T With<T>(GameObject go, Action<T> set) where T : Component {
		T c = go.AddComponent<T>();
		set(c);
		return c;
	}
}

static class TransformExtensions {
	/// Parents without moving: the editor's hierarchy as saved (local values).
	public static void SetParentLocal(this Transform t, Transform parent) {
		Vector3 p = t.localPosition;
		t.parent = parent;
		t.localPosition = p;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}
}
