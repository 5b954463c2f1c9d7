// Part of the example (the Unity player's part): the "levelmap" scene (a level point for each level of
// level_map.txt, chained, with their dots laid out as the editor did, the scroller, the store, the
// lite and game ends, the rate popup) and the debug "levelmap_old" scene.
using System.Collections.Generic;
using UnityEngine;

public static class LevelMapScene {

	/// <summary>
	/// Distance between consecutive level points along negative x; also used to place the bottom
	/// scroll stop.
	/// </summary>
	public const float POINT_SPACING = 12f;

	public static void Build() {
		GameObject translate = Make.Obj("CameraTranslate");
		GameObject cameraObject = Make.Obj("LevelMapCamera", translate, 0, 30, 0);
		cameraObject.tag = "MainCamera";
		// With Euler(90, 90, 0) the camera looks straight down with screen-up along world +x.
		// Points placed toward negative x therefore run down the screen.
		cameraObject.transform.localRotation = Quaternion.Euler(90, 90, 0);
		cameraObject.AddComponent<Camera>();
		LevelMapScroller scroller = cameraObject.AddComponent<LevelMapScroller>();
		scroller.background = Make.Model("Background", null).transform;

		GameObject mapObject = Make.Obj("LevelMap");
		NewLevelMap map = mapObject.AddComponent<NewLevelMap>();
		map.buttonAudioClip = Make.Clip("button");
		GameObject dot = Make.Prefab("Dot", go => Make.Model("DotModel", go));
		mapObject.AddComponent<LevelMapDotPrefabHolder>().dotPrefabs = new[] { dot };

		// Trim removes surrounding whitespace before splitting on semicolons. Split always returns
		// at least one code, so points[0] below exists; an empty file gives one point named
		// level_.
		string[] codes = ((TextAsset)Resources.Load("level_map")).text.Trim().Split(';');
		var points = new List<LevelPoint>();
		var levelButtons = new List<GameObject>();
		for (int i = 0; i < codes.Length; i++) {
			// Points zigzag along z: i = 0 at (0, 0, -3), i = 1 at (-12, 0, 3), i = 2 at (-24, 0,
			// -3).
			GameObject pointObject = Make.Obj("level_" + codes[i], mapObject, -POINT_SPACING * i, 0, (i % 2 == 0) ? -3 : 3);
			LevelPoint point = pointObject.AddComponent<LevelPoint>();
			GameObject button = Make.Obj("LevelButton", pointObject);
			button.AddComponent<BoxCollider>();
			point.levelButtonLabel = Make.Label("Label", button);
			point.levelButton = button.AddComponent<UIImageButton>();
			point.levelButtonSprite = Make.Sprite("Sprite", button);
			point.levelButton.target = point.levelButtonSprite;
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			// The button's click goes to its own point object as OnLevelButtonClicked.
			message.target = pointObject;
			message.functionName = "OnLevelButtonClicked";
			point.hilightGO = Make.Model("Hilight", pointObject);
			point.hilightGO.AddComponent<LevelMapHilight>();
			// The dot lists start empty and are filled by RecalculateDotPositions.
			point.dots = new List<GameObject>();
			point.numberOfDotsPerPoint = new List<int>();
			point.offsetPerPoint = new List<int>();
			points.Add(point);
			levelButtons.Add(button);
		}
		// A second pass is needed because each point links to the next one, which must already
		// exist. Dot positions are recalculated only after nextPoints is set, and the last point
		// gets an empty array.
		for (int i = 0; i < points.Count; i++) {
			points[i].nextPoints = i + 1 < points.Count ? new[] { points[i + 1] } : new LevelPoint[0];
			points[i].RecalculateDotPositions();
		}
		map.firstPoint = points[0];
		scroller.topStop = Make.Obj("TopStop", null, 10, 0, 0).transform;
		// With 30 levels the last point is at x = -348 and the bottom stop at -370; the top stop
		// is 10 past the first point.
		scroller.bottomStop = Make.Obj("BottomStop", null, -POINT_SPACING * codes.Length - 10, 0, 0).transform;

		GameObject ui = Make.Obj("UI Root (2D)");
		ui.AddComponent<UIRoot>();
		GameObject back = Make.Button("BackButton", ui, mapObject, "OnBackButtonClicked");
		Make.Button("StoryButton", ui, mapObject, "OnStoryButtonClick");

		// Game and lite ends
		GameObject endObject = Make.Obj("DemoAndGameEnd");
		DemoAndGameEnd ends = endObject.AddComponent<DemoAndGameEnd>();
		ends.scroller = scroller;
		ends.screenTarget = Make.Obj("EndScreenTarget", endObject).transform;
		ends.plane = Make.Button("EndPanel", ends.screenTarget.gameObject, endObject, "OnPanelClicked");
		ends.boxCollider = ends.plane.GetComponent<BoxCollider>();
		// The end panel starts inactive with its collider off.
		ends.boxCollider.enabled = false;
		ends.plane.active = false;
		ends.gameEnd = Make.Label("GameEnd", ends.screenTarget.gameObject, "The King thanks you: all levels done!").gameObject;
		ends.demoEnd = Make.Label("DemoEnd", ends.screenTarget.gameObject, "End of the demo").gameObject;
		ends.liteEnd = Make.Label("LiteEnd", ends.screenTarget.gameObject, "Get the full game for more levels!").gameObject;
		ends.liteSmall = Make.Label("LiteSmall", ui, "Lite").gameObject;
		// The chained assignment deactivates all three end labels.
		ends.gameEnd.active = ends.demoEnd.active = ends.liteEnd.active = false;
		map.demoAndGameEnd = ends;

		GameObject liteObject = Make.Obj("Lite");
		map.lite = liteObject.AddComponent<LiteBehaviour>();
		// The full-game button is a child of the lite end label.
		Make.Button("ViewFullButton", ends.liteEnd, liteObject, "ViewFullClicked");
		Make.With<ShowWhenLite>(liteObject, s => s.gameObjects = new[] { ends.liteSmall });

		map.store = BuildStore(ui);
		ui.AddComponent<Resizer>();

		// Decorations
		Make.Model("Cloud", null).AddComponent<LevelMapCloud>().endPosition = new Vector3(-30, 0, 0);
		Make.Model("Compass", null).AddComponent<LevelMapCompass>();
		Make.Model("MapShip", null).AddComponent<LevelMapShip>();
		Make.Model("Mill", null).AddComponent<LevelMapMillRotation>();
		GameObject trees = Make.Obj("Trees");
		for (int i = 0; i < 3; i++) Make.Model("Tree" + i, trees);
		trees.AddComponent<LevelMapTree>();
		Make.Obj("RatePopup").AddComponent<RatePopup>();

		// Gamepad: the level buttons, and the chooser between the touch and the PLAY tutorials
		GameObject xInput = Make.Obj("XPlayInput");
		XPlayLevelMapInputSwitch xSwitch = xInput.AddComponent<XPlayLevelMapInputSwitch>();
		xSwitch.levelMap = map;
		map.xInputSwitch = xSwitch;
		map.xPlayTutorialChooser = Make.Obj("XPlayTutorialChooser", ui);
		GameObject playTutorial = Make.Button("PLAYTutorialButton", map.xPlayTutorialChooser, xInput, "OnPLAYTutorialClick");
		GameObject touchTutorial = Make.Button("TouchTutorialButton", map.xPlayTutorialChooser, xInput, "OnTouchTutorialClick");
		map.xPlayTutorialChooser.active = false;
		playTutorial.active = touchTutorial.active = false;
		// The back button acts as the pad's back; every level button is navigable in file order.
		xSwitch.levelMapController = MenuScene.Pad(xInput, back, levelButtons.ToArray());
		xSwitch.tutorialChooseController = MenuScene.Pad(xInput, null, playTutorial, touchTutorial);
	}

