/*
 * Drives whole flights through the GameTest helpers. Each test starts a shipped level with
 * StartLevel or builds a small grid with PlayOwnLevel, places fans, and calls Fly. It then steps
 * frames with RunUntil or Host.Frames until a condition holds, and checks log counts, saved
 * PlayerPrefs and static game flags. Several tests run two or three levels in one method, one
 * after another. Ships searches the scene again on every access, so it always reflects the ships
 * alive at that frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlyingTests : GameTest {

	/// <summary>
	/// No caching, so a reference taken from this array can outlive its ship once the ship is
	/// destroyed. The lift-fan test guards against that with Unity's bool check on the object.
	/// </summary>
	static MovementBehaviour[] Ships { get { return (MovementBehaviour[])Object.FindObjectsOfType(typeof(MovementBehaviour)); } }

	[Fact]
	public void ASolvedLevelIsDoneSavedAndContinuesToTheLevelMap() {
		StartLevel("1_4");
		// The game music is checked before anything is placed, so the later clip change can be
		// seen to come from the finish.
		AudioSource music = GameObject.Find("BackgroundMusicGame").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		PlaceSolution("1_4");
		Fly();
		// RunUntil returns whether its condition came true within its frame limit. This call
		// passes no limit.
		Assert.True(RunUntil(() => GridBehavior.levelDone));
		Assert.Equal(5, Count("Ship arrived"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_1_4"));
		Assert.Equal("level_1_4", PlayerPrefs.GetString("last_completed_level"));
		Assert.True(CameraController.gameIsPaused);
		// The game is already paused at level end. Ninety more frames let the finish panel appear
		// and the music switch to the finish clip.
		Host.Frames(90);
		Assert.True(Active("FinishPanel"));
		Assert.Equal("level_finished_music", music.clip.name);
		Assert.True(music.isPlaying);

		Program.Click("ContinueButton");
		Assert.Equal("levelmap", Host.loadedLevel);
	}

	[Fact]
	public void RestartReplaysTheLevelThroughTheLoadingScreen() {
		StartLevel("5_4_a");
		PlaceSolution("5_4_a");
		Fly();
		// The result is not asserted. This test only needs the level finished so the restart
		// button can be clicked.
		RunUntil(() => GridBehavior.levelDone);
		Host.Frames(30);
		Program.Click("RestartLevelButton");
		Assert.True(LoadingScreen.loadingScreenVisible);
		Host.Frames(30);
		Assert.Equal("game", Host.loadedLevel);
		Assert.False(GridBehavior.levelDone);
		// The 5_4_a solution has a fan on 9,4 (WebLevelTests reads it there). An empty tile after
		// the restart shows the placed fans were cleared.
		Assert.Null(ElementOn(9, 4));
	}

	[Fact]
	public void ShipsCrashIntoMountainsTheGridsEdgeAndEndPointsOfTheOtherColour() {
		StartLevel("1_4");
		// No fans are placed on 1_4, so the unsolved flight ends against a mountain.
		Fly();
		Assert.True(RunUntil(() => Count("Ship crashed into a mountain") > 0));
		// One extra frame passes before the crash message is checked active.
		Host.Frame();
		Assert.True(Active("CrashMessage"));

		// The first argument carries extra level properties as XML text. The remaining strings are
		// the grid rows, one per string.
		PlayOwnLevel("", "r..B.", "....M");
		Fly();
		Assert.True(RunUntil(() => Count("Ship crashed") > 0));
		Assert.Equal(1, Count("Ship crashed into an end point of the other colour"));

		PlayOwnLevel("", ">...", "B...");
		Fly();
		Assert.True(RunUntil(() => Count("Ship crashed off the grid") > 0));
		// A crash off the grid leaves levelDone false.
		Assert.False(GridBehavior.levelDone);
	}

	[Fact]
	public void ShipsThatMeetCrashTogetherButNotOneTileBehindAnother() {
		PlayOwnLevel("", ">...<", ".B...");
		Fly();
		// Two crashes are expected when the ships meet, one logged for each ship. No arrival is
		// logged.
		Assert.True(RunUntil(() => Count("Ship crashed into another ship") == 2, 300));
		Assert.Equal(0, Count("Ship arrived"));

		// the red ship, the older one, enters the crossing as the blue one leaves it
		PlayOwnLevel("<property name=\"ships_red\" value=\"1\"/><property name=\"ships_blue\" value=\"1\"/><property name=\"delay_blue\" value=\"1\"/>",
			"...v..", "r....E", "......", "...B..");
		Fly();
		// The blue ship starts one step late through delay_blue, so the level gets the longer
		// 900-frame limit.
		Assert.True(RunUntil(() => GridBehavior.levelDone, 900));
		Assert.Equal(0, Count("Ship crashed"));
	}

	[Fact]
	public void ATriggerOfTheShipsColourOrWhiteOpensTheBlockades() {
		// This level and the next differ only in the letter case of the trigger and blockade. Here
		// the blue ship hits the blockade.
		PlayOwnLevel("<property name=\"ships_blue\" value=\"1\"/>", ">.t.x.B");
		Fly();
		Assert.True(RunUntil(() => Count("Ship crashed") > 0, 900));
		Assert.Equal(1, Count("Ship crashed into a blockade"));

		// With this pair of letters the blockade opens and the level finishes.
		PlayOwnLevel("<property name=\"ships_blue\" value=\"1\"/>", ">.T.X.B");
		Fly();
		Assert.True(RunUntil(() => GridBehavior.levelDone, 900));
		Assert.Equal(0, Count("Ship crashed into a blockade"));
	}

	[Fact]
	public void ALiftFanCarriesShipsOverMountainsAndLandsThem() {
		PlayOwnLevel("<property name=\"pushFan\" value=\"1\"/><property name=\"ships_blue\" value=\"1\"/>", "........", ">...M..B", "........");
		Place("PushFanButton", 1, 1);		// lifted for two tiles, over the mountain after them
		Fly();
		MovementBehaviour ship = null;
		// highest keeps the largest height seen over all frames of the flight.
		float highest = 0;
		RunUntil(() => {
			// The ship is re-read while any exist. After it is destroyed on arrival, the stale
			// reference fails the bool check and stops updating highest.
			if (Ships.Length > 0) ship = Ships[0];
			if (ship != null && ship) highest = Mathf.Max(highest, ship.GetCurrentHeight());
			return GridBehavior.levelDone;
		}, 900);
		Assert.True(GridBehavior.levelDone);
		// Exact equality: the peak height must reach PUSH_HEIGHT itself.
		Assert.Equal(PushFanElementBehaviour.PUSH_HEIGHT, highest);
		Assert.Equal(0, Count("Ship crashed"));
	}

	[Fact]
	public void WhirlwindsAndRotatingFansTurnShipsClockwise() {
		// No fan is placed here. The level's own W tile turns the ship toward the end point.
		PlayOwnLevel("<property name=\"rotatingFan\" value=\"1\"/><property name=\"ships_blue\" value=\"1\"/>", ">..W.", ".....", "...B.", ".....");
		Fly();
		Assert.True(RunUntil(() => GridBehavior.levelDone, 900));

		PlayOwnLevel("<property name=\"rotatingFan\" value=\"1\"/><property name=\"ships_blue\" value=\"1\"/>", "v....", ".....", ".....", "...B.");
		Place("RotatingFanButton", 0, 3);
		Fly();
		// With the rotating fan at 0,3 the ship misses. RunUntil gives up after 900 frames and
		// returns false.
		Assert.False(RunUntil(() => GridBehavior.levelDone, 900));
		Assert.Equal(1, Count("Ship crashed off the grid"));
	}

	[Fact]
	public void BackToPuzzleModeResetsTheFlightAndShowsTheTrail() {
		StartLevel("1_4");
		PlaceSolution("1_4");
		Fly();
		// After 400 frames the ships are still in the air, which NotEmpty confirms.
		Host.Frames(400);
		Assert.NotEmpty(Ships);
		// The end point is captured mid-flight so its counter can be read after the flight
		// restarts.
		EndpointBehaviour endpoint = Find<EndpointBehaviour>();

		Program.Click("PauseButton");
		Host.Frames(2);
		// Two frames after PauseButton the ships are gone, the mode is back to Puzzle, and the
		// placed fan on 5,2 is kept.
		Assert.Empty(Ships);
		// The blue trail keeps its particles after the reset, showing the path just flown.
		Assert.True(GameObject.Find("BlueTrail").GetComponent<ParticleEmitter>().particleCount > 5);
		Assert.Equal(BaseBehaviour.State.Puzzle, BaseBehaviour.state);
		Assert.NotNull(ElementOn(5, 2));

		Fly();
		// A new Fly zeroes the end point's received count and clears the trail before any ship
		// arrives.
		Assert.Equal(0, endpoint.shipsReceived);
		Assert.Equal(0, GameObject.Find("BlueTrail").GetComponent<ParticleEmitter>().particleCount);
		Assert.True(RunUntil(() => GridBehavior.levelDone));
	}

	[Fact]
	public void FastForwardAndPause() {
		StartLevel("1_4");
		Fly();
		Program.Click("FastForwardButton");
		// FastForwardButton sets the time scale to 3.
		Assert.Equal(3f, Time.timeScale);

		Program.Click("PauseMenuButton");
		Assert.True(Active("PausePanel"));
		Assert.Equal(0f, Time.timeScale);
		Host.Frames(10);
		// Positions are taken after ten frames of pause and compared sixty frames later. At time
		// scale 0 the ships must not move.
		Vector3[] where = Ships.Select(s => s.transform.position).ToArray();
		Host.Frames(60);
		Assert.Equal(where, Ships.Select(s => s.transform.position).ToArray());
		Program.Click("PauseButton");
		// With the pause panel open, PauseButton leaves the state at Gameplay.
		Assert.Equal(BaseBehaviour.State.Gameplay, BaseBehaviour.state);

		Program.Click("ResumeButton");
		// Resume restores the fast-forward scale of 3. A following PauseButton click brings the
		// scale to 1.
		Assert.Equal(3f, Time.timeScale);
		Program.Click("PauseButton");
		Assert.Equal(1f, Time.timeScale);

		Program.Click("PauseMenuButton");
		Program.Click("LevelMapButton");
		Assert.Equal("levelmap", Host.loadedLevel);
	}
}
