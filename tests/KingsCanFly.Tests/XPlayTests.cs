/*
 * Plays the game as a pad-equipped Android phone. The constructor sets the platform, device model
 * and navigationHidden 1 before each test, and tests set navigationHidden to 2 to hand control to
 * touch. Keys sends pad keys in order: r and l step through the offered fans, cross places or
 * selects, triangle deletes and square flies. Hold presses a shoulder around one key, and
 * Hilighted reads the tile under XPlayTileHilight.
 */
using UnityEngine;
using Xunit;

public class XPlayTests : GameTest {

	/// <summary>
	/// xUnit builds a new instance for every test, so these settings are made again each time.
	/// </summary>
	public XPlayTests() {
		Application.platform = RuntimePlatform.Android;
		SystemInfo.deviceModel = "R800i";
		Host.androidConfiguration["navigationHidden"] = 1;
	}

	static void Keys(params string[] keys) { foreach (string key in keys) Program.Key(key); }
	/// Holds a shoulder button while the d-pad key is pressed.
	static void Hold(KeyCode shoulder, string key) {
		Input.PressKey(shoulder);
		// One frame with the shoulder down comes before the key, and two frames follow the
		// release.
		Host.Frame();
		Program.Key(key);
		Input.ReleaseKey(shoulder);
		Host.Frames(2);
	}

	static GameObject Hilighted { get { return Find<XPlayTileHilight>().GetTile(); } }

	[Fact]
	public void ALevelIsPlacedAndFlownByThePad() {
		StartLevel("1_4");
		Assert.False(Active("Cross"));			// the pad's hints show only in a tutorial
		// Three r presses choose the down fan. The moves and cross place it on 5,2, where its
		// direction 2 is checked.
		Keys("r", "r", "r", "left", "left", "up", "up", "cross");
		Assert.Equal(2, ElementOn(5, 2).GetDirection());
		Keys("r", "r", "left", "down", "down", "down", "down", "cross");
		Keys("r", "r", "right", "right", "right", "right", "right", "down", "cross");
		Keys("r", "left", "up", "up", "up", "up", "cross");
		Assert.NotNull(ElementOn(8, 3));
		Keys("square");
		Assert.Equal(BaseBehaviour.State.Gameplay, BaseBehaviour.state);
		Assert.True(RunUntil(() => GridBehavior.levelDone));
		Host.Frames(30);
		Keys("cross");
		Assert.Equal("levelmap", Host.loadedLevel);
	}

	[Fact]
	public void APlacedFanIsMovedAndDeletedByThePad() {
		StartLevel("1_4");
		// The second cross lands on the fan just placed and selects it.
		Keys("r", "r", "r", "left", "left", "up", "up", "cross", "cross");
		Assert.Equal(PlacerBehaviour.PlacerState.ElementSelectedForRemoval, Find<PlacerBehaviour>().placerState);
		// With the fan selected, left moves the fan and the hilight together to 4,2.
		Keys("left");
		Assert.NotNull(ElementOn(4, 2));
		Assert.Same(Tile(4, 2), Hilighted);
		Keys("triangle");
		Assert.Null(ElementOn(4, 2));
		// After the delete, the hilight keeps moving from 4,2 to 3,2.
		Keys("left");
		Assert.Same(Tile(3, 2), Hilighted);
	}

	[Fact]
	public void TheCameraFollowsTheHilightFromTheStartAndGlidesForATouchTutorial() {
		StartLevel("1_4");
		Keys("right", "right", "right");
		Host.Frames(60);
		Vector3 rig = GameObject.Find("CameraController").transform.position;
		// After 60 frames the rig's x and z sit within 0.5 in total of the hilighted tile.
		Assert.True(Mathf.Abs(rig.x - Hilighted.transform.position.x) + Mathf.Abs(rig.z - Hilighted.transform.position.z) < 0.5f);

		// With touch in hands, level 4_1 glides the camera to tile 12,9 within 120 frames.
		Host.androidConfiguration["navigationHidden"] = 2;
		StartLevel("4_1");
		Host.Frames(120);
		rig = GameObject.Find("CameraController").transform.position;
		Assert.True(Mathf.Abs(rig.x - Tile(12, 9).transform.position.x) + Mathf.Abs(rig.z - Tile(12, 9).transform.position.z) < 0.5f);
	}

