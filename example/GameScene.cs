// Part of the example (the Unity player's part): the "game" scene as the editor held it: the grid
// with its prefabs, the camera rig, the fan, mode, undo and pause panels, the tutorial's objects,
// the finish screen and the gamepad controllers.
using UnityEngine;

public static class GameScene {

	/// <summary>
	/// Creates every object of the scene and links the references between them. An object or
	/// component is always created before any line that stores a reference to it. For example, the
	/// looper exists before the grid takes it, and the grid exists before the tile selector,
	/// tutorial and gamepad controller take it.
	/// </summary>
	public static void Build() {
		GameObject music = Make.Obj("BackgroundMusicGame");
		music.AddComponent<AudioSource>().clip = Make.Clip("game_music");
		// GetComponent finds the AudioSource added just above, because it is the only one on this
		// object; looping keeps the track repeating.
		music.GetComponent<AudioSource>().loop = true;
		// The looper is handed to the grid later as gameBackgroundLooper, so it must exist before
		// the grid is set up.
		LoopAtSpecificTimeGame looper = music.AddComponent<LoopAtSpecificTimeGame>();
		looper.finishedMusic = Make.Clip("level_finished_music");

		GameObject solution = Make.Obj("Solution");
		SolutionToggle solutionToggle = solution.AddComponent<SolutionToggle>();
		solutionToggle.hintOnClip = Make.Clip("hint_on");
		solutionToggle.hintOffClip = Make.Clip("hint_off");

		GameObject gridObject = Make.Obj("Grid");
		gridObject.AddComponent<AudioSource>();
		GridBehavior grid = gridObject.AddComponent<GridBehavior>();
		// Fills the grid's prefab fields: the terrain fields by reflection, the rest one by one.
		SetGridPrefabs(grid);
		grid.levelFinishedClip = Make.Clip("level_finished");
		grid.gameBackgroundLooper = looper;

		// Camera rig: CameraController > rotate transform > camera
		GameObject rig = Make.Obj("CameraController");
		CameraController cameraController = rig.AddComponent<CameraController>();
		GameObject rotate = Make.Obj("CameraRotate", rig);
		// The camera sits 14 units back along local z under CameraRotate. Turning that transform,
		// which the gamepad camera helper also receives, swings the camera around the rig's origin
		// at that distance.
		GameObject cameraObject = Make.Obj("Main Camera", rotate, 0, 0, -14);
		// The tag lets Camera.main find this camera; Program.Tile projects grid tiles through it.
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>().fieldOfView = 40;
		// The input handler, tile selector and placer share the camera object. Messages sent to
		// cameraObject reach all three: the delete button's OnDeleteClick, and the undo object,
		// which is given cameraObject as placerBehaviourGameObject.
		InputHandlerBehaviour inputHandler = cameraObject.AddComponent<InputHandlerBehaviour>();
		TileSelectorBehaviour tileSelector = cameraObject.AddComponent<TileSelectorBehaviour>();
		tileSelector.grid = grid;
		PlacerBehaviour placer = cameraObject.AddComponent<PlacerBehaviour>();
		SetPlacerPrefabs(placer);

		// Move arrows around a selected element, on the fan arrow layer
		GameObject arrows = Make.Obj("FanMoveArrows");
		placer.moveArrowsParent = arrows;
		// Entry i of names goes with row i of offsets, read as x and z. For example, i = 1 gives
		// ArrowRight at (1, 0.3, 0) and i = 0 gives ArrowUp at (0, 0.3, 1).
		string[] names = { "ArrowUp", "ArrowRight", "ArrowDown", "ArrowLeft" };
		int[,] offsets = { { 0, 1 }, { 1, 0 }, { 0, -1 }, { -1, 0 } };
		placer.moveArrows = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			placer.moveArrows[i] = Make.Obj(names[i], arrows, offsets[i, 0], 0.3f, offsets[i, 1]);
			GameObject collider = Make.Obj("Collider", placer.moveArrows[i]);
			collider.layer = 12;
			// Each box is 0.6 wide; with the arrows one unit from the centre, neighbouring arrows'
			// boxes are about 1.41 apart and do not overlap.
			collider.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.2f, 0.6f);
		}

		// The NGUI interface
		GameObject ui = Make.Obj("UI Root (2D)");
		ui.AddComponent<UIRoot>();

		GameObject fanPanelObject = Make.Obj("FanPanel", ui);
		FanPanel fanPanel = fanPanelObject.AddComponent<FanPanel>();
		// Directions 0 to 3 follow the same Up, Right, Down, Left order as the move arrows; the
		// push and rotating fan buttons pass direction 0.
		FanButton(fanPanelObject, "FanUpButton", PlacerBehaviour.Element.Fan, 0);
		FanButton(fanPanelObject, "FanRightButton", PlacerBehaviour.Element.Fan, 1);
		FanButton(fanPanelObject, "FanDownButton", PlacerBehaviour.Element.Fan, 2);
		FanButton(fanPanelObject, "FanLeftButton", PlacerBehaviour.Element.Fan, 3);
		FanButton(fanPanelObject, "PushFanButton", PlacerBehaviour.Element.PushFan, 0);
		FanButton(fanPanelObject, "RotatingFanButton", PlacerBehaviour.Element.RotatingFan, 0);
		// The delete button hangs from the UI root, not the fan panel.
		placer.deleteButton = Make.Button("FanDeleteButton", ui, cameraObject, "OnDeleteClick");

		GameObject modePanel = Make.Obj("ModePanel", ui);
		cameraController.modePanel = modePanel;
		// The mode and pause-menu buttons send their clicks to the rig, where CameraController
		// lives.
		GameObject playButton = Make.Button("PlayButton", modePanel, rig, "OnPlayButtonClick");
		// The object named PauseButton is stored in buildButton and later handed to the gamepad
		// controller under that name.
		GameObject buildButton = Make.Button("PauseButton", modePanel, rig, "OnPauseButtonClick");
		GameObject ffButton = Make.Button("FastForwardButton", modePanel, rig, "OnFastForwardClick");
		GameObject pauseMenuButton = Make.Button("PauseMenuButton", ui, rig, "OnPauseMenuClick");

		GameObject pausePanel = Make.Obj("PausePanel", ui);
		cameraController.pausePanel = pausePanel;
		GameObject resumeButton = Make.Button("ResumeButton", pausePanel, rig, "OnResumeClick");
		GameObject restartButton = Make.Button("RestartButton", pausePanel, rig, "OnRestartClick");
		GameObject levelMapButton = Make.Button("LevelMapButton", pausePanel, rig, "OnLevelMapClick");
		cameraController.crashMessage = Make.Label("CrashMessage", ui, "Crash!").gameObject;

		GameObject undoObject = Make.Obj("Undo");
		UndoBehaviour undo = undoObject.AddComponent<UndoBehaviour>();
		undo.placerBehaviourGameObject = cameraObject;
		GameObject undoPanel = Make.Obj("UndoPanel", ui);
		// Both the undo component and the gamepad switch receive the whole UndoPanel, not the
		// single button.
		undo.undoButton = undoPanel;
		// With no function name this button gets no UIButtonMessage; UndoButton holds the undo
		// component directly instead, unlike Redo, which sends RedoClicked.
		GameObject undoButton = Make.Button("UndoButton", undoPanel);
		undoButton.AddComponent<UndoButton>().undo = undo;
		Make.Button("RedoButton", undoPanel, undoObject, "RedoClicked");
		GameObject hintButton = Make.Button("HintButton", ui, solution, "ToggleSolution");

		// Tutorial
		GameObject tutorialObject = Make.Obj("Tutorial");
		Tutorial tutorial = tutorialObject.AddComponent<Tutorial>();
		tutorial.grid = grid;
		tutorial.messageDropClip = Make.Clip("message_drop");
		tutorial.cameraPan = Make.Inactive("CameraPanHint", ui);
		tutorial.cameraRotate = Make.Inactive("CameraRotateHint", ui);
		tutorial.cameraZoom = Make.Inactive("CameraZoomHint", ui);
		Make.Obj("TutorialButtonArrow", ui);
		// Passing false leaves the button without its own label, so the text goes on the Text
		// child made next.
		GameObject textTop = Make.Button("TutorialTextTopDisplay", ui, tutorialObject, "TextTopDisplayLabelClicked", false);
		Make.Label("Text", textTop);
		Make.Sprite("Character", textTop);
		GameObject tileHilightObject = Make.Obj("TutorialTileHilight");
		TileHilightBehaviour tileHilight = tileHilightObject.AddComponent<TileHilightBehaviour>();
		tileHilight.flag = Make.Model("Flag", tileHilightObject).transform;
		tileHilight.arrow = Make.Model("Arrow", tileHilightObject);
		tileHilight.rotateTransform = Make.Obj("Rotate", tileHilightObject).transform;
		GameObject controlHilight = Make.Obj("XPlayControlHilight", ui);
		tutorial.xPlayControlHilight = controlHilight.AddComponent<XPlayTutorialControlHilight>();
		// One sprite per name of the Button enum, using that name for both the object and the
		// sprite.
		foreach (string button in System.Enum.GetNames(typeof(XPlayTutorialControlHilight.Button))) Make.Sprite(button, controlHilight, button);
		// Deactivating runs after all the sprites are created, so each child is switched off along
		// with the parent.
		controlHilight.SetActiveRecursively(false);

		// Gamepad
		GameObject xTileHilightObject = Make.Inactive("XPlayTileHilight");
		XPlayTileHilight xTileHilight = xTileHilightObject.AddComponent<XPlayTileHilight>();
		xTileHilight.hilighter = Make.Model("Hilighter", xTileHilightObject).transform;
		// GetComponent succeeds because Make.Model always adds a MeshRenderer.
		xTileHilight.block = Make.Model("Block", xTileHilightObject).GetComponent<MeshRenderer>();
		tutorial.xPlayTileHilight = xTileHilight;

		// This object collects the switch, camera helper, gameplay and move controllers, and the
		// three button pads added below. Each pad is another disabled XPlayButtonsController on
		// this same object.
		GameObject xInput = Make.Obj("XPlayInput");
		XPlayGameInputSwitch xSwitch = xInput.AddComponent<XPlayGameInputSwitch>();
		xSwitch.undoButton = undoPanel;
		cameraController.xPlaySwitch = xSwitch;
		XPlayCameraHelper cameraHelper = xInput.AddComponent<XPlayCameraHelper>();
		cameraHelper.cameraRotateTransform = rotate.transform;
		cameraHelper.inputHandler = inputHandler;
		XPlayGameplayController gameplayController = xInput.AddComponent<XPlayGameplayController>();
		gameplayController.pauseButton = pauseMenuButton;
		gameplayController.buildButton = buildButton;
		gameplayController.flyButton = playButton;
		gameplayController.ffButton = ffButton;
		gameplayController.hintButton = hintButton;
		gameplayController.cameraHelper = cameraHelper;
		gameplayController.placer = placer;
		gameplayController.tileSelector = tileSelector;
		gameplayController.fanPanel = fanPanel;
		gameplayController.grid = grid;
		gameplayController.tileHilight = xTileHilight;
		XPlayElementMoveController moveController = xInput.AddComponent<XPlayElementMoveController>();
		moveController.placer = placer;
		moveController.gameplayController = gameplayController;
		moveController.fanDeleteButton = placer.deleteButton;
		xSwitch.gameplayController = gameplayController;
		xSwitch.elementMoveController = moveController;
		GameObject loadingScreen = GameObject.Find("LoadingScreen");
		// The loading screen comes from the menu scene and may be absent. If so, null is passed as
		// the only button, Pad drops it, and the loading pad ends up with no buttons and no back
		// button.
		xSwitch.loadingScreenController = MenuScene.Pad(xInput, null, loadingScreen != null ? loadingScreen.GetComponent<LoadingScreen>().startButton : null);
		// The resume button serves both as the back action and as the first pad button.
		xSwitch.pauseScreenController = MenuScene.Pad(xInput, resumeButton, resumeButton, restartButton, levelMapButton);

		// Finish screen
		GameObject finishObject = Make.Obj("FinishScreen", ui);
		FinishScreen finish = finishObject.AddComponent<FinishScreen>();
		// The panel is placed 700 units along local z from the finish screen object.
		finish.finishScreen = Make.Obj("FinishPanel", finishObject, 0, 0, 700);
		finish.label = Make.Label("FinishLabel", finish.finishScreen, "Level complete!");
		finish.messageDropClip = Make.Clip("message_drop");
		finish.particles = new[] { Make.Obj("Confetti", finish.finishScreen).AddComponent<ParticleSystem>() };
		Make.Model("FinishMill", finish.finishScreen).AddComponent<FinishScreenMillRotation>();
		finish.xPlaySwitch = xSwitch;
		GameObject continueButton = Make.Button("ContinueButton", finish.finishScreen, finishObject, "OnFinishContinueClick");
		GameObject restartLevelButton = Make.Button("RestartLevelButton", finish.finishScreen, finishObject, "OnRestartLevelClicked");
		xSwitch.finishScreenController = MenuScene.Pad(xInput, null, continueButton, restartLevelButton);

		// Trails of the first ships, feedback statistics, frame counter
		GameObject trails = Make.Obj("TrailEmitters");
		trails.AddComponent<TrailEmitterGroup>();
		// Two emitters named from the colour values, such as RedTrail and BlueTrail, each tagged
		// with its colour.
		foreach (TileInfo.ElementColor color in new[] { TileInfo.ElementColor.Red, TileInfo.ElementColor.Blue }) {
			GameObject emitter = Make.Obj(color + "Trail", trails);
			emitter.AddComponent<ParticleEmitter>();
			emitter.AddComponent<TrailEmitter>().elementColor = color;
		}
		// Make.With adds the component and then runs the setter on it.
		Make.With<FeedbackBehaviour>(Make.Obj("Feedback"), f => { f.grid = grid; f.guiSkin = Make.Skin(); });
		Make.Label("HUDFPS", ui).gameObject.AddComponent<HUDFPS>();
	}

	/// <summary>
	/// Built with no target or function name, so Make.Button gives it only a collider and a label.
	/// The click data sits in UIButtonFanMessage, as the element, the direction and a highlight
	/// sprite child.
	/// </summary>
	static void FanButton(GameObject panel, string name, PlacerBehaviour.Element element, int direction) {
		GameObject button = Make.Button(name, panel);
		UIButtonFanMessage message = button.AddComponent<UIButtonFanMessage>();
		message.element = element;
		message.direction = direction;
		message.hilight = Make.Sprite("Hilight", button, "button_hilight").gameObject;
	}

	static void SetGridPrefabs(GridBehavior grid) {
		// Mountains and fluff: a model each, on the mountain layer
		foreach (System.Reflection.FieldInfo field in typeof(GridBehavior).GetFields()) {
			if (field.FieldType != typeof(GameObject)) continue;
			string name = field.Name;
			if (name.StartsWith("high_") || name.StartsWith("low_") || name.StartsWith("merge_") || name.StartsWith("fluff_")) {
				string material = name.StartsWith("fluff_") ? "fluff" : "mountain";
				// Fluff fields use the fluff material and all the other prefixes use mountain;
				// only the Model child is put on layer 9.
				field.SetValue(grid, Make.Prefab(name, go => Make.Model("Model", go, material).layer = 9));
			}
		}

		grid.tilePrefab = Make.Prefab("Tile", go => {
			go.AddComponent<TilePropertiesBehaviour>();
			go.AddComponent<InfluenceBehaviour>();
			GameObject plane = Make.Obj("SelectPlane", go);
			plane.layer = 10;
			// A flat 1 by 0.01 by 1 box on layer 10 covers one tile.
			plane.AddComponent<BoxCollider>().size = new Vector3(1f, 0.01f, 1f);
		});

		// The ship prefab is not stored on the grid; it must exist before the spawn prefab's
		// builder captures it as shipPrefab.
		GameObject ship = Make.Prefab("Ship", go => {
			go.AddComponent<MovementBehaviour>();
			Make.Model("Body", go);
			Make.Model("Balloon", go);
		});
		grid.spawnPrefab = Make.Prefab("ShipSpawn", go => {
			ShipSpawnBehaviour spawn = go.AddComponent<ShipSpawnBehaviour>();
			spawn.shipPrefab = ship;
			spawn.shipSpawnClip = Make.Clip("ship_spawn");
			GameObject model = Make.Model("Hangar", go);
			Make.Animation(model, "hangar_open");
			// The hangar model's renderer is the one the spawn colours, with the red and blue
			// hangar and ship materials set next.
			spawn.rendererToColor = model.GetComponent<MeshRenderer>();
			spawn.hangarRedMaterial = Make.Material("hangar_red");
			spawn.hangarBlueMaterial = Make.Material("hangar_blue");
			spawn.shipRedMaterial = Make.Material("ship_red");
			spawn.shipBlueMaterial = Make.Material("ship_blue");
			GameObject indicator = Make.Obj("SpawnIndicator", go);
			Make.Model("Arrow", indicator);
			// The indicator is given the spawn's own transform.
			indicator.AddComponent<SpawnIndicator>().shipSpawn = go.transform;
		});
		grid.endPointPrefab = Make.Prefab("EndPoint", go => {
			EndpointBehaviour endpoint = go.AddComponent<EndpointBehaviour>();
			endpoint.rendererToColor = Make.Model("Platform", go).GetComponent<MeshRenderer>();
			endpoint.endpointRedMaterial = Make.Material("endpoint_red");
			endpoint.endpointBlueMaterial = Make.Material("endpoint_blue");
			endpoint.shipArrivedClip = Make.Clip("ship_arrived");
			endpoint.particleSystem = Make.Obj("Arrivals", go).AddComponent<ParticleSystem>();
		});
		// This one wind indicator prefab is shared by the whirlwind, trigger and blockade prefabs.
		GameObject windIndicator = Make.Prefab("WindIndicator", go => Make.Model("Wind", go));
		grid.whirlwindPrefab = Make.Prefab("Whirlwind", go => {
			WhirlwindElementBehaviour whirlwind = go.AddComponent<WhirlwindElementBehaviour>();
			// Whirlwind, trigger and blockade each have deletable set to false here.
			whirlwind.deletable = false;
			whirlwind.indicatorPrefab = windIndicator;
			Make.Model("Whirl", go);
		});
		grid.triggerPrefab = Make.Prefab("Trigger", go => {
			TriggerBehaviour trigger = go.AddComponent<TriggerBehaviour>();
			trigger.deletable = false;
			trigger.indicatorPrefab = windIndicator;
			trigger.redMaterial = Make.Material("trigger_red");
			trigger.blueMaterial = Make.Material("trigger_blue");
			trigger.switchFenceClip = Make.Clip("switch_fence");
			Make.Animation(Make.Model("Switch", go), "trigger_idle");
		});
		grid.blockadePrefab = Make.Prefab("Blockade", go => {
			BlockadeBehaviour blockade = go.AddComponent<BlockadeBehaviour>();
			blockade.deletable = false;
			blockade.indicatorPrefab = windIndicator;
			blockade.redMaterial = Make.Material("blockade_red");
			blockade.blueMaterial = Make.Material("blockade_blue");
			GameObject spikes = Make.Model("Spikes", go);
			Make.Animation(spikes, "blockade_down");
			// The collider goes on the animated Spikes model, not on the blockade root.
			spikes.AddComponent<BoxCollider>();
		});
		grid.solutionFlagPrefab = Make.Prefab("SolutionFlag", go => { go.AddComponent<SolutionFlag>(); Make.Model("Flag", go); });
		grid.gridLinePrefab = Make.Prefab("GridLine", go => Make.Model("Line", go));
		// The combined-mesh prefab is on layer 9, like the terrain models, and has a filter,
		// renderer and mesh collider but no mesh.
		grid.combinedMeshObjectPrefab = Make.Prefab("CombinedMesh", go => {
			go.layer = 9;
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<MeshCollider>();
		});
	}

	static void SetPlacerPrefabs(PlacerBehaviour placer) {
		// This indicator prefab is separate from the grid's wind indicator and is shared by all
		// three fan prefabs.
		GameObject indicator = Make.Prefab("FanIndicator", go => Make.Model("Wind", go));
		placer.fanPrefab = Make.Prefab("Fan", go => {
			go.AddComponent<FanElementBehaviour>().indicatorPrefab = indicator;
			Make.Model("FanLow", go);
			Make.Model("FanHigh", go);
		});
		placer.pushFanPrefab = Make.Prefab("PushFan", go => {
			PushFanElementBehaviour pushFan = go.AddComponent<PushFanElementBehaviour>();
			pushFan.indicatorPrefab = indicator;
			pushFan.strength = 2;
			// An empty array, not null, so the field has no indicators.
			pushFan.pushPrefabIndicators = new PushPrefabIndicator[0];
			pushFan.fuckingTrails = new FuckingPushFanTrail[4];
			// Four trail children, each with a particle system, a renderer and the trail
			// component, stored in the array by index.
			for (int i = 0; i < 4; i++) {
				GameObject trail = Make.Obj("Trail" + i, go);
				trail.AddComponent<ParticleSystem>();
				trail.AddComponent<ParticleRenderer>();
				pushFan.fuckingTrails[i] = trail.AddComponent<FuckingPushFanTrail>();
			}
			GameObject emitter = Make.Obj("TrailEmitter", go);
			emitter.AddComponent<ParticleEmitter>();
			emitter.AddComponent<PushTrailEmitter>();
			Make.Model("Model", go);
		});
		placer.rotatingFanPrefab = Make.Prefab("RotatingFan", go => {
			// The rotating fan uses the same WhirlwindElementBehaviour as the grid's whirlwind,
			// but deletable is not set here.
			go.AddComponent<WhirlwindElementBehaviour>().indicatorPrefab = indicator;
			Make.Model("Model", go);
		});
	}
}
