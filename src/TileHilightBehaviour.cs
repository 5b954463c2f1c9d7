/*
 * OnPlace drops the flag onto the layer-9 surface below this object and then shows either the
 * arrow or the flag. In puzzle mode, rotateTransform spins about the world up axis. The other mode
 * hooks are empty.
 */
using UnityEngine;

public class TileHilightBehaviour : BaseBehaviour {
	
	public Transform flag;
	public GameObject arrow;
	public Transform rotateTransform;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	public void OnPlace(bool showArrow) {
		
		Debug.Log("OnPlace");
		
		Ray r = new Ray(transform.position + new Vector3(0, 10, 0), Vector3.down);
		RaycastHit hit;
		// Layer 9 is the same layer that TileSelectorBehaviour names LAYER_MOUNTAIN.
		int layers = 1 << 9;
		
		if (Physics.Raycast(r, out hit, 100, layers)) {
			Debug.Log("OnPlace raycast hit");
			float mountainHeight = hit.point.y;
			// Only the flag's height changes. It moves by the gap between the hit height and its
			// own height, so x and z stay put. If nothing is hit, the flag is left where it is.
			float rootYDiff = mountainHeight - flag.transform.position.y;
			flag.transform.position += new Vector3(0, rootYDiff, 0);
		}
		
		// The arrow and the flag are exclusive: exactly one of the two is active afterwards.
		if (showArrow) {
			arrow.SetActiveRecursively(true);
			flag.gameObject.SetActiveRecursively(false);
		}
		else {
			arrow.SetActiveRecursively(false);
			flag.gameObject.SetActiveRecursively(true);
		}
		
	}
	
	protected override void UpdatePuzzle ()
	{	
	}
	
	protected override void UpdateGameplay ()
	{
	}
	
	protected override void LateUpdatePuzzle ()
	{
		// Turns 90 degrees per second in place, about the transform's own position.
		rotateTransform.RotateAround(rotateTransform.position, Vector3.up, 90 * Time.deltaTime);
	}
	
	protected override void LateUpdateGameplay ()
	{
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}
	
	protected override void LateUpdate ()
	{
		base.LateUpdate();
	}
	
	public override void OnSwitchToPuzzle ()
	{
	}
	
	public override void OnSwitchToGameplay ()
	{
	}
	
}
