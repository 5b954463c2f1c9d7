/*
 * Writes each level and product event to the Unity log; level events carry
 * GridBehavior.levelToLoad, and a finished level also carries SolutionToggle.solutionIsUsed.
 */
using UnityEngine;

// Stand-in for the game's analytics service: the events are logged.
public class Analytics {
	
	public static void LevelStarted() {
		Debug.Log("Analytics: level started " + GridBehavior.levelToLoad);
	}
	
	public static void LevelFinished() {
		// Both static fields are read at the call, so the log shows their values at the moment the
		// level finishes.
		Debug.Log("Analytics: level finished " + GridBehavior.levelToLoad + " (hints used: " + SolutionToggle.solutionIsUsed + ")");
	}
	
	public static void LevelRestart() {
		Debug.Log("Analytics: level restart " + GridBehavior.levelToLoad);
	}
	
	public static void ProductButtonClick(string product) {
		Debug.Log("Analytics: product button " + product);
	}
	
	public static void ProductBought(string product) {
		Debug.Log("Analytics: product bought " + product);
	}
}
