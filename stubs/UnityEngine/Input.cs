// Stand-in for Unity's Input: the state the host sets before a frame (keys, mouse buttons and
// position, scroll wheel, touches); "down" and "up" last for the one frame in which they happen.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Values here are numbered in declaration order, not with Unity's KeyCode numbers, so casting
	/// an int gives a different key.
	/// </summary>
	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Menu,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] buttonHeld = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
		static Touch[] touchArray = new Touch[0];
		static float scroll;

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int b) { return buttonDown[b]; }
		public static bool GetMouseButtonUp(int b) { return buttonUp[b]; }
		/// <summary>
		/// Any axis but the scroll wheel reads 0 here; Unity reads the axis set up under that name.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? scroll : 0f; }
		public static int touchCount { get { return touchArray.Length; } }
		public static Touch[] touches { get { return (Touch[])touchArray.Clone(); } }

		// The host's side.
		public static void PressKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		public static void MoveMouse(Vector3 position) { mousePosition = position; }
		public static void PressMouse(int b) { if (!buttonHeld[b]) { buttonHeld[b] = true; buttonDown[b] = true; } }
		public static void ReleaseMouse(int b) { if (buttonHeld[b]) { buttonHeld[b] = false; buttonUp[b] = true; } }
		public static void Scroll(float amount) { scroll = amount; }
		public static void SetTouches(params Touch[] t) { touchArray = t; }

		internal static void EndFrame() {
			down.Clear(); up.Clear();
			for (int i = 0; i < 3; i++) { buttonDown[i] = false; buttonUp[i] = false; }
			scroll = 0;
		}
		internal static void Reset() {
			held.Clear(); EndFrame(); touchArray = new Touch[0];
			for (int i = 0; i < 3; i++) buttonHeld[i] = false;
		}
	}
}
