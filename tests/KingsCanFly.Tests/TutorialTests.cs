using UnityEngine;
using Xunit;

public class TutorialTests : GameTest {

	/// One finger (left mouse button), then two fingers (right button) twice, as the steps ask.
	static void MoveTheCamera() {
		foreach (int button in new[] { 0, 1, 1 }) {
			Program.Drag(new Vector3(500, 300, 0), new Vector3(600, 350, 0), button);
			Host.Frames(3);
		}
	}

	static string Text { get { return GameObject.Find("TutorialTextTopDisplay/Text").GetComponent<UILabel>().text; } }

	[Fact]
	public void TheFirstLevelsTutorialRunsToItsEnd() {
		// On the Windows player the tutorial speaks of mouse buttons.
		Application.platform = RuntimePlatform.WindowsPlayer;
		StartLevel("1_1");
		Assert.StartsWith("Welcome to the Air Kingdom!", Text);
		Assert.False(Active("PlayButton"));
		Program.Tap(new Vector3(500, 300, 0));		// a click is no camera move
		Host.Frames(3);
		Assert.EndsWith("with the left mouse button.", Text);
		Program.Drag(new Vector3(500, 300, 0), new Vector3(600, 350, 0), 0);
		Host.Frames(3);
		Assert.Equal("Now try the right mouse button!", Text);
		MoveTheCamera();
		Assert.StartsWith("Right now, you're in Puzzle Mode", Text);
		// Clicking the text display moves a text-only step on.
		Program.Click("TutorialTextTopDisplay");
		Program.Click("FanDownButton");
		Host.Frame();
		Assert.Equal("Place the Fan on the mountain.", Text);
		// The down fan goes on (10,2) and the left fan on (11,6), as the steps ask.
		Program.Tile(10, 2);
		Host.Frame();
		Program.Click("FanLeftButton");
		Host.Frame();
		Program.Tile(11, 6);
		Host.Frame();
		Assert.StartsWith("Press the Airship button", Text);
		Host.Frame();
		Assert.True(Active("TutorialButtonArrow"));
		Fly();
		Assert.True(RunUntil(() => GridBehavior.levelDone));
		Host.Frames(2);
		Assert.False(Active("TutorialTextTopDisplay"));
	}

	/// <summary>
	/// Every finger is at y 300, so only x changes.
	/// </summary>
	static Touch Finger(int id, float x, TouchPhase phase) { return new Touch { fingerId = id, position = new Vector2(x, 300), phase = phase }; }

	[Fact]
	public void OnATouchScreenATapIsNoMoveAndAFingerLeftFromAPinchMovesTheCamera() {
		// On Android the texts speak of fingers.
		Application.platform = RuntimePlatform.Android;
		StartLevel("1_1");
		Program.Drag(new Vector3(500, 300, 0), new Vector3(600, 350, 0), 0);
		Host.Frames(3);
		Assert.Equal("Try to rotate the camera using two fingers.", Text);
		// A 5-pixel drag is too short to count as a move, so the step stays.
		Program.Drag(new Vector3(500, 300, 0), new Vector3(505, 300, 0), 0);
		Host.Frames(3);
		Assert.Equal("Try to rotate the camera using two fingers.", Text);

		// The fingers start 200 pixels apart and spread by 20 per frame to 300 apart. This
		// completes the rotate step.
		Input.SetTouches(Finger(0, 500, TouchPhase.Began), Finger(1, 700, TouchPhase.Began));
		Host.Frame();
		for (int i = 1; i <= 5; i++) {
			Input.SetTouches(Finger(0, 500 - 10 * i, TouchPhase.Moved), Finger(1, 700 + 10 * i, TouchPhase.Moved));
			Host.Frame();
		}
		// One finger lifts and the other stays down, as happens at the end of a pinch.
		Input.SetTouches(Finger(0, 450, TouchPhase.Stationary), Finger(1, 750, TouchPhase.Ended));
		Host.Frame();
		Input.SetTouches(Finger(0, 450, TouchPhase.Stationary));
		Host.Frames(5);
		Assert.Equal("Now try to zoom in by using two fingers.", Text);
		Transform rig = GameObject.Find("CameraController").transform;
		Vector3 start = rig.position;
		// Moving the leftover finger 100 pixels pans the camera but does not count as zooming.
		for (int i = 1; i <= 10; i++) {
			Input.SetTouches(Finger(0, 450 - 10 * i, TouchPhase.Moved));
			Host.Frame();
		}
		Input.SetTouches();
		Host.Frames(3);
		Assert.True(Vector3.Distance(start, rig.position) > 0.5f);
		Assert.Equal("Now try to zoom in by using two fingers.", Text);
	}

