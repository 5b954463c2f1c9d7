/*
 * Marks itself as a RotatingFan element and registers with the InfluenceBehaviour on its parent
 * gameboard, which it also uses to pick the next tile.
 */
using UnityEngine;

public class WhirlwindElementBehaviour : PuzzleElementBehaviour {
	protected override void Start() {
		base.Start();
		element = PlacerBehaviour.Element.RotatingFan;
	}
	
	public override GameObject GetLogicalNext(MovementBehaviour movementBehaviour, InfluenceBehaviour influenceBehaviour, GameObject fromTile) {
		// Adding 3 mod 4 steps one direction back, for example direction 0 becomes 3 and direction
		// 2 becomes 1.
		return influenceBehaviour.GetNextTileInDirection((influenceBehaviour.GetDirectionForTile(fromTile) + 3) % 4);
	}
	
	public override void AttachToInfluence() {
		GameObject gameboard = transform.parent.gameObject;
		gameboard.GetComponent<InfluenceBehaviour>().AttachBehaviour(this);
	}

	public override void DetachFromInfluence() {
		GameObject gameboard = transform.parent.gameObject;
		gameboard.GetComponent<InfluenceBehaviour>().DetachBehaviour(this);
	}
}
