using UnityEngine;
using Xunit;

public class SceneTests : GameTest {

	[Fact]
	public void PlayFromTheMenuLoadsTheStoryTheFirstTime() {
		StartAtMenu();
		Program.Click("PlayButton");
		Assert.Equal("story", Host.loadedLevel);
	}
}