	[Fact]
	public void AStepRestrictsTheTileAndForbidsFlying() {
		StartLevel("1_1");
		Host.Frames(2);
		MoveTheCamera();
		Program.Click("TutorialTextTopDisplay");
		Program.Click("FanLeftButton");			// a fan, but the step asks for the one blowing down
		Host.Frame();
		Assert.StartsWith("Click the Fan button", Text);
		// The wrong element is refused once, and the step text does not change.
		Assert.Equal(1, Count("The tutorial asks for another element"));
		Program.Click("FanDownButton");
		Host.Frame();
		Program.Tile(9, 4);
		// The step allows only its own tile, and while it runs, Play leaves the game in Puzzle
		// mode.
		Assert.Null(ElementOn(9, 4));
		Program.Click("PlayButton");
		Assert.Equal(BaseBehaviour.State.Puzzle, BaseBehaviour.state);
		Program.Tile(10, 2);
		Assert.NotNull(ElementOn(10, 2));
	}

	[Fact]
	public void TheLiftFanStepAllowsOnlyTheLiftFan() {
		StartLevel("2_1");
		Program.Click("PushFanButton");
		Host.Frame();
		Program.Click("FanRightButton");
		// The push fan stays chosen after the refused click, so it is the one placed on (6,8).
		Program.Tile(6, 8);
		Host.Frame();
		Assert.Equal(1, Count("The tutorial asks for another element"));
		Assert.Equal(1, PlacerBehaviour.numPlacedPushFan);
		Assert.StartsWith("Click the fly button", Text);
		Fly();
		Assert.True(RunUntil(() => GridBehavior.levelDone));
	}

	[Fact]
	public void ACrashLeadsBackToPuzzleModeToMoveTheWrongFan() {
		StartLevel("1_2");
		Program.Click("TutorialTextTopDisplay");
		Program.Click("FanDownButton");
		Program.Tile(9, 3);
		Host.Frame();
		Program.Click("FanRightButton");
		// The fan on (7,6) is the wrong one, so the first flight crashes.
		Program.Tile(7, 6);
		Host.Frame();
		Fly();
		Assert.True(RunUntil(() => Count("Ship crashed") > 0));
		Host.Frames(2);
		// During the tutorial the crash message is replaced by the tutorial text.
		Assert.False(Active("CrashMessage"));
		Assert.StartsWith(" Your ship flew too far!", Text);
		// Pausing returns to Puzzle mode, where the fan can be moved one tile right.
		Program.Click("PauseButton");
		Host.Frame();
		Program.Tile(7, 6);
		Program.Tile(8, 6);
		Assert.NotNull(ElementOn(8, 6));
		Fly();
		Assert.True(RunUntil(() => GridBehavior.levelDone));
	}

	[Fact]
	public void TheColouredTriggerLevelTellsItsRuleAndIsSolved() {
		StartLevel("5_4_a");
		Assert.Equal("Coloured tiggers can only be activated by ships of the same color.", Text);
		Program.Click("TutorialTextTopDisplay");
		Host.Frame();
		Assert.False(Active("TutorialTextTopDisplay"));
		PlaceSolution("5_4_a");
		Fly();
		Assert.True(RunUntil(() => GridBehavior.levelDone));
		// Both coloured triggers are hit, and completion is saved under the full level key.
		Assert.Equal(2, Count("Trigger hit"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_5_4_a"));
	}

	[Fact]
	public void TextStepsTimeOutOrAreClickedAway() {
		StartLevel("4_1");
		Assert.Equal("In order to let your ships pass these gates...", Text);
		Assert.True(Active("TutorialTileHilight"));
		// After 370 frames the first text step has timed out.
		Host.Frames(370);
		Assert.Equal("... you need to fly over the triggers.", Text);
		Program.Click("TutorialTextTopDisplay");
		Host.Frame();
		Assert.False(Active("TutorialTextTopDisplay"));
		// Clicking the text away also hides the tile hilight.
		Assert.False(Active("TutorialTileHilight"));
	}
}
