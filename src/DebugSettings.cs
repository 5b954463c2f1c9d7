// Switches for trying things out during development; the game ships with these values.
public static class DebugSettings {
	public static bool splitControls = false;	// two fingers either rotate or zoom, not both
	public static bool tutorialSmooth = false;	// tutorial glides the camera to the tile to build on
	public static bool autoplay = false;		// tutorial presses the fly button itself
	public static bool cameraFade = false;		// tutorial darkens the screen around its hints
}
