using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;

// Each test plays the game as a new run: every static of the game and its plug-ins back to its
// first value, the engine stand-in without objects, a fresh saved-progress file, the example's scenes.
[Xunit.Collection("game")]
public abstract class GameTest : IDisposable {

	/// <summary>
	/// A new temporary file for each test, handed to PlayerPrefs below and deleted in Dispose.
	/// </summary>
	protected readonly string prefsFile = Path.GetTempFileName();
	protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

	// The statics as a new run of the game has them, read before any test plays.
	static readonly System.Collections.Generic.List<(FieldInfo field, object value)> firstValues = new System.Collections.Generic.List<(FieldInfo, object)>();

	/// <summary>
	/// Runs once, before any test changes a static. Constants and readonly statics are left out,
	/// since current .NET refuses to set a readonly static through reflection once its type is
	/// initialised. Open generic types are skipped because their statics can't be read.
	/// </summary>
	static GameTest() {
		foreach (Assembly assembly in new[] { typeof(GridBehavior).Assembly, typeof(iTween).Assembly }) {
			foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!f.IsLiteral && !f.IsInitOnly) firstValues.Add((f, Copy(f.GetValue(null))));
				}
			}
		}
	}

	/// <summary>
	/// Copies arrays and lists one level deep, so a test that fills or changes them leaves the
	/// stored values as they were; the elements themselves are shared. A list type needs a
	/// constructor taking a collection, as List&lt;T&gt; has.
	/// </summary>
	static object Copy(object value) {
		if (value is Array a) return a.Clone();
		if (value is System.Collections.IList list) return Activator.CreateInstance(value.GetType(), list);
		return value;
	}

	protected GameTest() {
		Host.Reset();
		// Copied again, so the snapshot stays as first read for the next test.
		foreach ((FieldInfo field, object value) in firstValues) field.SetValue(null, Copy(value));
		Host.ThrowScriptErrors = true;
		Host.log = log.Add;
		// Set before Reload, so PlayerPrefs reads this test's new file.
		Environment.SetEnvironmentVariable("KCF_PLAYERPREFS", prefsFile);
		PlayerPrefs.Reload();
		// A fixed seed makes each run of a test play the same way.
		UnityEngine.Random.seed = 1;
		Program.RegisterScenes();
	}

	public void Dispose() {
		File.Delete(prefsFile);
		if (ownLevel != null) File.Delete(ownLevel);
	}

	protected void StartAtMenu() {
		Host.LoadScene("menu");
		Host.Frames(60);
	}

	protected void OpenLevelMap() {
		PlayerPrefs.SetInt("story_seen", 1);
		StartAtMenu();
		Program.Click("PlayButton");
		Host.Frames(2);
	}

	/// From the menu through the level map's level button to the loading screen of the level.
	protected void OpenLevel(string code) {
		PlayerPrefs.SetInt("story_seen", 1);
		// Marks every level before the code in the level map as done, so its button is open; a
		// code not in the map marks them all.
		foreach (string level in ((TextAsset)Resources.Load("level_map")).text.Split(';')) {
			if (level == code) break;
			PlayerPrefs.SetInt("level_" + level, 1);
		}
		StartAtMenu();
		Program.Click("PlayButton");
		Host.Frames(90);
		Program.Click("level_" + code + "/LevelButton");
		Host.Frames(30);
	}

	/// From the menu through the level map and the loading screen into the level, puzzle mode.
	protected void StartLevel(string code) {
		OpenLevel(code);
		Program.Click("StartButton");
		Host.Frames(10);
	}

	protected static GridBehavior Grid { get { return (GridBehavior)UnityEngine.Object.FindObjectOfType(typeof(GridBehavior)); } }
	/// <summary>
	/// GetTile takes the row first.
	/// </summary>
	protected static GameObject Tile(int col, int row) { return Grid.GetTile(row, col); }

	/// The element standing on the tile, if any.
	protected static PuzzleElementBehaviour ElementOn(int col, int row) {
		return Tile(col, row).GetComponentInChildren<PuzzleElementBehaviour>();
	}

	/// Chooses the element on the fan panel and taps the tile.
	protected static void Place(string button, int col, int row) {
		Program.Click(button);
		Program.Tile(col, row);
	}

	protected static void Fly() {
		Program.Click("PlayButton");
	}

	/// Places the level's solution layer through the fan panel, as a player following the hints.
	protected void PlaceSolution(string code) {
		var doc = new XmlDocument();
		doc.Load(Path.Combine(Resources.folder, "Levels", code + ".tmx.xml"));
		XmlNode solutionSet = doc.SelectSingleNode("//tileset[@name='solutions']");
		int firstGid = int.Parse(solutionSet.Attributes["firstgid"].Value);
		// The third layer holds the solution. A gid of firstgid + 2 picks FanDownButton; tile
		// index 7 in a layer 5 wide is column 2, row 1.
		XmlNode layer = doc.SelectNodes("//layer")[2];
		int width = int.Parse(layer.Attributes["width"].Value);
		XmlNodeList tiles = layer.SelectNodes("data/tile");
		string[] buttons = { "FanUpButton", "FanRightButton", "FanDownButton", "FanLeftButton", "PushFanButton", "RotatingFanButton" };
		for (int i = 0; i < tiles.Count; i++) {
			int gid = int.Parse(tiles[i].Attributes["gid"].Value);
			if (gid >= firstGid) Place(buttons[gid - firstGid], i % width, i / width);
		}
	}

	/// Writes a level of the test's own and loads the game scene with it, in puzzle mode. Tiles:
	/// '.' grass, 'M' mountain, '>' '<' '^' 'v' blue hangar, 'r' red hangar (right), 'B' blue and
	/// 'E' red end point, 'W' whirlwind, 'T' white and 't' red trigger, 'X' white and 'x' red blockade.
	protected void PlayOwnLevel(string properties, params string[] rows) {
		// An element's gid is 113 plus its index here, so '>' is 114. '.' and unlisted characters
		// give 0, as does everything but 'M' (gid 1) on the ground layer.
		const string elements = "^>v<.r..B...E...Tt.WXx";
		var xml = new System.Text.StringBuilder("<map><properties>" + properties + "</properties>"
			+ "<tileset firstgid=\"1\" name=\"mountains\"><image width=\"128\" height=\"608\"/></tileset>"
			+ "<tileset firstgid=\"113\" name=\"game_elements\"><image width=\"128\" height=\"192\"/></tileset>");
		foreach (bool ground in new[] { true, false }) {
			xml.Append("<layer width=\"" + rows[0].Length + "\" height=\"" + rows.Length + "\"><data>");
			foreach (char c in string.Concat(rows)) {
				int gid = ground ? (c == 'M' ? 1 : 0) : (elements.IndexOf(c) >= 0 && c != '.' ? 113 + elements.IndexOf(c) : 0);
				xml.Append("<tile gid=\"" + gid + "\"/>");
			}
			xml.Append("</data></layer>");
		}
		// Named by this test's hash code, so a second call in the same test rewrites the same file
		// and Dispose deletes it once.
		ownLevel = Path.Combine(Resources.folder, "Levels", "test_" + GetHashCode() + ".tmx.xml");
		File.WriteAllText(ownLevel, xml.Append("</map>").ToString());
		GridBehavior.levelToLoad = "level_test_" + GetHashCode();
		// Cleared so Count sees only this level's lines.
		log.Clear();
		Host.LoadScene("game");
		Host.Frames(2);
	}
	string ownLevel;

	protected int Count(string line) { return log.Count(l => l.StartsWith(line)); }

	/// Runs frames until the condition holds (at most the given number).
	protected static bool RunUntil(Func<bool> condition, int frames = 3000) {
		// The condition is checked once more after the last frame, so a condition met on that
		// frame still counts.
		for (int i = 0; i < frames && !condition(); i++) Host.Frame();
		return condition();
	}

	/// <summary>
	/// Only active objects are found.
	/// </summary>
	protected static bool Active(string name) { return GameObject.Find(name) != null; }

	protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	/// Lets the tutorial's text steps of the level pass.
	protected static void SkipTutorialTexts() { Host.Frames(400); }
}
