/*
 * A fan that shows a high or low model depending on its tile's height. It sends movers one tile
 * onward in the fan's own direction, wherever they came from.
 */
using UnityEngine;

public class FanElementBehaviour : PuzzleElementBehaviour {
	
	protected override void Start () {
		base.Start();
	}
	
	public override void AttachToTile (GameObject tile)
	{
		base.AttachToTile (tile);
		
		// Any height above zero selects the high model.
		if (tile.GetComponent<TilePropertiesBehaviour>().GetHeight() > 0)
		{
			transform.FindChild("FanLow").gameObject.SetActiveRecursively(false);
			transform.FindChild("FanHigh").gameObject.SetActiveRecursively(true);
		}
		else
		{
			transform.FindChild("FanLow").gameObject.SetActiveRecursively(true);
			transform.FindChild("FanHigh").gameObject.SetActiveRecursively(false);
		}
	}
	
	public override GameObject GetLogicalNext (MovementBehaviour movementBehaviour, InfluenceBehaviour influenceBehaviour, GameObject fromTile)
	{
		return influenceBehaviour.GetNextTileInDirection(direction);
	}
}
