/*
 * Runs the story scene from the menu and tracks the current slide by the z position of
 * StoryCameraTranslate, 20 units per slide. The menu music is checked when the story starts and
 * again on skip.
 */
using UnityEngine;
using Xunit;

public class StoryTests : GameTest {

	Transform Camera { get { return GameObject.Find("StoryCameraTranslate").transform; } }
	AudioSource MenuMusic { get { return GameObject.Find("BackgroundMusicMenu").GetComponent<AudioSource>(); } }

	[Fact]
	public void SlidesAdvanceByTimeUntilTheReaderTakesOver() {
		StartAtMenu();
		Program.Click("StoryButton");
		Host.Frames(2);
		Assert.False(MenuMusic.isPlaying);
		// After 200 frames the slides have advanced once by time, to z -20.
		Host.Frames(200);
		Assert.Equal(-20f, Camera.position.z);

		// Next goes one slide further, to -40. Two Prev clicks return to 0.
		Program.Click("NextButton");
		Assert.Equal(-40f, Camera.position.z);
		Program.Click("PrevButton");
		Program.Click("PrevButton");
		Assert.Equal(0f, Camera.position.z);
		// After the reader has stepped by hand, 400 frames leave the camera on the first slide, so
		// the timed advance has stopped.
		Host.Frames(400);
		Assert.Equal(0f, Camera.position.z);
	}

	[Fact]
	public void SkipGoesToTheLevelMapWithTheMenuMusic() {
		StartAtMenu();
		Program.Click("StoryButton");
		Program.Click("SkipButton");
		Assert.Equal("levelmap", Host.loadedLevel);
		Assert.True(MenuMusic.isPlaying);
	}
}
