/*
 * Opens single levels with OpenLevel and reads the LoadingScreen component's label and child
 * objects. The checks cover which tip, info panel and fan indicators a level shows before Start is
 * pressed, and what Start then hides. Screen looks the component up again on every access.
 */
using UnityEngine;
using Xunit;

public class LoadingScreenTests : GameTest {

	static LoadingScreen Screen { get { return GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>(); } }

	[Fact]
	public void ALevelWithAFirstTimeTipShowsIt() {
		OpenLevel("1_1");
		Assert.Equal("Tip:\nBlow the ships from start to end using the fans.", Screen.label.text);
		// A tip level shows the ready sprite and hides the loading sprite.
		Assert.True(Screen.readySprite.active);
		Assert.False(Screen.loadingSprite.active);
	}

	[Fact]
	public void ALevelWithAnInfoScreenShowsItInsteadOfTheIndicators() {
		OpenLevel("2_1");
		Assert.True(Screen.info2_1.active);
		Assert.False(Screen.indicatorParent.active);
	}

	[Fact]
	public void FanIndicatorsShowWhichFansTheLevelOffers() {
		// Setting the seed before OpenLevel makes the random text choice the same on every run.
		UnityEngine.Random.seed = 2;		// a tip of the level's chapter, not the one-in-ten fluff text
		OpenLevel("2_5");
		// Level 2_5 offers the lift fan but not the rotating fan. Each fan has a pair of
		// indicators, of which exactly one is active.
		Assert.True(Screen.indicatorPushFan.active);
		Assert.False(Screen.indicatorPushFanUnavailable.active);
		Assert.False(Screen.indicatorRotFan.active);
		Assert.True(Screen.indicatorRotFanUnavailable.active);
		Assert.StartsWith("Tip:\n", Screen.label.text);
	}

	[Fact]
	public void StartHidesTheScreenAndUnpausesTheGame() {
		OpenLevel("1_4");
		Assert.True(CameraController.gameIsPaused);
		Program.Click("StartButton");
		Assert.False(LoadingScreen.loadingScreenVisible);
		// Start also deactivates the loading camera's object, besides unpausing the game.
		Assert.False(Screen.loadingCamera.gameObject.active);
		Assert.False(CameraController.gameIsPaused);
	}
}
