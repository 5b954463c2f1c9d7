using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : BaseBehaviour
{
	/// <summary>
	/// Static, so it keeps its value across scene loads; Start resets it for every level.
	/// </summary>
	public static bool		undoButtonDisabled;
	
	public enum Action {
		xPlayMove,
		xPlayRotate,
		xPlayZoom,
		xPlayCorrectFanSelected,
		xPlayFanMoved,
		xPlayFanDeleted
	}
	
	Queue<TutorialStep>			steps;
	/// <summary>
	/// Static so the static getters and event forwarders can be reached without a Tutorial
	/// reference. Because of this it outlives the component, so OnDisable clears it. Otherwise a
	/// step left over from the previous scene would keep Update from ever dequeuing this level's
	/// steps.
	/// </summary>
	static TutorialStep			currentStep;

	private	string[]			tutorial_1_1_1;
	private	string[]			tutorial_1_1_2;
	
	// Game objects.
	public GridBehavior			grid;
	public GameObject			fanPanel;
	public GameObject			modePanel;
	public GameObject			undoPanel;
	public GameObject			buttonArrow;
	public GameObject			tileHilight;
	public GameObject			textTopDisplay;
	public XPlayTileHilight		xPlayTileHilight;
	public XPlayTutorialControlHilight		xPlayControlHilight;
	
	public GameObject			cameraPan;
	public GameObject			cameraRotate;
	public GameObject			cameraZoom;
	
	public AudioClip			messageDropClip;

/// <summary>
/// Only levels 1_1, 1_2 and 1_3 have a separate sequence for this flag; every other level builds
/// the same steps either way.
/// </summary>
public static bool usePLAYTutorial = false;

	/// <summary>
	/// Fills the queue for the level named by GridBehavior.levelToLoad. A level with no matching
	/// branch gets an empty queue, so Update never enters a step and every getter returns its
	/// default for the whole level.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		undoButtonDisabled = false;
		
		// Entry order must match tutorialTransparencyLevel: index 0 is the touch wording, index 1
		// the mouse wording.
		tutorial_1_1_1 = new string[]{"Welcome to the Air Kingdom!\n Try moving the camera with one finger.","Welcome to the Air Kingdom!\n Try moving the camera with the left mouse button."};
		tutorial_1_1_2 = new string[]{"Try to rotate the camera using two fingers.","Now try the right mouse button!"};

		Debug.Log ( "Getting tutorial objects" );
		// GameObject.Find only returns active objects, so these must be active when Start runs;
		// three of them are hidden further down, after the lookups. The results overwrite any
		// inspector assignment, and a name that isn't found leaves null, which the
		// SetActiveRecursively calls below would throw on.
		fanPanel = GameObject.Find ( "FanPanel" );
		modePanel = GameObject.Find ( "ModePanel" );
		undoPanel = GameObject.Find ( "UndoPanel" );
		buttonArrow = GameObject.Find ( "TutorialButtonArrow" );
		tileHilight = GameObject.Find ( "TutorialTileHilight" );
		textTopDisplay = GameObject.Find ( "TutorialTextTopDisplay" );
		
		bool xPlayPad=false;
		if (XPlay.GetKeyboardSlided())
		{
			xPlayPad = true;
		}
		
		// Desktop platforms get the mouse instructions.
		int tutorialTransparencyLevel = 0;
		if (Application.platform == RuntimePlatform.WindowsEditor
		    || Application.platform == RuntimePlatform.WindowsPlayer
		    || Application.platform == RuntimePlatform.WindowsWebPlayer
		    || Application.platform == RuntimePlatform.OSXEditor
		    || Application.platform == RuntimePlatform.OSXPlayer
		    || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			tutorialTransparencyLevel = 1;
		}
		
		// Create steps.
		steps = new Queue<TutorialStep>();
		if (GridBehavior.levelToLoad == "level_1_1") {
		if (usePLAYTutorial)
		{
			CreatePLAY1_1(steps);
		}
		else
		{
			// Steps run in the order they are enqueued. This first step is the only one in the
			// sequence that adds the play, undo and hints disable components.
			TutorialStep step = new TutorialStep(this);
			step.disableElementSelection = true;
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.AddComponent(new CameraOneFingerMoveRequirementTC(step));
			step.AddComponent(new GameObjectShowHideTC(step, cameraPan));
			step.AddComponent(new TextTopDisplayTC(step, tutorial_1_1_1[tutorialTransparencyLevel], "charbox_camera"));
			step.AddComponent(new PlayModeDisableTC(step));
			step.AddComponent(new UndoButtonDisableTC(step));
			step.AddComponent(new HintsButtonDisableTC(step));
			steps.Enqueue(step);
			
			step = new TutorialStep(this);
			step.disableElementSelection = true;
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.AddComponent(new CameraTwoFingerMoveRequirementTC (step));
			step.AddComponent(new GameObjectShowHideTC(step, cameraRotate));
			step.AddComponent(new TextTopDisplayTC(step,tutorial_1_1_2[tutorialTransparencyLevel], "charbox_camera"));
			steps.Enqueue(step);
			
			step = new TutorialStep(this);
			step.disableElementSelection = true;
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.AddComponent(new CameraTwoFingerMoveRequirementTC (step));
			step.AddComponent(new GameObjectShowHideTC(step, cameraZoom));
			step.AddComponent(new TextTopDisplayTC(step,"Now try to zoom in by using two fingers.", "charbox_camera"));
			steps.Enqueue(step);
			
			step = new TutorialStep(this);
			step.disableElementSelection = true;
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step));
			step.AddComponent(new TextTopDisplayTC(step,"Right now, you're in Puzzle Mode and you can build Fans."));
			steps.Enqueue(step);
			
			// Selection steps block tile clicks and placement steps block element selection, so
			// the fan picked here can't be changed before the next step's placement. The later
			// select/place pair follows the same pattern.
			step = new TutorialStep(this);
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.AddComponent(new ElementSelectRequirementTC(step, PlacerBehaviour.Element.Fan, 2));
			step.AddComponent(new TextTopDisplayTC(step,"Click the Fan button to select a Fan."));
			step.AddComponent(new FanButtonHilightTC(step));
			steps.Enqueue(step);
	
			step = new TutorialStep(this);
			step.disableElementSelection = true;
			step.disableModeSwitch = true;
			step.AddComponent(new FanPlaceRequirementTC(step, 10, 2));
			step.AddComponent(new TileHilightTC(step));
			// The camera move is added only when the debug flag is set; otherwise this step has no
			// camera component.
			if (DebugSettings.tutorialSmooth)
			{
				step.AddComponent(new SmoothCameraToPointTC(step));
			}
			step.AddComponent(new TextTopDisplayTC(step,"Place the Fan on the mountain."));
			steps.Enqueue(step);
			
			step = new TutorialStep(this);
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.AddComponent(new ElementSelectRequirementTC(step, PlacerBehaviour.Element.Fan, 3));
			step.AddComponent(new TextTopDisplayTC(step,"Click the Fan button to select a Fan."));
			step.AddComponent(new FanButtonHilightTC(step));
			steps.Enqueue(step);
	
			step = new TutorialStep(this);
			step.disableElementSelection = true;
			step.disableModeSwitch = true;
			step.AddComponent(new FanPlaceRequirementTC(step, 11, 6));
			step.AddComponent(new TileHilightTC(step));
			if (DebugSettings.tutorialSmooth)
			{
				step.AddComponent(new SmoothCameraToPointTC(step));
			}
			step.AddComponent(new TextTopDisplayTC(step,"Place the Fan on the mountain."));
			steps.Enqueue(step);
			
			step = new TutorialStep(this);
			step.disableElementSelection = true;
			step.disableTileSelection = true;
			step.AddComponent(new ModeRequirementTC(step, State.Gameplay));
			step.AddComponent(new TextTopDisplayTC(step,"Press the Airship button to test your solution!"));
			step.AddComponent(new ModeButtonHilightTC(step, "PlayButton"));
			steps.Enqueue(step);
			
			// All input flags are set and no text is added, so the player can only watch until the
			// level is done.
			step = new TutorialStep(this);
			step.disableElementSelection = true;
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.AddComponent(new LevelDoneRequirementTC(step));
			steps.Enqueue(step);
		}
		} else if (GridBehavior.levelToLoad == "level_1_2") {
			if (usePLAYTutorial)
			{
				CreatePLAY1_2(steps);
			}
			else
			{
				TutorialStep step = new TutorialStep(this);
				step.disableModeSwitch = true;
				step.disableElementSelection = true;
				step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
				step.AddComponent(new TextTopDisplayTC(step, "Your first level went great! The King was really pleased. Now, let's try something new!"));
				step.AddComponent(new PlayModeDisableTC(step));
				step.AddComponent(new UndoButtonDisableTC(step));
				step.AddComponent(new HintsButtonDisableTC(step));
				steps.Enqueue(step);
				
				step = new TutorialStep(this);
				step.disableModeSwitch = true;
				step.elementToHilight = PlacerBehaviour.Element.Fan;
				step.directionToHilight = 2;
				step.AddComponent(new FanPlaceRequirementTC(step, 9, 3));
				// elementToHilight and directionToHilight on this step are what
				// GetElementToHilight and GetElementDirectionToHilight report while it runs.
				step.AddComponent(new FanButtonHilightTC(step, false, true));
				step.AddComponent(new TileHilightTC(step));
				step.AddComponent(new TextTopDisplayTC(step, "Place the correct Fan on the grass."));
				step.AddComponent(new PlayModeDisableTC(step));
				step.AddComponent(new UndoButtonDisableTC(step));
				step.AddComponent(new HintsButtonDisableTC(step));
				steps.Enqueue(step);
				
				step = new TutorialStep(this);
				step.disableModeSwitch = true;
				step.elementToHilight = PlacerBehaviour.Element.Fan;
				step.directionToHilight = 1;
				step.AddComponent(new FanPlaceRequirementTC(step, 7, 6));
				step.AddComponent(new FanButtonHilightTC(step, false, true));
				step.AddComponent(new TileHilightTC(step));
				step.AddComponent(new TextTopDisplayTC(step, "Place the correct Fan on the grass."));
				steps.Enqueue(step);
				
				step = new TutorialStep(this);
				step.disableElementSelection = true;
				step.disableTileSelection = true;
				step.AddComponent(new ModeRequirementTC(step, State.Gameplay));
				step.AddComponent(new TextTopDisplayTC(step,"Press the Airship button to test your solution.", "charbox_characters1"));
				step.AddComponent(new ModeButtonHilightTC(step, "PlayButton"));
				steps.Enqueue(step);
				
				// disableCrashMessage stays set on this step and the next two, so
				// IsCrashMessageDisabled keeps returning true from the expected crash until the
				// wrong fan has been selected.
				step = new TutorialStep(this);
				step.disableElementSelection = true;
				step.disableModeSwitch = true;
				step.disableTileSelection = true;
				step.disableCrashMessage = true;
				step.AddComponent(new CrashRequirementTC(step));
				steps.Enqueue(step);
				
				step = new TutorialStep(this);
				step.disableElementSelection = true;
				step.disableTileSelection = true;
				step.disableCrashMessage = true;
				step.AddComponent(new ModeRequirementTC(step, State.Puzzle));
				step.AddComponent(new TextTopDisplayTC(step," Your ship flew too far! Fans only have a range of one tile. Go back to Puzzle Mode to fix it.", "charbox_characters1"));
				step.AddComponent(new ModeButtonHilightTC(step, "PauseButton"));
				steps.Enqueue(step);
				
				step = new TutorialStep(this);
				step.disableElementSelection = true;
				step.disableModeSwitch = true;
				step.disableCrashMessage = true;
				step.AddComponent(new PlacedFanSelectRequirementTC(step, 7, 6, true));
				step.AddComponent(new TileHilightTC(step));
				step.AddComponent(new TextTopDisplayTC(step,"Select the wrongly placed Fan."));
				steps.Enqueue(step);
				
				// This step sets no restriction flags, so once it is active every getter returns
				// false and input is free again.
				step = new TutorialStep(this);
				step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
				step.AddComponent(new TextTopDisplayTC(step, "You can move it with the arrows, or delete it and build a new one. Finish the level on your own!", "charbox_characters2"));
				steps.Enqueue(step);
			}
		} else if (GridBehavior.levelToLoad == "level_1_3") {
			if (usePLAYTutorial)
			{
				CreatePLAY1_3(steps);
			}
			else
			{
				TutorialStep step = new TutorialStep(this);
				step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
				step.AddComponent(new TextTopDisplayTC(step,"This is the undo button: use it to undo your latest move.", "charbox_characters3"));
				step.AddComponent(new UndoAndHintsButtonHilightTC(step));
				steps.Enqueue(step);
				
				step = new TutorialStep(this);
				step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
				step.AddComponent(new TextTopDisplayTC(step,"If you're stuck, press the hints button to see where you should place Fans.", "charbox_characters3"));
				step.AddComponent(new UndoAndHintsButtonHilightTC(GameObject.Find("HintButton"), step));
				steps.Enqueue(step);
			}	
		} else if (GridBehavior.levelToLoad == "level_2_1") {
			TutorialStep step = new TutorialStep(this);
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.elementToHilight = PlacerBehaviour.Element.PushFan;
			step.AddComponent(new ElementSelectRequirementTC(step, PlacerBehaviour.Element.PushFan, 0));
			step.AddComponent(new TextTopDisplayTC(step,"In this level, you have a new fan at your disposal: the Lift Fan!"));
			step.AddComponent(new FanButtonHilightTC(step));
			steps.Enqueue(step);						
			
			// Only this step sets restrictElementSelection; while it runs,
			// HasElementSelectionRestriction is true and GetElementToHilight returns PushFan.
			step = new TutorialStep(this);
			step.disableModeSwitch = true;
			step.restrictElementSelection = true;
			step.elementToHilight = PlacerBehaviour.Element.PushFan;
			step.AddComponent(new FanPlaceRequirementTC(step, 6, 8, true));
			step.AddComponent(new TextTopDisplayTC(step,"The Lift Fan will lift your ships UP in the air. They'll coast for 2 tiles and over big mountain stretches"));
			step.AddComponent(new TileHilightTC(step));
			steps.Enqueue(step);	
			
			
			// Under autoplay the step presses PlayButton itself instead of waiting for the player
			// to switch to Gameplay.
			if (DebugSettings.autoplay)
			{
				step = new TutorialStep(this);
				step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
				step.AddComponent(new TextTopDisplayTC(step,"See how far your ships can go!"));
				step.AddComponent(new ButtonClickTC(step,"PlayButton"));
				steps.Enqueue(step);
			}
			else
			{		
				step = new TutorialStep(this);
				step.disableElementSelection = true;
				step.disableTileSelection = true;
				step.AddComponent(new ModeRequirementTC(step, State.Gameplay));
				step.AddComponent(new TextTopDisplayTC(step,"Click the fly button and see how far your ships can go!"));
				if (DebugSettings.cameraFade)
				{				
					step.AddComponent(new CameraFadeTC(step));
				}
				step.AddComponent(new ModeButtonHilightTC(step, "PlayButton", 1.5f));
				steps.Enqueue(step);
			}
			
		} else if (GridBehavior.levelToLoad == "level_3_1") {
			// The highlighted tile comes from tileToHilightX/Y on the step; GetTileToSelectX/Y
			// return the same values while it is active.
			TutorialStep step = new TutorialStep(this);
			step.tileToHilightX = 10;
			step.tileToHilightY = 6;
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
			step.AddComponent(new TileHilightTC(step, true, false));
			step.AddComponent(new TextTopDisplayTC(step,"In this level you will encounter a whirlwind, which rotates ships clockwise"));
			steps.Enqueue(step);
			
		} else if (GridBehavior.levelToLoad == "level_3_7") {
			TutorialStep step = new TutorialStep(this);
			step.disableModeSwitch = true;
			step.disableTileSelection = true;
			step.elementToHilight = PlacerBehaviour.Element.RotatingFan;
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
			step.AddComponent(new TextTopDisplayTC(step,"You have the new rotating Fan at your disposal for this level. Like the Whirlwind, it lets your ships rotate clockwise."));
			step.AddComponent(new FanButtonHilightTC(step));
			steps.Enqueue(step);
						
		} else if (GridBehavior.levelToLoad == "level_4_1") {
			TutorialStep step = new TutorialStep(this);
			step.tileToHilightX = 12;
			step.tileToHilightY = 9;
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
			step.AddComponent(new TileHilightTC(step, true, true));
			step.AddComponent(new TextTopDisplayTC(step,"In order to let your ships pass these gates..."));
			steps.Enqueue(step);
			
			step = new TutorialStep(this);
			step.tileToHilightX = 7;
			step.tileToHilightY = 12;
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
			step.AddComponent(new TileHilightTC(step, true, true));
			step.AddComponent(new TextTopDisplayTC(step,"... you need to fly over the triggers."));
			steps.Enqueue(step);
			
		} else if (GridBehavior.levelToLoad == "level_5_1") {
			TutorialStep step = new TutorialStep(this);
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
			step.AddComponent(new TextTopDisplayTC(step,"You now have two starting points."));
			steps.Enqueue(step);
			
			step = new TutorialStep(this);
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
			step.AddComponent(new TextTopDisplayTC(step,"And each color needs to go to their respective end point."));
			steps.Enqueue(step);

		} else if (GridBehavior.levelToLoad == "level_5_4_a" ||
			       GridBehavior.levelToLoad == "level_5_4_b" ||
			       GridBehavior.levelToLoad == "level_5_6_b") 
		{
			TutorialStep step = new TutorialStep(this);
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
			step.AddComponent(new TextTopDisplayTC(step,"Coloured tiggers can only be activated by ships of the same color."));
			steps.Enqueue(step);
		} else if (GridBehavior.levelToLoad == "level_5_6_a"){

			TutorialStep step = new TutorialStep(this);
			step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
			step.AddComponent(new TextTopDisplayTC(step,"White triggers can be activated by all ships, regardless of color."));
			steps.Enqueue(step);
		}
		
		// Hidden only after the Find calls above, which would not return them once inactive.
		buttonArrow.SetActiveRecursively(false);
		tileHilight.SetActiveRecursively(false);
		textTopDisplay.SetActiveRecursively(false);
		
		// The grid is told only after the queue is filled and the overlays are hidden.
		grid.TutorialLoaded();
	}
	
	/// <summary>
	/// Variant of the 1_1 sequence. The camera steps complete on Action values reported through
	/// ActionDone instead of finger or mouse moves; the later steps match the standard sequence,
	/// with button hints added.
	/// </summary>
	private void CreatePLAY1_1(Queue<TutorialStep> steps)
	{
		TutorialStep step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.disableTileSelection = true;
		step.AddComponent(new ActionRequirementTC(step, Action.xPlayMove));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Up, XPlayTutorialControlHilight.Button.Right, XPlayTutorialControlHilight.Button.Left, XPlayTutorialControlHilight.Button.Down }));
		step.AddComponent(new TextTopDisplayTC(step,"Move the camera with the arrow keys", "charbox_camera"));
		step.AddComponent(new PlayModeDisableTC(step));
		step.AddComponent(new UndoButtonDisableTC(step));
		step.AddComponent(new HintsButtonDisableTC(step));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.disableTileSelection = true;
		step.AddComponent(new ActionRequirementTC(step, Action.xPlayRotate));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.RightShoulder, XPlayTutorialControlHilight.Button.Up, XPlayTutorialControlHilight.Button.Right, XPlayTutorialControlHilight.Button.Left, XPlayTutorialControlHilight.Button.Down }));
		step.AddComponent(new TextTopDisplayTC(step,"Rotate the camera by holding the right shoulder button and pressing the arrow keys", "charbox_camera"));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.disableTileSelection = true;
		step.AddComponent(new ActionRequirementTC(step, Action.xPlayZoom));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.LeftShoulder, XPlayTutorialControlHilight.Button.Up, XPlayTutorialControlHilight.Button.Down }));
		step.AddComponent(new TextTopDisplayTC(step,"Zoom by holding the left shoulder button and pressing the up and down keys", "charbox_camera"));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.disableTileSelection = true;
		step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step));
		step.AddComponent(new TextTopDisplayTC(step,"Right now, you're in Puzzle Mode and you can build Fans."));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableModeSwitch = true;
		step.disableTileSelection = true;
		step.AddComponent(new ElementSelectRequirementTC(step, PlacerBehaviour.Element.Fan, 2));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.LeftShoulder, XPlayTutorialControlHilight.Button.RightShoulder }));
		step.AddComponent(new TextTopDisplayTC(step,"Click the shoulder buttons to select fans"));
		step.AddComponent(new FanButtonHilightTC(step));
		steps.Enqueue(step);

		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Cross }));
		step.AddComponent(new FanPlaceRequirementTC(step, 10, 2));
		step.AddComponent(new TileHilightTC(step));
		if (DebugSettings.tutorialSmooth)
		{
			step.AddComponent(new SmoothCameraToPointTC(step));
		}
		step.AddComponent(new TextTopDisplayTC(step,"Place the Fan on the mountain with the cross button."));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableModeSwitch = true;
		step.disableTileSelection = true;
		step.AddComponent(new ElementSelectRequirementTC(step, PlacerBehaviour.Element.Fan, 3));
		step.AddComponent(new TextTopDisplayTC(step,"Click the Fan button to select a Fan."));
		step.AddComponent(new FanButtonHilightTC(step));
		steps.Enqueue(step);

		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.AddComponent(new FanPlaceRequirementTC(step, 11, 6));
		step.AddComponent(new TileHilightTC(step));
		if (DebugSettings.tutorialSmooth)
		{
			step.AddComponent(new SmoothCameraToPointTC(step));
		}
		step.AddComponent(new TextTopDisplayTC(step,"Place the Fan on the mountain."));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableTileSelection = true;
		step.AddComponent(new ModeRequirementTC(step, State.Gameplay));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Square }));
		step.AddComponent(new TextTopDisplayTC(step,"Switch to fly mode wuth the square button"));
		step.AddComponent(new ModeButtonHilightTC(step, "PlayButton"));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.disableTileSelection = true;
		step.AddComponent(new LevelDoneRequirementTC(step));
		steps.Enqueue(step);
	}
	
	/// <summary>
	/// Variant of the 1_2 sequence. Here the last two steps replace the standard closing message:
	/// one waits for the fan to be moved or deleted, the other adds the play, undo and hints
	/// disable components again.
	/// </summary>
	private void CreatePLAY1_2(Queue<TutorialStep> steps)
	{
		TutorialStep step = new TutorialStep(this);
		step.disableModeSwitch = true;
		step.disableElementSelection = true;
		step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
		step.AddComponent(new TextTopDisplayTC(step, "Your first level went great! The King was really pleased. Now, let's try something new!"));
		step.AddComponent(new PlayModeDisableTC(step));
		step.AddComponent(new UndoButtonDisableTC(step));
		step.AddComponent(new HintsButtonDisableTC(step));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableModeSwitch = true;
		step.elementToHilight = PlacerBehaviour.Element.Fan;
		step.directionToHilight = 2;
		step.AddComponent(new FanPlaceRequirementTC(step, 9, 3));
		step.AddComponent(new FanButtonHilightTC(step, false, true));
		step.AddComponent(new TileHilightTC(step));
		step.AddComponent(new TextTopDisplayTC(step, "Place the correct Fan on the grass."));
		step.AddComponent(new PlayModeDisableTC(step));
		step.AddComponent(new UndoButtonDisableTC(step));
		step.AddComponent(new HintsButtonDisableTC(step));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableModeSwitch = true;
		step.elementToHilight = PlacerBehaviour.Element.Fan;
		step.directionToHilight = 1;
		step.AddComponent(new FanPlaceRequirementTC(step, 7, 6));
		step.AddComponent(new FanButtonHilightTC(step, false, true));
		step.AddComponent(new TileHilightTC(step));
		step.AddComponent(new TextTopDisplayTC(step, "Place the correct Fan on the grass."));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableTileSelection = true;
		step.AddComponent(new ModeRequirementTC(step, State.Gameplay));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Square }));
		step.AddComponent(new TextTopDisplayTC(step,"Press the Airship Square to test your solution.", "charbox_characters1"));
		step.AddComponent(new ModeButtonHilightTC(step, "PlayButton"));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.disableTileSelection = true;
		step.disableCrashMessage = true;
		step.AddComponent(new CrashRequirementTC(step));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableTileSelection = true;
		step.disableCrashMessage = true;
		step.AddComponent(new ModeRequirementTC(step, State.Puzzle));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Square }));
		step.AddComponent(new TextTopDisplayTC(step," Your ship flew too far! Fans only have a range of one tile. Go back to Puzzle Mode using the Square button.", "charbox_characters1"));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.disableElementSelection = true;
		step.disableModeSwitch = true;
		step.disableCrashMessage = true;
		step.AddComponent(new PlacedFanSelectRequirementTC(step, 7, 6, true));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Cross }));
		if (DebugSettings.tutorialSmooth)
		{
			step.AddComponent(new SmoothCameraToPointTC(step));
		}
		step.AddComponent(new TileHilightTC(step));
		step.AddComponent(new TextTopDisplayTC(step,"Select the wrongly placed Fan with the Cross button."));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		// Completes on either of the listed actions, so moving or deleting the fan both count.
		step.AddComponent(new ActionRequirementTC(step, new Action[] { Action.xPlayFanMoved, Action.xPlayFanDeleted }));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Triangle, XPlayTutorialControlHilight.Button.Up, XPlayTutorialControlHilight.Button.Right, XPlayTutorialControlHilight.Button.Down, XPlayTutorialControlHilight.Button.Left }));
		step.AddComponent(new TextTopDisplayTC(step, "You can move it with the arrows, or delete it with the Triangle button.", "charbox_characters2"));
		steps.Enqueue(step);
		
		step = new TutorialStep(this);
		step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Circle }));
		step.AddComponent(new TextTopDisplayTC(step, "When moving a fan you can deselect it using the Circle button. Finish the level on your own, good luck!"));
		step.AddComponent(new PlayModeDisableTC(step));
		step.AddComponent(new UndoButtonDisableTC(step));
		step.AddComponent(new HintsButtonDisableTC(step));
		steps.Enqueue(step);
	}
	
	/// <summary>
	/// Replaces both standard 1_3 steps with a single hint step; the undo button is never
	/// introduced in this variant.
	/// </summary>
	private void CreatePLAY1_3(Queue<TutorialStep> steps)
	{
		TutorialStep step = new TutorialStep(this);
		step.AddComponent(new TextTopDisplayClickedOrTimeoutRequirementTC(step,6.0f));
		step.AddComponent(new XperiaButtonHilightTC(step, new XPlayTutorialControlHilight.Button[] { XPlayTutorialControlHilight.Button.Select }));
		step.AddComponent(new TextTopDisplayTC(step,"If you're stuck, press the select button to see where you should place Fans.", "charbox_characters3"));
		step.AddComponent(new UndoAndHintsButtonHilightTC(GameObject.Find("HintButton"), step));
		steps.Enqueue(step);
	}
	
	
	/// <summary>
	/// Only one step is active at a time. A step is taken from the queue only on a frame where none
	/// is active, so the next step enters one frame after the previous one completes at the
	/// earliest. While CameraController.gameIsPaused is set, no new step is started, but a step
	/// that is already active keeps updating.
	/// </summary>
	protected override void Update()
	{
		// Check if we need the next step.
		if (currentStep == null)
		{
			// Start next step if possible.
			if (steps.Count > 0 && !CameraController.gameIsPaused)
			{
				Debug.Log ( "Next step" );
				currentStep = steps.Dequeue();
				currentStep.EnterStep();
			}
		}
		else
		{
			currentStep.UpdateStep();
			if (currentStep.HasCompleted())
			{
				// LeaveStep runs while currentStep still refers to the step, so anything the step
				// calls during its exit still sees its flags through the static getters; clearing
				// first would make those getters return their defaults.
				currentStep.LeaveStep();
				currentStep = null;
			}
		}
	}
	
	/// <summary>
	/// Only the active step draws gizmos; nothing is drawn between steps.
	/// </summary>
	private void OnDrawGizmos ()
	{
		if (currentStep != null)
			currentStep.OnDrawGizmos();
	}
	
	#region Getters
	/// <summary>
	/// Each getter returns a default when no step is active: false for the flags, Fan for the
	/// element, 0 for direction and tile coordinates. These defaults also apply on the frame
	/// between two steps.
	/// </summary>
	public static bool HasElementSelectionRestriction()
	{
		if (currentStep != null)
			return (currentStep.restrictElementSelection);
		return false;
	}
	
	public static PlacerBehaviour.Element GetElementToHilight()
	{
		if (currentStep != null)
			return (currentStep.elementToHilight);
		return PlacerBehaviour.Element.Fan;
	}
	
	public static int GetElementDirectionToHilight()
	{
		if (currentStep != null)
			return (currentStep.directionToHilight);
		return 0;
	}
	
	public static bool HasTileSelectionRestriction()
	{
		if (currentStep != null)
			return (currentStep.restrictTileSelection);
		return false;
	}
	
	public static int GetTileToSelectX()
	{
		if (currentStep != null)
			return (currentStep.tileToHilightX);
		return 0;
	}
	
	public static int GetTileToSelectY()
	{
		if (currentStep != null)
			return (currentStep.tileToHilightY);
		return 0;
	}
	
	public static bool IsElementSelectionDisabled()
	{
		if (currentStep != null)
			return (currentStep.disableElementSelection);
		return false;
	}
	
	public static bool IsTileSelectionDisabled()
	{
		if (currentStep != null)
			return (currentStep.disableTileSelection);
		return false;
	}
	
	public static bool IsModeSwitchDisabled()
	{
		if (currentStep != null)
			return (currentStep.disableModeSwitch);
		return false;
	}
	
	public static bool IsCrashMessageDisabled()
	{
		if (currentStep != null)
			return (currentStep.disableCrashMessage);
		return false;
	}
	#endregion
	
	#region Game events
	/// <summary>
	/// Mode switches reach only the active step; a switch made between steps is not seen by the
	/// next one.
	/// </summary>
	public override void OnSwitchToPuzzle()
	{
		if (currentStep != null)
			currentStep.OnSwitchToPuzzle();
	}
	
	public override void OnSwitchToGameplay()
	{
		if (currentStep != null)
			currentStep.OnSwitchToGameplay();
	}
	#endregion
	
	#region Action
	/// <summary>
	/// Forwarded only to the active step. Between steps, and while the game is paused before the
	/// next step enters, actions are dropped rather than queued, so they never count toward a later
	/// step.
	/// </summary>
	public static void ActionDone(Action action)
	{
		if (currentStep != null)
			currentStep.ActionDone(action);
	}
	#endregion
	
	#region Events
	/// <summary>
	/// Like the other event forwarders, this does nothing when no step is active.
	/// </summary>
	public void ElementSelected(PlacerBehaviour.Element element, int direction)
	{
		if (currentStep != null)
			currentStep.ElementSelected(element, direction);
	}
	
	public void FanPlaced(GameObject tile)
	{
		if (currentStep != null)
			currentStep.FanPlaced(tile);
	}
	
	public void TextTopDisplayLabelClicked()
	{
		if (currentStep != null)
			currentStep.TextTopDisplayLabelClicked();
	}
	
	/// <summary>
	/// Static so camera code can report moves without a Tutorial reference; moves made between
	/// steps are lost.
	/// </summary>
	public static void CameraOneFingerMoved()
	{
		if (currentStep != null)
			currentStep.CameraOneFingerMoved();
	}
	
	public static void CameraTwoFingersMoved()
	{
		if (currentStep != null)
			currentStep.CameraTwoFingersMoved();
	}
	
	public static void ShipCrashed()
	{
		if (currentStep != null)
			currentStep.ShipCrashed();
	}
	
	public static void PlacedFanSelected(GameObject tile)
	{
		if (currentStep != null)
			currentStep.PlacedFanSelected(tile);
	}
	
	public static void FanDeleted()
	{
		if (currentStep != null)
			currentStep.FanDeleted();
	}
	
	/// <summary>
	/// Clears the shared step so a later Tutorial starts with nothing active; the getters return
	/// their defaults until its first step enters.
	/// </summary>
	void OnDisable()
	{
		currentStep = null;
	}
	#endregion
}
