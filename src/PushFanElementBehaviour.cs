/*
 * A push fan that lifts movers to PUSH_HEIGHT, keeps them there for strength tiles and sends them
 * straight on. On placement it builds one trail per neighbour side and registers itself only with
 * its own tile. Selection and mode switches show or hide those trails.
 */
using UnityEngine;

public class PushFanElementBehaviour : PuzzleElementBehaviour {
	
	public const float PUSH_HEIGHT = 2.5f;
	public PushPrefabIndicator[] pushPrefabIndicators;
	public FuckingPushFanTrail[] fuckingTrails;
	
	private bool isSelected = false;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();	
		
		// Runs after base.Start has set the element to Fan, so this assignment is the one that
		// stays.
		element = PlacerBehaviour.Element.PushFan;
		
	}
	
	#region inherited
	public override GameObject GetLogicalNext(MovementBehaviour movementBehaviour, InfluenceBehaviour influenceBehaviour, GameObject fromTile)
	{
		movementBehaviour.SetTargetHeight (PUSH_HEIGHT);
		movementBehaviour.SetKeepHeightFor (strength);
		
		return influenceBehaviour.GetOpposite (fromTile);
	}
	
	public override void AttachToTile (GameObject tile)
	{
		base.AttachToTile (tile);
		
		GameObject[] neighbours = transform.parent.GetComponent<TilePropertiesBehaviour>().GetNeighbours();
		
		for (int i = 0; i < pushPrefabIndicators.Length; i++)
		{
		}
		
		for (int i = 0; i < fuckingTrails.Length; ++i)
		{
			// Trail i starts from neighbour i, so the neighbours array needs at least as many
			// entries as there are trails.
			fuckingTrails[i].ConstructIndicator(neighbours[i], tile, GetStrength());
		}
		
		GetComponentInChildren<PushTrailEmitter>().GetTrail (tile);
	}
	
	public override void AttachToInfluence ()
	{
		// Unlike the base version, this does not walk along the fan's direction; only the tile the
		// fan sits on gets the behaviour.
		GameObject tile = transform.parent.gameObject;
		tile.GetComponent<InfluenceBehaviour>().AttachBehaviour(this);
	}
	
	public override void DetachFromInfluence ()
	{
		GameObject tile = transform.parent.gameObject;
		tile.GetComponent<InfluenceBehaviour>().DetachBehaviour(this);
	}
	
	public override void OnSelected ()
	{
		// isSelected stops repeated select or deselect calls from toggling the trails again.
		if (!isSelected)
		{
			isSelected = true;
			
			ShowIndicators();
		}
	}
	
	public override void OnDeselected ()
	{
		if (isSelected)
		{
			isSelected = false;
			
			HideIndicators ();
		}
	}
	
	void ShowIndicators ()
	{
		for (int i = 0; i < pushPrefabIndicators.Length; i++)
		{
		}
		
		for (int i = 0; i < fuckingTrails.Length; ++i)
		{
			fuckingTrails[i].ShowIndicators();
		}
	}
	
	void HideIndicators ()
	{
		for (int i = 0; i < pushPrefabIndicators.Length; i++)
		{
		}
		
		for (int i = 0; i < fuckingTrails.Length; ++i)
		{
			fuckingTrails[i].HideIndicators();
		}
	}
	
	public override void OnSwitchToPuzzle()
	{
		if (isSelected)
		{
			ShowIndicators();
		}
	}
	
	public override void OnSwitchToGameplay()
	{
		// isSelected is kept, so the trails come back on the next switch to puzzle mode.
		if (isSelected)
		{
			HideIndicators();
		}
	}
	#endregion
}
