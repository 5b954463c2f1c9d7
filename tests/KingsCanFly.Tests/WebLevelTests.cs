/*
 * Runs a level served over HTTP. Because server is a static field, the LevelServer starts when the
 * class is first used, and http_proxy routes the game's requests to it for every test in the
 * class. The second test checks the feedback statistics the game gathers during an ordinary level.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WebLevelTests : GameTest {

	// The servers' stand-in, reached as the HTTP proxy, as the README runs it.
	static readonly LevelServer server = StartServer();

	static LevelServer StartServer() {
		// The proxy URL uses s.port rather than the 0 passed in.
		var s = new LevelServer(0, Path.Combine(AppContext.BaseDirectory, "levels"));
		// The variable is set for the whole process before any test makes a request.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + s.port);
		return s;
	}

	[Fact]
	public void AWebLevelIsLoadedFromTheLevelsServerAndPlayed() {
		// Reading server makes sure the static initializer has run before the menu opens.
		Assert.NotNull(server);
		Debug.isDebugBuild = true;
		StartAtMenu();
		Program.Click("Weblevels");
		Host.Frames(2);
		// The level appears as a GUI button labelled with user and number. Its progress is saved
		// under the key user1/level1.
		Program.Click("user1 1");
		Host.Frames(30);
		Assert.Equal("game", Host.loadedLevel);
		Assert.True(GridBehavior.loadFromWeb);
		Program.Click("StartButton");
		Place("FanDownButton", 5, 0);
		Place("FanRightButton", 4, 6);
		Fly();
		Assert.True(RunUntil(() => GridBehavior.levelDone));
		Assert.Equal(1, PlayerPrefs.GetInt("user1/level1"));
	}

	[Fact]
	public void FeedbackStatisticsAreGatheredDuringTheLevel() {
		StartLevel("5_4_a");
		PlaceSolution("5_4_a");
		// Deleting the fan on 9,4 and undoing the delete counts as a second placement. So
		// placedObjects is 2 and removedObjects 1, with one fan on the board.
		Program.Tile(9, 4);
		Program.Click("FanDeleteButton");
		Program.Click("UndoButton");
		Fly();
		RunUntil(() => GridBehavior.levelDone);
		Assert.Equal(2, FeedbackBehaviour.placedObjects);
		Assert.Equal(1, FeedbackBehaviour.removedObjects);
		Assert.True(FeedbackBehaviour.totalFpsCount > 0);
		Assert.Equal("[{\"element\": \"Fan\", \"direction\": 2, \"x\": 9, \"y\": 4}]", Grid.GetPlacementsString());
	}
}
