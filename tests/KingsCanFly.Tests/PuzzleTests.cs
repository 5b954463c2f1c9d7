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
		Assert.Equal(2, fan.GetDirection());
		Assert.Same(fan, Tile(5, 3).GetComponent<InfluenceBehaviour>().GetPuzzleElementBehaviour());
		Assert.Equal(1, PlacerBehaviour.numPlacedFan[2]);

		Program.Tile(5, 2);
		Assert.Equal(PlacerBehaviour.PlacerState.ElementSelectedForRemoval, Placer.placerState);
		Assert.True(Active("FanMoveArrows"));
		Program.Tile(6, 2);
		Assert.Null(ElementOn(5, 2));
		Assert.Same(fan, ElementOn(6, 2));
		Assert.Same(fan, Tile(6, 3).GetComponent<InfluenceBehaviour>().GetPuzzleElementBehaviour());
		Assert.Null(Tile(5, 3).GetComponent<InfluenceBehaviour>().GetPuzzleElementBehaviour());

		Program.Click("FanDeleteButton");
		Assert.Null(ElementOn(6, 2));
		Assert.False(Active("FanMoveArrows"));
		Assert.Equal(0, PlacerBehaviour.numPlacedFan[2]);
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
		Assert.Equal(3, Count("Can't place"));

		Program.Tile(5, 2);					// a selected fan moves onto a free tile
		Program.Tile(4, 2);
		Assert.NotNull(ElementOn(4, 2));
	}

	[Fact]
	public void TheLevelFileSetsWhichFansAndHowMany() {
		StartLevel("1_1");
		Assert.False(Active("FanUpButton"));
		Assert.False(Active("PushFanButton"));
		Assert.True(Active("FanDownButton"));
		Assert.Equal(1, PlacerBehaviour.numFan[2]);
		Assert.False(Placer.IsPlacableOnTile(Tile(4, 4), PlacerBehaviour.Element.Fan, 0));

		PlacerBehaviour.numPlacedFan[2] = 1;
		Assert.False(Placer.IsPlacableOnTile(Tile(4, 4), PlacerBehaviour.Element.Fan, 2));
		Assert.True(Placer.IsPlacableOnTile(Tile(4, 4), PlacerBehaviour.Element.Fan, 3));
	}

	[Fact]
	public void ANegativeNumberInTheLevelFileMeansAsManyAsWanted() {
		StartLevel("1_3");
		Assert.Equal(99, PlacerBehaviour.numFan[1]);
		Assert.True(PlacerBehaviour.useFan[1]);
		Assert.False(PlacerBehaviour.useFan[0]);
		Assert.False(PlacerBehaviour.usePushFan);
	}

	[Fact]
	public void UndoAndRedoGoBackAndForthInOrder() {
		StartLevel("1_4");
		Place("FanDownButton", 5, 2);
		Place("FanUpButton", 9, 7);
		Program.Tile(9, 7);
		Program.Tile(10, 7);
		Program.Click("FanDeleteButton");
		Assert.Null(ElementOn(10, 7));

		Program.Click("UndoButton");
		Assert.NotNull(ElementOn(10, 7));
		Program.Click("UndoButton");
		Assert.NotNull(ElementOn(9, 7));
		Assert.Null(ElementOn(10, 7));
		Program.Click("UndoButton");
		Assert.Null(ElementOn(9, 7));

		Program.Click("RedoButton");
		Program.Click("RedoButton");
		Assert.NotNull(ElementOn(10, 7));
		Assert.Equal(1, PlacerBehaviour.numPlacedFan[0]);

		Place("FanRightButton", 4, 6);		// a new action: nothing left to redo
		Program.Click("RedoButton");
		Assert.NotNull(ElementOn(10, 7));
		Program.Click("UndoButton");
		Assert.Null(ElementOn(4, 6));
		Assert.NotNull(ElementOn(5, 2));
	}

	[Fact]
	public void HoldingUndoClearsTheBoard() {
		StartLevel("1_4");
		Place("FanDownButton", 5, 2);
		Place("FanUpButton", 9, 7);
		Program.Hold("UndoButton");
		Assert.Null(ElementOn(5, 2));
		Assert.Null(ElementOn(9, 7));
		Assert.Equal(0, PlacerBehaviour.numPlacedFan[0]);
	}

	[Fact]
	public void HintsShowTheSolutionFlagsButNotOnLevelSeven() {
		StartLevel("1_4");
		GameObject solution = GameObject.Find("Solution");
		Assert.Equal(4, solution.transform.childCount);
		Assert.False(solution.transform.GetChild(0).gameObject.active);
		Program.Click("HintButton");
		Assert.True(solution.transform.GetChild(0).gameObject.active);
		Host.Frames(90);
		Program.Click("HintButton");
		Assert.False(solution.transform.GetChild(0).gameObject.active);
		Assert.True(SolutionToggle.solutionIsUsed);

		StartLevel("7_1");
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
		Program.Drag(new Vector3(600, 300, 0), new Vector3(500, 300, 0), 0);
		Assert.True(Vector3.Distance(start, rig.position) > 0.5f);
		float turn = rotate.eulerAngles.y;
		Program.Drag(new Vector3(500, 300, 0), new Vector3(600, 300, 0), 1);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(turn, rotate.eulerAngles.y)) > 10);
		float distance = Vector3.Distance(camera.position, rotate.position);
		Input.Scroll(0.1f);
		Host.Frame();
		Assert.True(Vector3.Distance(camera.position, rotate.position) < distance - 1);
	}
}
