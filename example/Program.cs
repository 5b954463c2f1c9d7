// The example: plays the Unity player's part for Kings Can Fly. It registers a builder per scene with
// the engine stand-in, starts at "menu" as the game does, runs the frames and takes typed commands
// (one a line; "help" lists them), printing what it did and every Debug.Log line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	public const string HELP = @"commands:
  frames N              advance N frames (1/60 s each)
  click NAME            tap the button NAME (a UI object, or a GUI button's text)
  hold NAME             press the button NAME for 1.5 s
  tile COL ROW          tap the grid tile at column COL, row ROW (row 0 at the top)
  tap X Y               tap the screen at X Y (pixels, origin bottom left)
  drag X1 Y1 X2 Y2 [B]  drag with mouse button B (0 left, 1 right)
  scroll AMOUNT         turn the mouse wheel
  key NAME              press and release a key (keydown NAME / keyup NAME hold it)
  show NAME             an object's active state, position and text
  gui                   the GUI buttons drawn in the last frame
  prefs                 the saved PlayerPrefs
  rate yes|later|never  answer the rate popup
  slide out|in          slide the Xperia PLAY gamepad out or in
  quit";

	public static void Main(string[] args) {
		Setup(args);
		Console.WriteLine("Kings Can Fly (example player). Type 'help' for the commands.");
		Start();
		string line;
		// The loop ends on a quit request from the game, at end of input, or on the quit command.
		// Blank lines and lines starting with # are skipped without being echoed.
		while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			string scene = Host.loadedLevel;
			// A failing command prints its message and the loop goes on; a scene change is
			// reported by comparing the loaded level before and after.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
			if (Host.loadedLevel != scene) Console.WriteLine("(scene \"" + Host.loadedLevel + "\")");
		}
	}

	/// Options: --platform NAME, --device MODEL, --pad (gamepad slid out), --debug (debug build),
	/// --prefs FILE (the PlayerPrefs file).
	public static void Setup(string[] args) {
		// Options that take a value consume the next argument through ++i; a missing value throws,
		// and unknown arguments are ignored.
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
				case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true); break;
				case "--device": SystemInfo.deviceModel = args[++i]; break;
				case "--pad": Host.androidConfiguration["navigationHidden"] = 1; break;
				case "--debug": Debug.isDebugBuild = true; break;
				// The environment variable is set before PlayerPrefs reloads so the reload reads
				// the given file.
				case "--prefs": Environment.SetEnvironmentVariable("KCF_PLAYERPREFS", args[++i]); PlayerPrefs.Reload(); break;
			}
		}
	}

	public static void RegisterScenes() {
		Host.RegisterScene("menu", MenuScene.Build);
		Host.RegisterScene("story", MenuScene.BuildStory);
		Host.RegisterScene("levelmap", LevelMapScene.Build);
		Host.RegisterScene("levelmap_old", LevelMapScene.BuildOld);
		Host.RegisterScene("game", GameScene.Build);
	}

	public static void Start() {
		RegisterScenes();
		Host.LoadScene("menu");
		// Sixty frames of 1/60 s give the menu one second to start.
		Host.Frames(60);
	}

	/// <summary>
	/// The invariant culture makes 1.5 parse the same under any locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The rest keeps the inner spaces, so click, hold and show accept names containing spaces.
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0]) {
			case "help": Console.WriteLine(HELP); break;
			case "frames": Host.Frames(int.Parse(w[1])); break;
			case "click": Click(rest); break;
			case "hold": Hold(rest); break;
			case "tile": Tile(int.Parse(w[1]), int.Parse(w[2])); break;
			case "tap": Tap(new Vector3(F(w[1]), F(w[2]), 0)); break;
			case "drag": Drag(new Vector3(F(w[1]), F(w[2]), 0), new Vector3(F(w[3]), F(w[4]), 0), w.Length > 5 ? int.Parse(w[5]) : 0); break;
			case "scroll": Input.Scroll(F(w[1])); Host.Frame(); break;
			case "key": Key(w[1]); break;
			case "keydown": Input.PressKey(ParseKey(w[1])); Host.Frame(); break;
			case "keyup": Input.ReleaseKey(ParseKey(w[1])); Host.Frame(); break;
			case "show": Console.WriteLine(Show(rest)); break;
			case "gui": foreach (GUI.Control c in GUI.drawn) Console.WriteLine("  " + c.kind + " '" + c.text + "'"); break;
			case "prefs": foreach (var p in PlayerPrefs.All) Console.WriteLine("  " + p.Key + " = " + p.Value); break;
			case "rate": RateMeListener.Answer(w[1]); Host.Frame(); break;
			// out sets 1 and any other word sets 2; two frames pass so the change is seen.
			case "slide": Host.androidConfiguration["navigationHidden"] = w[1] == "out" ? 1 : 2; Host.Frames(2); break;
			default: Console.WriteLine("! unknown command; type 'help'"); break;
		}
	}

	static GameObject Named(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) throw new Exception("no active object named " + name);
		return go;
	}

	/// A tap on a UI button, as NGUI delivers it; a GUI button is tapped at its place on the screen.
	public static void Click(string name) {
		GameObject go = GameObject.Find(name);
		if (go != null) {
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Host.Frame();
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			// OnPress true, a frame, then OnPress false and OnClick, and another frame, which is
			// the order the press and tap see.
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Host.Frame();
			return;
		}
		GUI.Control control = GUI.drawn.FirstOrDefault(c => c.kind == "Button" && c.text == name);
		// The default value returned when no button matches has a null kind.
		if (control.kind == null) throw new Exception("no active object or GUI button named " + name);
		Rect r = control.screenRect;
		// GUI rects count y from the top and the screen from the bottom. A rect (100, 50, 200, 40)
		// on a 480-high screen is tapped at (200, 410).
		Tap(new Vector3(r.x + r.width / 2, Screen.height - (r.y + r.height / 2), 0));
	}

	public static void Hold(string name) {
		GameObject go = Named(name);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		// Ninety frames of 1/60 s make the 1.5 s hold.
		Host.Frames(90);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Host.Frame();
	}

	public static void Tap(Vector3 position) {
		Input.MoveMouse(position);
		Input.PressMouse(0);
		Host.Frame();
		Input.ReleaseMouse(0);
		Host.Frame();
	}

	/// Taps the screen where the camera sees the grid tile.
	public static void Tile(int col, int row) {
		GridBehavior grid = (GridBehavior)UnityEngine.Object.FindObjectOfType(typeof(GridBehavior));
		if (grid == null) throw new Exception("no grid in this scene");
		// GetTile takes the row first, the reverse of the command's order.
		Vector3 screen = Camera.main.WorldToScreenPoint(grid.GetTile(row, col).transform.position);
		Tap(new Vector3(screen.x, screen.y, 0));
	}

	/// A drag with the mouse button; on a touch device button 0 is one finger and button 1 two
	/// fingers, the second one mirrored around the drag's start.
	public static void Drag(Vector3 from, Vector3 to, int button) {
		// Touches are simulated only on Android and iPhone; other platforms get only the mouse.
		bool touch = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		Input.MoveMouse(from);
		Input.PressMouse(button);
		if (touch) Fingers(from, from, button, TouchPhase.Began);
		Host.Frame();
		// Ten even steps: from (0, 0) to (100, 0) the pointer is at 10, 20 and so on up to 100.
		for (int i = 1; i <= 10; i++) {
			Vector3 at = from + (to - from) * (i / 10f);
			Input.MoveMouse(at);
			if (touch) Fingers(from, at, button, TouchPhase.Moved);
			Host.Frame();
		}
		Input.ReleaseMouse(button);
		if (touch) Fingers(from, to, button, TouchPhase.Ended);
		Host.Frame();
		// Calling with no touches clears them after the drag ends.
		Input.SetTouches();
	}

	static void Fingers(Vector3 start, Vector3 at, int button, TouchPhase phase) {
		var first = new Touch { fingerId = 0, position = at, phase = phase };
		if (button == 0) Input.SetTouches(first);
		else Input.SetTouches(first, new Touch { fingerId = 1, position = start * 2 - at + new Vector3(0, 100, 0), phase = phase });
	}

	static KeyCode ParseKey(string name) {
		switch (name.ToLowerInvariant()) {
			case "up": return KeyCode.UpArrow;
			case "down": return KeyCode.DownArrow;
			case "left": return KeyCode.LeftArrow;
			case "right": return KeyCode.RightArrow;
			case "cross": return KeyCode.JoystickButton0;
			case "circle": return KeyCode.JoystickButton1;
			case "square": return KeyCode.JoystickButton2;
			case "triangle": return KeyCode.JoystickButton3;
			case "l": return KeyCode.JoystickButton4;
			case "r": return KeyCode.JoystickButton5;
			case "select": return KeyCode.JoystickButton6;
			case "start": return KeyCode.JoystickButton7;
		}
		// Any other name is parsed as a KeyCode, ignoring case; an unknown name throws.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	public static void Key(string name) {
		KeyCode key = ParseKey(name);
		Input.PressKey(key);
		Host.Frame();
		Input.ReleaseKey(key);
		Host.Frame();
	}

	public static string Show(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) {
			// GameObject.Find sees only active objects, so a second search tells an inactive
			// object from a missing one.
			GameObject inactive = Host.FindAny(name);
			return name + ": " + (inactive != null ? "inactive" : "not in the scene");
		}
		string text = string.Join(" | ", go.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => t.Length > 0));
		AudioSource audio = go.GetComponent<AudioSource>();
		ParticleEmitter particles = go.GetComponent<ParticleEmitter>();
		int children = go.transform.childCount;
		// GetComponentsInChildren counts the object itself along with its active descendants.
		if (children > 0) text += (text.Length > 0 ? " | " : "") + go.GetComponentsInChildren<Transform>().Length + " active objects";
		if (particles != null) text += (text.Length > 0 ? " | " : "") + particles.particleCount + " particles";
		return name + ": active at " + go.transform.position + (text.Length > 0 ? " \"" + text.Replace("\n", " ") + "\"" : "")
			+ (audio != null ? (audio.isPlaying ? " (playing " : " (not playing ") + (audio.clip != null ? audio.clip.name : "") + ")" : "");
	}
}
