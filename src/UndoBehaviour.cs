/*
 * Keeps an undo history of fan placements, deletions and moves on two stacks and replays them
 * through PlacerBehaviour. Recording methods push onto actions and empty undoneActions.
 * UndoClicked pops from actions, applies the inverse edit and pushes onto undoneActions, and
 * RedoClicked does the reverse. The ignoreNextEvent flag, set before each replay, makes the next
 * recording call skip itself so that a replayed edit is not logged as new.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UndoBehaviour : BaseBehaviour {
	private Stack<Action> actions;
	private Stack<Action> undoneActions;
	
	/// <summary>
	/// Cleared by whichever recording method runs next, whether or not it recorded anything.
	/// </summary>
	private bool ignoreNextEvent = false;
	
	public GameObject placerBehaviourGameObject;
	private PlacerBehaviour placerBehaviour;

	public GameObject undoButton;
	
	protected override void Start() {
		base.Start();
		// Disabling only stops per-frame callbacks; the public methods keep working.
		enabled = false;
		placerBehaviour = placerBehaviourGameObject.GetComponent<PlacerBehaviour>();
		actions = new Stack<Action>();
		undoneActions = new Stack<Action>();
	}

	public void ElementPlaced(GameObject tile, PlacerBehaviour.Element element, int direction) {
		if(!ignoreNextEvent) {
			Debug.Log("Undo: Element was placed");
			actions.Push(new Action(Action.Type.Place, tile, element, direction));
			// A fresh edit makes the redo history no longer apply, so it is dropped.
			undoneActions.Clear();
		}
		ignoreNextEvent = false;
	}
	
	public void ElementDeleted(GameObject tile, PlacerBehaviour.Element element, int direction) {
		if(!ignoreNextEvent) {
			Debug.Log("Undo: Element was deleted");
			actions.Push(new Action(Action.Type.Delete, tile, element, direction));
			undoneActions.Clear();
		}
		ignoreNextEvent = false;
	}

	public void ElementMoved(GameObject fromTile, GameObject toTile) {
		if(!ignoreNextEvent) {
			Debug.Log("Undo: Element was deleted");
			actions.Push(new Action(Action.Type.Move, fromTile, toTile));
			undoneActions.Clear();
		}
		ignoreNextEvent = false;
	}
	
	public void UndoClicked() {
		if(!CameraController.gameIsPaused) {
			Debug.Log("Undo: Button was clicked");
			if(actions.Count > 0) {
				Action action = actions.Pop();		
				// Set before calling the placer, so the next recording call is skipped and does
				// not clear undoneActions.
				ignoreNextEvent = true;
				if(action.type == Action.Type.Place) {
					Debug.Log("Undo: Deleting");
					placerBehaviour.DeleteFromUndo(action.tile);
				} else if(action.type == Action.Type.Delete) {
					Debug.Log("Undo: Placing");
					placerBehaviour.PlaceFromUndo(action.tile, action.element, action.direction);
				} else if(action.type == Action.Type.Move) {
					Debug.Log("Undo: moving");
					// A move is undone by moving from secondTile back to tile; RedoClicked repeats
					// it from tile to secondTile.
					placerBehaviour.MoveElement(action.secondTile, action.tile);
				}
				undoneActions.Push(action);
			}
		}
	}
	
	public void UndoLongClicked() {
		if(!CameraController.gameIsPaused) {
			Debug.Log("Undo: Long clicked");
			// Wipes every placed element and empties the undo stack.
			placerBehaviour.ClearAll();
			actions.Clear();
		}
	}
	
	public void RedoClicked() {
		if(!CameraController.gameIsPaused) {
			Debug.Log("Undo: Button was clicked");
			if(undoneActions.Count > 0) {
				Action action = undoneActions.Pop();		
				ignoreNextEvent = true;
				if(action.type == Action.Type.Place) {
					Debug.Log ("Redo: Placing");
					placerBehaviour.PlaceFromUndo(action.tile, action.element, action.direction);
				} else if(action.type == Action.Type.Delete) {
					Debug.Log ("Redo: Deleting");
					placerBehaviour.DeleteFromUndo(action.tile);
				} else if(action.type == Action.Type.Move) {
					Debug.Log ("Redo: moving");
					placerBehaviour.MoveElement(action.tile, action.secondTile);
				}
				actions.Push(action);
			}
		}
	}

	public override void OnSwitchToPuzzle() {
		// The undo button is only shown when the keyboard is not slid out.
		if(!XPlay.GetKeyboardSlided()) {
			undoButton.SetActiveRecursively(true);
		}
	}

	public override void OnSwitchToGameplay() {
		undoButton.SetActiveRecursively(false);
	}

	public class Action {
		public enum Type {Place, Delete, Move};
		public Type type;
		public PlacerBehaviour.Element element;
		public int direction;

		public GameObject tile;
		public GameObject secondTile;

		public Action(Type type, GameObject tile, PlacerBehaviour.Element element, int direction) : this(type, tile, null, element, direction) {
		}

		/// <summary>
		/// For a move only the two tiles matter; the element and direction set here are not read
		/// when a move is replayed.
		/// </summary>
		public Action(Type type, GameObject tile, GameObject secondTile) : this(type, tile, secondTile, PlacerBehaviour.Element.Fan, 0) {
		}

		public Action(Type type, GameObject tile, GameObject secondTile, PlacerBehaviour.Element element, int direction) {
			this.type = type;
			this.tile = tile;
			this.secondTile = secondTile;
			this.element = element;
			this.direction = direction;
		}
	}
}
