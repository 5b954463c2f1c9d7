using UnityEngine;
using Xunit;

public class SceneTests : GameTest {

	[Fact]
	public void PlayFromTheMenuLoadsTheStoryTheFirstTime() {
		StartAtMenu();
		Program.Click("PlayButton");
		Assert.Equal("story", Host.loadedLevel);
	}

	[Fact]
	public void EveryLiteLevelIsSolvedByItsSolutionLayer() {
		foreach (string code in new[] { "1_3", "1_4", "1_7", "2_5", "3_1", "3_7", "4_1", "5_1", "5_6_a", "7_1" }) {
			StartLevel(code);
			Host.Frames(400);
			PlaceSolution(code);
			Fly();
			for (int i = 0; i < 4000 && !GridBehavior.levelDone; i++) Host.Frame();
			Assert.True(GridBehavior.levelDone, code + " is not solved: " + string.Join("\n", log.FindAll(l => l.StartsWith("Ship") || l.StartsWith("Can't"))));
			log.Clear();
		}
	}
}
