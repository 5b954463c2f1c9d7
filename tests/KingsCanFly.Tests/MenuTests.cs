/*
 * Starts the menu scene with StartAtMenu and checks where its buttons lead and what they do to the
 * saved PlayerPrefs. Some tests call StartAtMenu twice or change prefs between clicks, so the
 * second pass sees what the first one saved.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	[Fact]
	public void PlayShowsTheStoryTheFirstTimeThenTheLevelMap() {
		StartAtMenu();
		Program.Click("PlayButton");
		// Without story_seen, Play leads to the story. Once the key is set, a fresh menu leads to
		// the level map.
		Assert.Equal("story", Host.loadedLevel);

		PlayerPrefs.SetInt("story_seen", 1);
		StartAtMenu();
		Program.Click("PlayButton");
		Assert.Equal("levelmap", Host.loadedLevel);
	}

	[Fact]
	public void CreditsShowAndHide() {
		StartAtMenu();
		Program.Click("CreditsButton");
		Assert.True(Active("CreditsScreen"));
		Program.Click("CreditsHideButton");
		Assert.False(Active("CreditsScreen"));
	}

	[Fact]
	public void ResetNoKeepsProgressAndResetYesForgetsIt() {
		PlayerPrefs.SetInt("level_1_1", 1);
		PlayerPrefs.SetInt("story_seen", 1);
		StartAtMenu();
		Program.Click("ResetButton");
		// No keeps the level key. Yes deletes both the level key and story_seen.
		Program.Click("ResetNoButton");
		Assert.False(Active("ResetScreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_1_1"));

		Program.Click("ResetButton");
		Program.Click("ResetYesButton");
		Assert.False(PlayerPrefs.HasKey("level_1_1"));
		Assert.False(PlayerPrefs.HasKey("story_seen"));
	}

	[Fact]
	public void DebugButtonsShowOnlyInADebugBuild() {
		StartAtMenu();
		// GUI.drawn holds the immediate-mode controls drawn so far. The unlock button is absent
		// while isDebugBuild is false.
		Assert.DoesNotContain(GUI.drawn, c => c.text == "Unlock levels");

		Debug.isDebugBuild = true;
		// One frame lets the GUI draw again with the debug flag on, so the debug buttons exist to
		// be clicked.
		Host.Frame();
		Program.Click("Unlock levels");
		// Unlock levels sets level_7_1 to 1, and Buy combo sets the combo pack key.
		Assert.Equal(1, PlayerPrefs.GetInt("level_7_1"));
		Program.Click("Buy combo");
		Assert.Equal(1, PlayerPrefs.GetInt("iap_level_combo_pack"));
		Program.Click("Weblevels");
		Assert.Equal("levelmap_old", Host.loadedLevel);
	}

	[Fact]
	public void EscapeQuits() {
		StartAtMenu();
		Program.Key("Escape");
		Assert.True(Host.quitRequested);
	}
}
