// Part of the example (the Unity player's part): the "menu" scene, with the loading screen that the
// menu scene holds and that stays for the whole game, and the "story" scene.
using UnityEngine;

public static class MenuScene {

	public static void Build() {
		// The loading screen is built first, as part of the menu scene.
		BuildLoadingScreen();

		GameObject music = Make.Obj("BackgroundMusicMenu");
		music.AddComponent<AudioSource>().clip = Make.Clip("menu_music");
		music.AddComponent<LoopAtSpecificTimeMenu>();

		GameObject menuObject = Make.Obj("Menu");
		MenuBehaviour menu = menuObject.AddComponent<MenuBehaviour>();
		menu.guiSkin = Make.Skin();

		GameObject ui = Make.Obj("UI Root (2D)");
		ui.AddComponent<UIRoot>();
		ui.AddComponent<Resizer>();

		GameObject buttons = Make.Obj("MenuButtons", ui);
		GameObject play = Make.Button("PlayButton", buttons, menuObject, "OnPlayButtonClick");
		GameObject story = Make.Button("StoryButton", buttons, menuObject, "OnStoryButtonClick");
		GameObject credits = Make.Button("CreditsButton", buttons, menuObject, "OnCreditsButtonClick");
		GameObject reset = Make.Button("ResetButton", buttons, menuObject, "OnResetButtonClick");
		buttons.AddComponent<ButtonsStartAnimation>();

		// The reset and credits screens hang at the scene root, not under the UI root.
		menu.resetScreen = Make.Obj("ResetScreen");
		Make.Label("ResetQuestion", menu.resetScreen, "Reset all progress?");
		GameObject yes = Make.Button("ResetYesButton", menu.resetScreen, menuObject, "OnResetYesClick");
		GameObject no = Make.Button("ResetNoButton", menu.resetScreen, menuObject, "OnResetNoClick");
		menu.creditsScreen = Make.Obj("CreditsScreen");
		Make.Label("Credits", menu.creditsScreen, "Kings Can Fly - Tornero");
		GameObject creditsHide = Make.Button("CreditsHideButton", menu.creditsScreen, menuObject, "OnCreditsHideClick");

		GameObject king = Make.Obj("King");
		king.AddComponent<MainMenuKing>().eyes = Make.Sprite("Eyes", king, "king_eyes");

		GameObject xInput = Make.Obj("XPlayInput");
		XPlayMainMenuInputSwitch xSwitch = xInput.AddComponent<XPlayMainMenuInputSwitch>();
		// The main menu pad has no back button. In the reset pad, No is both the back action and
		// the second of its two buttons; the credits pad has the hide button as its only button
		// and its back.
		xSwitch.menuController = Pad(xInput, null, play, story, credits, reset);
		xSwitch.resetController = Pad(xInput, no, yes, no);
		xSwitch.creditsController = Pad(xInput, creditsHide, creditsHide);
		menu.xPlaySwitcher = xSwitch;
	}

	public static void BuildStory() {
		GameObject translate = Make.Obj("StoryCameraTranslate");
		GameObject cameraObject = Make.Obj("StoryCamera", translate, 0, 10, 0);
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<AudioSource>().clip = Make.Clip("story_music");
		StoryCameraController story = cameraObject.AddComponent<StoryCameraController>();
		story.cameraTranslate = translate.transform;
		// Five slides but four switch times, because the last slide has no next slide.
		story.slides = new Transform[5];
		story.nextSlideTimeIndexes = new float[4];
		for (int i = 0; i < story.slides.Length; i++) {
			story.slides[i] = Make.Model("Slide" + (i + 1), null, "story_slide_" + (i + 1)).transform;
			// Slides sit 20 units apart along negative z; Slide3 is at z = -40 with material
			// story_slide_3.
			story.slides[i].position = new Vector3(0, 0, -20 * i);
			// Switch times are 3, 6, 9 and 12.
			if (i < story.nextSlideTimeIndexes.Length) story.nextSlideTimeIndexes[i] = 3f * (i + 1);
		}
		GameObject ui = Make.Obj("StoryUI");
		story.skipButton = Make.Button("SkipButton", ui, cameraObject, "OnSkipClick");
		story.skipButton.transform.localPosition = new Vector3(400, -300, 0);
		story.levelMapButton = Make.Button("LevelMapButton", ui, cameraObject, "OnLevelMapClick");
		// The skip and level map buttons are placed at the same spot.
		story.levelMapButton.transform.localPosition = new Vector3(400, -300, 0);
		Make.Button("NextButton", ui, cameraObject, "NextSlide");
		Make.Button("PrevButton", ui, cameraObject, "PrevSlide");
	}

