using System;
using System.IO;
using UnityEngine;

// Each test plays the game from a clean start: the engine stand-in forgets every object, the saved
// progress is a fresh file, the example registers its scenes.
[Xunit.Collection("game")]
public abstract class GameTest : IDisposable {

	protected readonly string prefsFile = Path.GetTempFileName();

	protected GameTest() {
		Host.Reset();
		Host.ThrowScriptErrors = true;
		Host.log = s => { };
		Environment.SetEnvironmentVariable("KCF_PLAYERPREFS", prefsFile);
		PlayerPrefs.Reload();
		UnityEngine.Random.seed = 1;
		Program.RegisterScenes();
	}

	protected void StartAtMenu() {
		Host.LoadScene("menu");
		Host.Frames(60);
	}

	public void Dispose() {
		File.Delete(prefsFile);
	}
}
