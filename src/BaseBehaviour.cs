using UnityEngine;

// Base of the game's behaviours: the game is either in Puzzle mode (placing fans) or in Gameplay
// mode (ships flying). Update and LateUpdate are routed to the mode's method, and every behaviour
// hears of a mode switch through the Resetter.
public class BaseBehaviour : MonoBehaviour {
	
	public enum State {
		Puzzle,
		Gameplay
	}
	
	public static State state = State.Puzzle;
	
	protected virtual void Start () {
		Resetter.AddOnSwitchListener(this);
	}
	
	protected virtual void Update () {
		if (state == State.Puzzle)
			UpdatePuzzle();
		else
			UpdateGameplay();
	}
	
	protected virtual void LateUpdate () {
		if (state == State.Puzzle)
			LateUpdatePuzzle();
		else
			LateUpdateGameplay();
	}
	
	protected virtual void UpdatePuzzle () {
	}
	
	protected virtual void UpdateGameplay () {
	}
	
	protected virtual void LateUpdatePuzzle () {
	}
	
	protected virtual void LateUpdateGameplay () {
	}
	
	public virtual void OnSwitchToPuzzle () {
	}
	
	public virtual void OnSwitchToGameplay () {
	}
	
	public static void SwitchState (State newState) {
		state = newState;
		
		if (newState == State.Puzzle)
			Resetter.OnSwitchToPuzzle();
		else
			Resetter.OnSwitchToGameplay();
	}
}
