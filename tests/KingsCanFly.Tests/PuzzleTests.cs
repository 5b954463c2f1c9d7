/*
 * Exercises fan placement in puzzle mode on shipped levels. Place picks a fan button and a tile,
 * and Program.Tile clicks a tile to select or move a placed fan. The checks read ElementOn, the
 * InfluenceBehaviour of the tile a fan blows on, and PlacerBehaviour's static counters. Refused
 * placements are counted through 'Can't place' log entries. Undo and redo are checked as one
 * history in which each placement, move and delete is a step.
 */
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest {

	static PlacerBehaviour Placer { get { return Find<PlacerBehaviour>(); } }

	[Fact]
	public void AFanIsPlacedSelectedMovedAndDeleted() {
		StartLevel("1_4");
		Place("FanDownButton", 5, 2);
		PuzzleElementBehaviour fan = ElementOn(5, 2);
		Assert.NotNull(fan);
		// FanDownButton gives direction 2. Its placed count sits at index 2 of numPlacedFan, and
		// its wind covers the tile one row below, 5,3.
		Assert.Equal(2, fan.GetDirection());
		Assert.Same(fan, Tile(5, 3).GetComponent<InfluenceBehaviour>().GetPuzzleElementBehaviour());
		Assert.Equal(1, PlacerBehaviour.numPlacedFan[2]);

		Program.Tile(5, 2);
		// Clicking a placed fan selects it and shows the move arrows. A click on a neighbouring
		// tile then moves it.
		Assert.Equal(PlacerBehaviour.PlacerState.ElementSelectedForRemoval, Placer.placerState);
		Assert.True(Active("FanMoveArrows"));
		Program.Tile(6, 2);
		Assert.Null(ElementOn(5, 2));
		Assert.Same(fan, ElementOn(6, 2));
		// The move carries the wind along: 6,3 now points to the fan and 5,3 to nothing.
		Assert.Same(fan, Tile(6, 3).GetComponent<InfluenceBehaviour>().GetPuzzleElementBehaviour());
		Assert.Null(Tile(5, 3).GetComponent<InfluenceBehaviour>().GetPuzzleElementBehaviour());

		Program.Click("FanDeleteButton");
		Assert.Null(ElementOn(6, 2));
		Assert.False(Active("FanMoveArrows"));
		Assert.Equal(0, PlacerBehaviour.numPlacedFan[2]);
		// The move counted as neither a placement nor a removal: one of each is recorded.
		Assert.Equal(1, FeedbackBehaviour.placedObjects);
		Assert.Equal(1, FeedbackBehaviour.removedObjects);
	}

	[Fact]
	public void PlacesTakenByTheLevelOrByWindAreRefused() {
		StartLevel("1_4");
		Place("FanDownButton", 1, 3);		// the hangar
		Place("FanDownButton", 12, 3);		// the end point
		Assert.Null(ElementOn(1, 3));
		Assert.Null(ElementOn(12, 3));

		Place("FanDownButton", 5, 2);
		Place("FanUpButton", 5, 3);			// the fan blows here
		Assert.Null(ElementOn(5, 3));
		// Three refusals are counted: the hangar, the end point and the wind tile.
		Assert.Equal(3, Count("Can't place"));

		Program.Tile(5, 2);					// a selected fan moves onto a free tile
		Program.Tile(4, 2);
		Assert.NotNull(ElementOn(4, 2));
	}

	[Fact]
	public void TheLevelFileSetsWhichFansAndHowMany() {
		StartLevel("1_4");
		// Level 1_4 offers neither the left fan nor the lift fan, so their buttons are inactive.
		Assert.False(Active("FanLeftButton"));
		Assert.False(Active("PushFanButton"));
		Place("FanDownButton", 3, 0);
		Place("FanDownButton", 10, 0);
		Place("FanDownButton", 12, 6);		// the level offers two
		Assert.NotNull(ElementOn(10, 0));
		// The third down fan is refused, yet an up fan fits on the same tile. The limits are
		// therefore kept per fan type.
		Assert.Null(ElementOn(12, 6));
		Assert.Equal(1, Count("Can't place"));
		Place("FanUpButton", 12, 6);
		Assert.NotNull(ElementOn(12, 6));
	}

	[Fact]
	public void ANegativeNumberInTheLevelFileMeansAsManyAsWanted() {
		StartLevel("1_3");
		// The level file's negative count for this fan appears as 99 in numFan.
		Assert.Equal(99, PlacerBehaviour.numFan[1]);
		Assert.True(PlacerBehaviour.useFan[1]);
		Assert.False(PlacerBehaviour.useFan[0]);
		Assert.False(PlacerBehaviour.usePushFan);
	}

	[Fact]
	public void UndoAndRedoGoBackAndForthInOrder() {
		StartLevel("1_4");
		// History built here: place a down fan, place an up fan, move the up fan to 10,7, delete
		// it.
		Place("FanDownButton", 5, 2);
		Place("FanUpButton", 9, 7);
		Program.Tile(9, 7);
		Program.Tile(10, 7);
		Program.Click("FanDeleteButton");
		Assert.Null(ElementOn(10, 7));

		// Each undo reverses one step, newest first: the delete, then the move, then the up fan's
		// placement.
		Program.Click("UndoButton");
		Assert.NotNull(ElementOn(10, 7));
		Program.Click("UndoButton");
		Assert.NotNull(ElementOn(9, 7));
		Assert.Null(ElementOn(10, 7));
		Program.Click("UndoButton");
		Assert.Null(ElementOn(9, 7));

		// Two redos replay the placement and the move, so one fan is counted at index 0 again.
		Program.Click("RedoButton");
		Program.Click("RedoButton");
		Assert.NotNull(ElementOn(10, 7));
		Assert.Equal(1, PlacerBehaviour.numPlacedFan[0]);

		Place("FanRightButton", 4, 6);		// a new action: nothing left to redo
		Program.Click("RedoButton");
		// The delete that was waiting to be redone is gone, so the moved fan stays on 10,7.
		Assert.NotNull(ElementOn(10, 7));
		// Undo then removes the newest fan alone, and the first fan on 5,2 remains.
		Program.Click("UndoButton");
		Assert.Null(ElementOn(4, 6));
		Assert.NotNull(ElementOn(5, 2));
	}

	[Fact]
	public void HoldingUndoClearsTheBoardAndLeavesNothingToRedo() {
		StartLevel("1_4");
		Place("FanDownButton", 5, 2);
		Place("FanUpButton", 9, 7);
		Program.Tile(9, 7);
		Program.Click("FanDeleteButton");
		Program.Click("UndoButton");
		// After one click undoes the delete, holding Undo takes back every remaining step and
		// clears the board.
		Program.Hold("UndoButton");
		Assert.Null(ElementOn(5, 2));
		Assert.Null(ElementOn(9, 7));
		Assert.Equal(0, PlacerBehaviour.numPlacedFan[0]);

		// Redo brings nothing back after the hold. A new placement still undoes normally.
		Program.Click("RedoButton");
		Assert.Null(ElementOn(9, 7));
		Place("FanDownButton", 5, 2);
		Program.Click("UndoButton");
		Assert.Null(ElementOn(5, 2));
	}

	[Fact]
	public void AFansWindMayNotReachAnotherElementNorALiftFanStandOnTheEdge() {
		StartLevel("7_1");
		Place("FanDownButton", 3, 1);		// its wind would cover the trigger
		Assert.Null(ElementOn(3, 1));
		// A fan on 10,4 solves 7_1, so the earlier refusal came from where its wind would reach.
		Place("FanDownButton", 10, 4);
		Fly();
		Assert.True(RunUntil(() => GridBehavior.levelDone));

		StartLevel("1_4");
		Place("FanDownButton", 5, 2);
		Place("FanUpButton", 5, 4);			// both would blow on 5,3
		Assert.Null(ElementOn(5, 4));
		Place("FanRightButton", 3, 3);
		Program.Tile(3, 3);
		Program.Tile(4, 3);					// moved, it would blow on 5,3 too
		// The refused move leaves the fan on 3,3.
		Assert.NotNull(ElementOn(3, 3));

		StartLevel("2_5");
		Place("PushFanButton", 11, 7);
		// The lift fan is refused on 11,7 of level 2_5, and numPlacedPushFan stays 0.
		Assert.Null(ElementOn(11, 7));
		Assert.Equal(0, PlacerBehaviour.numPlacedPushFan);
	}

	[Fact]
	public void HintsShowTheSolutionFlagsButNotOnLevelSeven() {
		StartLevel("1_4");
		GameObject solution = GameObject.Find("Solution");
		// Level 1_4 has four solution children, hidden until the hint is asked for.
		Assert.Equal(4, solution.transform.childCount);
		Assert.False(solution.transform.GetChild(0).gameObject.active);
		Program.Click("HintButton");
		Assert.True(solution.transform.GetChild(0).gameObject.active);
		// After 90 frames a second click hides the hint again. solutionIsUsed stays set once the
		// hint has been shown.
		Host.Frames(90);
		Program.Click("HintButton");
		Assert.False(solution.transform.GetChild(0).gameObject.active);
		Assert.True(SolutionToggle.solutionIsUsed);

		StartLevel("7_1");
		// Level 7_1 has no solution children and hides its hint button.
		Assert.Equal(0, GameObject.Find("Solution").transform.childCount);
		Assert.False(Active("HintButton"));
	}

	[Fact]
	public void TheCameraMovesTurnsAndZooms() {
		StartLevel("1_4");
		Host.Frames(120);
		Transform rig = GameObject.Find("CameraController").transform;
		Transform rotate = GameObject.Find("CameraRotate").transform;
		Transform camera = GameObject.Find("Main Camera").transform;

		Vector3 start = rig.position;
		// Drag's last argument picks the gesture: 0 moves the CameraController rig, 1 turns
		// CameraRotate by more than ten degrees.
		Program.Drag(new Vector3(600, 300, 0), new Vector3(500, 300, 0), 0);
		Assert.True(Vector3.Distance(start, rig.position) > 0.5f);
		float turn = rotate.eulerAngles.y;
		Program.Drag(new Vector3(500, 300, 0), new Vector3(600, 300, 0), 1);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(turn, rotate.eulerAngles.y)) > 10);
		float distance = Vector3.Distance(camera.position, rotate.position);
		// A positive scroll brings the camera over a unit closer to the CameraRotate pivot within
		// one frame.
		Input.Scroll(0.1f);
		Host.Frame();
		Assert.True(Vector3.Distance(camera.position, rotate.position) < distance - 1);
	}
}
