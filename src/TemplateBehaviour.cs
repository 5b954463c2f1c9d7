/*
 * A BaseBehaviour subclass that forwards Start, Update and LateUpdate to the base and overrides
 * every puzzle, gameplay and mode-switch hook with an empty body, so it adds no behaviour of its
 * own.
 */
using UnityEngine;

public class TemplateBehaviour : BaseBehaviour {
	
	// Use this for initialization
	protected override void Start () {
		
		base.Start();
		
	}
	
	protected override void UpdatePuzzle() {
	}
	
	protected override void UpdateGameplay() {
	}
	
	protected override void LateUpdatePuzzle() {
	}
	
	protected override void LateUpdateGameplay() {
	}
	
	
	
	// Update is called once per frame
	protected override void Update () {
		
		base.Update();
		
	}
	
	protected override void LateUpdate () {
		
		base.LateUpdate();
		
	}
	
	public override void OnSwitchToPuzzle ()
	{
	}
	
	public override void OnSwitchToGameplay ()
	{
	}
	
}