	static IAPStore BuildStore(GameObject ui) {
		GameObject storeObject = Make.Obj("Store", ui);
		IAPStore store = storeObject.AddComponent<IAPStore>();
		storeObject.AddComponent<PlatformStore>();
		store.storeLocationTarget = Make.Obj("StoreLocation").transform;
		// The out parameters write straight into the store's price, button and description fields.
		store.pack1 = Pack(storeObject, "Pack1", out store.pack1Price, out store.pack1Button, out store.pack1Description);
		store.pack2 = Pack(storeObject, "Pack2", out store.pack2Price, out store.pack2Button, out store.pack2Description);
		store.comboPack = Pack(storeObject, "ComboPack", out store.comboPackPrice, out store.comboPackButton, out store.comboPackDescription);
		store.restoreButton = Make.Button("RestoreButton", storeObject, storeObject, "RestoreClicked");
		return store;
	}

	static GameObject Pack(GameObject store, string name, out UILabel price, out UILabel button, out UILabel description) {
		GameObject pack = Make.Obj(name, store);
		price = Make.Label(name + "Price", pack, "?");
		description = Make.Label(name + "Description", pack, name);
		// The click goes to the store object as, for example, Pack1ButtonClicked; the label text
		// that Make.Button set to the name is then replaced by Buy, and the price shows ? until
		// something sets it.
		button = Make.Button(name + "Button", pack, store, name + "ButtonClicked").GetComponent<UILabel>();
		button.text = "Buy";
		return pack;
	}

	public static void BuildOld() {
		GameObject cameraObject = Make.Obj("LevelMapOldCamera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		// The debug map is only a LevelMap with a GUI skin on the camera object.
		Make.With<LevelMap>(cameraObject, m => m.guiSkin = Make.Skin());
	}
}
