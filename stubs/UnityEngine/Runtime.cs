// Stand-in for Unity's runtime services: Time, Application, Screen, SystemInfo, Debug, PlayerPrefs
// (kept in a file), Resources (files under the build's Resources folder), TextAsset and the enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum RuntimePlatform {
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, Android, LinuxPlayer
	}

	public static class Time {
		static float timeScaleValue = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return timeScaleValue; } set { timeScaleValue = Math.Max(0f, value); } }
		internal static void BeginFrame() {
			frameCount++;
			// Each frame advances by the fixed Host.FRAME_TIME, so deltaTime and
			// realtimeSinceStartup follow the frame count, unlike Unity, which measures real
			// elapsed time.
			deltaTime = Host.FRAME_TIME * timeScaleValue;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += Host.FRAME_TIME;
		}
		internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
		internal static void Reset() { timeScaleValue = 1; deltaTime = 0; time = 0; realtimeSinceStartup = 0; timeSinceLevelLoad = 0; frameCount = 0; }
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		/// Loads the scene at the end of the frame.
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		/// <summary>
		/// Quit only logs and sets the host flag, and OpenURL below only logs, where Unity would
		/// quit and open the address.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit()"); Host.quitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL(" + url + ")"); }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static float dpi = 160f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		/// <summary>
		/// The fullscreen argument is ignored in this stub, unlike Unity.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SystemInfo {
		public static string deviceModel = "PC";
	}

	public static class Debug {
		public static bool isDebugBuild = false;
		public static void Log(object message) { Host.log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.log("Warning: " + message); }
		public static void LogError(object message) { Host.log("Error: " + message); }
	}

	/// Kept in a file, as on a device: $KCF_PLAYERPREFS, else PlayerPrefs.txt in the working folder.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string Path {
			get { return Environment.GetEnvironmentVariable("KCF_PLAYERPREFS") ?? "PlayerPrefs.txt"; }
		}
		static Dictionary<string, string> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(Path)) {
					foreach (string line in File.ReadAllLines(Path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
				}
				return values;
			}
		}
		static void Save() { File.WriteAllLines(Path, Values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n"))); }
		/// Reads the file again (a new run of the game).
		public static void Reload() { values = null; }
		public static IEnumerable<KeyValuePair<string, string>> All { get { return Values.OrderBy(p => p.Key); } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}
		/// <summary>
		/// Every set or delete writes the file at once, unlike Unity, which keeps changes in memory
		/// until PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public class TextAsset : Object {
		public string text;
	}

	/// Files copied by the build to Resources/ next to the program.
	public static class Resources {
		public static string folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly string[] images = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
		public static Object Load(string path) {
			string dir = System.IO.Path.Combine(folder, System.IO.Path.GetDirectoryName(path) ?? "");
			string file = System.IO.Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string found = Directory.GetFiles(dir).Where(f => System.IO.Path.GetFileName(f).StartsWith(file + ".")).OrderBy(f => f).FirstOrDefault();
			if (found == null) return null;
			// An image gives an empty 2 by 2 texture whatever the file holds, unlike Unity, which
			// loads its pixels and size.
			if (images.Contains(System.IO.Path.GetExtension(found).ToLowerInvariant())) return new Texture2D(2, 2) { name = file };
			return new TextAsset { name = file, text = File.ReadAllText(found) };
		}
	}
}
