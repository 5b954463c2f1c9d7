/*
 * Checks the level map against progress kept in PlayerPrefs. A level_<code> key set to 1 marks a
 * level done. last_completed_level drives the unlock animation, the end panels and the rate popup.
 * Clicks on level_<code>/LevelButton start levels through the loading screen. Each test writes its
 * prefs before OpenLevelMap, and Point finds a level's LevelPoint through the level_ prefix of its
 * object name.
 */
using UnityEngine;
using Xunit;

public class LevelMapTests : GameTest {

	static LevelPoint Point(string code) { return GameObject.Find("level_" + code).GetComponent<LevelPoint>(); }

	[Fact]
	public void LevelStatesFollowTheSavedProgress() {
		PlayerPrefs.SetInt("level_1_1", 1);
		PlayerPrefs.SetInt("level_1_2", 1);
		OpenLevelMap();
		// With 1_1 and 1_2 done, 1_3 is the next level: it is unlocked and hilighted, while 1_4
		// stays locked.
		Assert.Equal(LevelPoint.State.Done, Point("1_2").state);
		Assert.Equal(LevelPoint.State.Unlocked, Point("1_3").state);
		Assert.Equal(LevelPoint.State.Locked, Point("1_4").state);
		Assert.True(Point("1_3").hilightGO.active);

		// Clicking a locked level loads nothing, so the map is still the loaded scene 30 frames
		// later.
		Program.Click("level_1_4/LevelButton");
		Host.Frames(30);
		Assert.Equal("levelmap", Host.loadedLevel);
	}

	[Fact]
	public void ALevelPointMayHaveEmptyConnections() {
		PlayerPrefs.SetInt("story_seen", 1);
		StartAtMenu();
		Program.Click("PlayButton");
		LevelPoint first = Point("1_1");
		// Both ends of the connection array are null and index 1 is the one real neighbour. The
		// fresh empty lists make RecalculateDotPositions fill the per-point counts itself.
		first.nextPoints = new[] { null, Point("1_2"), null };
		first.numberOfDotsPerPoint = new System.Collections.Generic.List<int>();
		first.offsetPerPoint = new System.Collections.Generic.List<int>();
		first.RecalculateDotPositions();
		// All dots belong to the single non-null connection, so their total equals the count
		// stored at index 1.
		Assert.Equal(first.dots.Count, first.numberOfDotsPerPoint[1]);
		Host.Frames(2);
		Assert.False(first.dots[0].active);
	}

	[Fact]
	public void AFinishedLevelUnlocksTheNextWithAnAnimation() {
		PlayerPrefs.SetInt("level_1_1", 1);
		PlayerPrefs.SetString("last_completed_level", "level_1_1");
		OpenLevelMap();
		// Right after opening, 1_2 is still locked. The unlock animation turns it Unlocked within
		// 120 frames and then clears last_completed_level.
		Assert.Equal(LevelPoint.State.Locked, Point("1_2").state);
		Assert.True(RunUntil(() => Point("1_2").state == LevelPoint.State.Unlocked, 120));
		Assert.Equal("", PlayerPrefs.GetString("last_completed_level"));
	}

	[Fact]
	public void AnUnlockedLevelStartsThroughTheLoadingScreen() {
		OpenLevelMap();
		Program.Click("level_1_1/LevelButton");
		Assert.True(LoadingScreen.loadingScreenVisible);
		Host.Frames(30);
		Assert.Equal("game", Host.loadedLevel);
		Assert.True(CameraController.gameIsPaused);
		Assert.Equal("level_1_1", GridBehavior.levelToLoad);
	}

	[Fact]
	public void LevelsBeyondTheLiteGateShowTheLiteEnd() {
		// Marks every code listed in the level_map resource, split at ';', as done. It then
		// removes 6_3, so that level is the one not yet done.
		foreach (string code in ((TextAsset)Resources.Load("level_map")).text.Split(';')) PlayerPrefs.SetInt("level_" + code, 1);
		PlayerPrefs.DeleteKey("level_6_3");
		OpenLevelMap();
		Assert.True(Active("LiteEnd"));
		// Even with all other levels done, 6_3 stays unavailable. Clicking it neither loads a
		// level nor shows the loading screen.
		Assert.False(Point("6_3").IsAvailable());
		Program.Click("level_6_3/LevelButton");
		Host.Frames(30);
		Assert.Equal("levelmap", Host.loadedLevel);
		Assert.False(LoadingScreen.loadingScreenVisible);
	}

	[Fact]
	public void FinishingTheLastLevelShowsTheGameEnd() {
		// Naming 6_3 as the last completed level makes the map show GameEnd. A click on EndPanel
		// hides it.
		PlayerPrefs.SetString("last_completed_level", "level_6_3");
		OpenLevelMap();
		Assert.True(Active("GameEnd"));
		Program.Click("EndPanel");
		Assert.False(Active("GameEnd"));
	}

	[Fact]
	public void TheRatePopupAsksAfterAListedLevelUntilToldNever() {
		PlayerPrefs.SetString("last_completed_level", "level_2_5");
		OpenLevelMap();
		Assert.True(RateMe.asking);
		// A never answer saves rateme_never_show. After the same level is set again and the map is
		// reopened through Back and Play, the popup does not ask.
		RateMeListener.Answer("never");
		Assert.Equal(1, PlayerPrefs.GetInt("rateme_never_show"));

		PlayerPrefs.SetString("last_completed_level", "level_2_5");
		Program.Click("BackButton");
		Host.Frames(60);
		Program.Click("PlayButton");
		Host.Frames(2);
		Assert.False(RateMe.asking);
	}

	[Fact]
	public void TheRatePopupRemembersARating() {
		PlayerPrefs.SetString("last_completed_level", "level_2_5");
		OpenLevelMap();
		// A yes answer saves both the rated flag and a per-level key naming level_2_5 as the one
		// where the popup was shown.
		RateMeListener.Answer("yes");
		Assert.Equal(1, PlayerPrefs.GetInt("rateme_rated"));
		Assert.Equal(1, PlayerPrefs.GetInt("rateme_shown_level_level_2_5"));
	}

	[Fact]
	public void TheMapScrollsByKeysAndBackGoesToTheMenu() {
		OpenLevelMap();
		Transform camera = GameObject.Find("CameraTranslate").transform;
		float start = camera.position.x;
		// D is held for 60 frames, then released for 60 more. The camera's x must end over five
		// units below where it started.
		Input.PressKey(KeyCode.D);
		Host.Frames(60);
		Input.ReleaseKey(KeyCode.D);
		Host.Frames(60);
		Assert.True(camera.position.x < start - 5);

		Program.Click("BackButton");
		Assert.Equal("menu", Host.loadedLevel);
	}
}