	/// A pad controller for a screen's buttons.
	public static XPlayButtonsController Pad(GameObject go, GameObject back, params GameObject[] buttons) {
		XPlayButtonsController controller = go.AddComponent<XPlayButtonsController>();
		// Null entries are dropped, so a button that does not exist, such as the loading screen's
		// start button when there is none, never enters the list.
		controller.buttons = System.Array.FindAll(buttons, b => b != null);
		controller.backButton = back;
		// The pad is added disabled, so Unity does not call its Update until it is enabled.
		controller.enabled = false;
		return controller;
	}

	static void BuildLoadingScreen() {
		GameObject root = Make.Obj("LoadingScreen");
		LoadingScreen ls = root.AddComponent<LoadingScreen>();
		GameObject cameraObject = Make.Obj("LoadingCamera", root);
		ls.loadingCamera = cameraObject.AddComponent<Camera>();
		// The loading camera's object starts inactive.
		cameraObject.active = false;
		ls.bigPanel = Make.Obj("BigPanel", root);
		ls.smallPanel = Make.Obj("SmallPanel", root);
		Make.Label("Loading", ls.smallPanel, "Loading...");
		ls.label = Make.Label("TipLabel", ls.bigPanel);
		ls.startButton = Make.Button("StartButton", ls.bigPanel, root, "OnStartButtonClick");
		ls.xPlayIndicator = Make.Sprite("XPlayIndicator", ls.bigPanel, "xplay_press_cross").gameObject;
		ls.loadingSprite = Make.Sprite("LoadingSprite", ls.bigPanel, "loading").gameObject;
		ls.readySprite = Make.Sprite("ReadySprite", ls.bigPanel, "ready").gameObject;
		ls.indicatorParent = Make.Obj("FanIndicators", ls.bigPanel);
		ls.indicatorFan = Make.Sprite("IndicatorFan", ls.indicatorParent, "fan").gameObject;
		ls.indicatorPushFan = Make.Sprite("IndicatorPushFan", ls.indicatorParent, "pushfan").gameObject;
		ls.indicatorRotFan = Make.Sprite("IndicatorRotFan", ls.indicatorParent, "rotfan").gameObject;
		ls.indicatorPushFanUnavailable = Make.Sprite("IndicatorPushFanUnavailable", ls.indicatorParent, "pushfan_locked").gameObject;
		ls.indicatorRotFanUnavailable = Make.Sprite("IndicatorRotFanUnavailable", ls.indicatorParent, "rotfan_locked").gameObject;
		ls.info = Make.Obj("Info", ls.bigPanel);
		ls.info2_1 = Make.Sprite("Info2_1", ls.info, "info_liftfan").gameObject;
		ls.info2_7 = Make.Sprite("Info2_7", ls.info, "info_liftfan_jump").gameObject;
		ls.info3_1 = Make.Sprite("Info3_1", ls.info, "info_whirlwind").gameObject;
		ls.info3_9 = Make.Sprite("Info3_9", ls.info, "info_rotatingfan").gameObject;
		ls.info4_1 = Make.Sprite("Info4_1", ls.info, "info_triggers").gameObject;
		ls.info5_1 = Make.Sprite("Info5_1", ls.info, "info_colours").gameObject;
	}
}