	[Fact]
	public void ThePadGoesOnAfterTouchDeletesOrSelectsAFan() {
		StartLevel("1_4");
		Keys("r", "cross", "cross");
		Host.androidConfiguration["navigationHidden"] = 2;
		Host.Frames(2);
		// Touch deletes the fan the pad selected. Back on the pad, right moves the hilight to its
		// former tile's right neighbour.
		Program.Click("FanDeleteButton");
		Host.androidConfiguration["navigationHidden"] = 1;
		Host.Frames(2);
		GameObject before = Hilighted;
		Keys("right");
		Assert.Same(before.GetComponent<TilePropertiesBehaviour>().GetRight(), Hilighted);

		Place("FanDownButton", 8, 4);
		Keys("left");
		// Touch selects the fan on 8,4, and a pad right then moves it to 9,4.
		Program.Tile(8, 4);
		Keys("right");
		Assert.NotNull(ElementOn(9, 4));
	}

	[Fact]
	public void AnotherAndroidPhoneIsTouchOnly() {
		SystemInfo.deviceModel = "GT-I9000";
		StartLevel("1_4");
		Assert.False(Active("XPlayTileHilight"));
		// This device model gets no hilight and shows the undo panel.
		Assert.True(Active("UndoPanel"));
	}

	[Fact]
	public void ShouldersCycleTheOfferedFansOrTurnTheCameraWhileHeld() {
		StartLevel("1_4");
		FanPanel panel = Find<FanPanel>();
		// The first r hilights button 0. Three more come back to it, so the panel cycles through
		// three fans, and l steps back from 0 to 2.
		Keys("r");
		Assert.True(panel.buttons[0].GetComponent<UIButtonFanMessage>().hilight.active);
		Keys("r", "r", "r");
		Assert.True(panel.buttons[0].GetComponent<UIButtonFanMessage>().hilight.active);
		Assert.False(panel.buttons[2].GetComponent<UIButtonFanMessage>().hilight.active);
		Keys("l");
		Assert.True(panel.buttons[2].GetComponent<UIButtonFanMessage>().hilight.active);
		Assert.False(panel.buttons[0].GetComponent<UIButtonFanMessage>().hilight.active);

		GameObject before = Hilighted;
		// Holding JoystickButton5 with left turns the camera: the hilight and the chosen fan stay.
		Hold(KeyCode.JoystickButton5, "left");
		Assert.Same(before, Hilighted);
		Assert.True(panel.buttons[2].GetComponent<UIButtonFanMessage>().hilight.active);
		// After the turn, up moves the hilight to the tile's right neighbour.
		Keys("up");
		Assert.Same(before.GetComponent<TilePropertiesBehaviour>().GetRight(), Hilighted);
	}

	[Fact]
	public void SlidingThePadInHandsControlBackToTouch() {
		StartLevel("1_4");
		Assert.True(Active("XPlayTileHilight"));
		Assert.False(Active("UndoPanel"));
		Host.androidConfiguration["navigationHidden"] = 2;
		Host.Frames(2);
		Assert.False(Active("XPlayTileHilight"));
		Assert.True(Active("UndoPanel"));
		Keys("r", "cross");
		// With touch in hands, pad keys place nothing and the count at index 1 stays 0.
		Assert.Equal(0, PlacerBehaviour.numPlacedFan[1]);
	}

	[Fact]
	public void ThePadRunsTheMenusAndThePLAYTutorial() {
		StartAtMenu();
		// The first cross reaches the story. After Skip, cross opens the tutorial chooser, and
		// another cross picks the PLAY tutorial.
		Keys("down", "up", "cross");
		Assert.Equal("story", Host.loadedLevel);
		Program.Click("SkipButton");
		Host.Frames(2);
		Keys("cross");
		Assert.True(Active("XPlayTutorialChooser"));
		Keys("cross");
		Host.Frames(30);
		Assert.True(Tutorial.usePLAYTutorial);
		Keys("cross");
		// A third cross unpauses the game. Two frames later the tutorial hints at the up key but
		// not at cross.
		Assert.False(CameraController.gameIsPaused);
		Host.Frames(2);
		Assert.True(Active("XPlayControlHilight/Up"));
		Assert.False(Active("XPlayControlHilight/Cross"));

		Keys("up");
		Hold(KeyCode.JoystickButton5, "up");
		Hold(KeyCode.JoystickButton4, "up");
		Program.Click("TutorialTextTopDisplay");
		Keys("r");								// the shoulder reaches the fan the step asks for
		Assert.Equal(1, Count("Element chosen: Fan Down"));
		Host.Frame();
		Keys("right", "right", "right", "up", "cross");
		Assert.NotNull(ElementOn(10, 2));
		Keys("r", "down", "down", "down", "down", "right", "cross");	// cross chooses where a fan fits
		Host.Frame();
		// The second cross places the chosen fan on 11,6.
		Keys("cross");
		Assert.NotNull(ElementOn(11, 6));
		Host.Frame();
		// Square flies the tutorial level, which must finish.
		Keys("square");
		Assert.True(RunUntil(() => GridBehavior.levelDone));
	}
}
