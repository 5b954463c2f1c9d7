// Stand-in for Unity's immediate-mode GUI. Nothing is drawn: each control is recorded for the host
// (GUI.drawn), and a Button answers true in the frame in which the host released the mouse inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class GUIStyle {
		public string name;
		public GUIStyle(string name) { this.name = name; }
		/// <summary>
		/// Makes a new style that keeps only the name; Unity looks the name up in the current
		/// GUI.skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
	}

	public class GUISkin : Object { }

	public static class GUI {
		public struct Control {
			public string kind, text;
			public Rect screenRect;
		}

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		/// The controls of the last OnGUI pass, in screen coordinates (y from the top).
		public static List<Control> drawn = new List<Control>();
		static List<Control> drawing = new List<Control>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2? click;

		internal static void BeginFrame() {
			drawing = new List<Control>();
			offsets.Clear();
			click = Input.GetMouseButtonUp(0) ? new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) : (Vector2?)null;
		}
		internal static void EndFrame() { drawn = drawing; matrix = Matrix4x4.identity; }

		static Vector2 Offset { get { return offsets.Count > 0 ? offsets.Peek() : Vector2.zero; } }

		static bool Record(string kind, Rect r, string text) {
			Vector2 o = Offset;
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + o.x + r.width, r.y + o.y + r.height, 0));
			var screen = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			drawing.Add(new Control { kind = kind, text = text, screenRect = screen });
			// Only the release point counts here; Unity's Button also needs the press to have
			// begun on the same control.
			return click.HasValue && screen.Contains(click.Value);
		}

		public static bool Button(Rect r, string text) { return Record("Button", r, text); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Record("Button", r, text.Length > 0 ? text : style.name); }
		public static bool Button(Rect r, Texture image) { return Record("Button", r, image != null ? image.name : ""); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Record("Button", r, style.name); }
		public static void Label(Rect r, string text) { Record("Label", r, text); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text); }
		public static void Label(Rect r, Texture image) { Record("Label", r, image != null ? image.name : ""); }
		public static void Box(Rect r, string text) { Record("Box", r, text); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, text.Length > 0 ? text : style.name); }
		public static void Box(Rect r, Texture image) { Record("Box", r, image != null ? image.name : ""); }
		/// <summary>
		/// Returns the text unchanged; Unity's TextArea returns the edited text.
		/// </summary>
		public static string TextArea(Rect r, string text) { Record("TextArea", r, text); return text; }
		/// <summary>
		/// Returns the value unchanged; Unity's slider returns the dragged value.
		/// </summary>
		public static float HorizontalSlider(Rect r, float value, float left, float right) { Record("Slider", r, value.ToString()); return value; }

		public static void BeginGroup(Rect r) { offsets.Push(Offset + new Vector2(r.x, r.y)); }
		public static void BeginGroup(Rect r, string text, GUIStyle style) { Record("Group", r, style.name); BeginGroup(r); }
		public static void EndGroup() { if (offsets.Count > 0) offsets.Pop(); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) {
			offsets.Push(Offset + new Vector2(position.x - scroll.x, position.y - scroll.y));
			return scroll;
		}
		public static void EndScrollView() { EndGroup(); }
	}
}
