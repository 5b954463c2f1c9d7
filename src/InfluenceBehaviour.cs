using UnityEngine;

public class InfluenceBehaviour : MonoBehaviour {

	private PuzzleElementBehaviour	puzzleElementBehaviour	= null;
	private GameObject[]			neighbours;
	private TilePropertiesBehaviour[] properties;
	private bool					turnAwayFromMountain	= false;
	
	void Start() {
		// The neighbour index is the direction. The (i+2)%4 lookups below assume four slots, with
		// opposite directions two apart.
		neighbours = transform.GetComponent<TilePropertiesBehaviour>().GetNeighbours();
		
		// properties runs parallel to neighbours and is null wherever a neighbour is null.
		properties = new TilePropertiesBehaviour[neighbours.Length];
		for (int i = 0, j = neighbours.Length; i < j; i++) {
			if (neighbours[i] != null) {
				properties[i] = neighbours[i].transform.GetComponent<TilePropertiesBehaviour>();
			}
		}
		
		// The component is disabled once neighbours are cached, because Update does nothing.
		enabled = false;
	}
	
	void Update() {
	}
	
	public void AttachBehaviour(PuzzleElementBehaviour behaviour) {
		puzzleElementBehaviour	= behaviour;
	}
	
	public void DetachBehaviour(PuzzleElementBehaviour behaviour) {
		if (puzzleElementBehaviour != null) {
			// The reference is cleared only for the behaviour that is attached. A different one
			// gets a warning and the attachment is kept.
			if (puzzleElementBehaviour.Equals(behaviour)) {
				puzzleElementBehaviour	= null;
			} else {
				Debug.LogWarning("Behaviour that is asking to be detached isn't attached to this InfluenceBehaviour");
			}
		}
	}
	
	// Just a check that checks if everything is filled in for this method,
	// used to turn of further pathfinding in this direction.
	public bool HasPuzzleElementBehaviour() { return puzzleElementBehaviour != null; }
	public PuzzleElementBehaviour GetPuzzleElementBehaviour() { return puzzleElementBehaviour; }
	
	public int GetDirectionForTile(GameObject tile) {
		for (int i = 0, j = neighbours.Length; i < j; i++) {
			if (neighbours[i] != null && neighbours[i].Equals(tile)) {
				return i;
			}
		}
		// Returns -1 when the tile is not a neighbour.
		return -1;
	}
	
	// Behaviour for taking path in nextDirection
	// If the tile is 2 or more high, then opposite(nextDirection)
	//	* We are falling down the mountain
	public GameObject GetLogicalNext(MovementBehaviour movementBehaviour, GameObject fromTile) {
		// First check here what type of elements we want to cross.
		// Mountains work a little differently than other elements
		if (puzzleElementBehaviour != null && movementBehaviour.GetTargetHeight() < 2.0f) {
			// The puzzleElement has the power to, instead of the defaults below, overwrite
			// the next step, and say it would rater go e.g. right than the current behaviour of left or right.
			return puzzleElementBehaviour.GetLogicalNext(movementBehaviour, this, fromTile);
		} else {
			// But if the puzzleElement doesn't take action (we're not on a puzzle element as well)
			// we should still handle things differently when going a little bit off the bridge or when
			// being on a mountain.
			if (movementBehaviour.GetCurrentHeight() > 2.0f) {
				// This causes a ball falling down the mountain to roll to the other side of the mountain.
				// Because if no action is taken by the inluence with a puzzleElement, the ball won't try
				// to cross this tile, thus will thought of as a separate bit of bridge. Because it falls
				// down however, this becomes a problem.
				//
				return GetOpposite(fromTile);
			} else {
				// Still, the edges of the bridge still look a bit weird with the ball 'fleeing'
				// away from the bridge when it(mass: 6) rolls on top of the edge of the bridge (height 1.5).
				//
				// This really depends on what looks awesome. For example, when we have the ball crossing to the
				// outer edge of the bridge when it is moving to the left (the fastest way due to the boomeranging
				// tile assumptions of the pathfinding), it might be a problem for players. A balls default movement
				// is backward and to the left-edge.
				if (turnAwayFromMountain) {
					return GetNextTileInDirection(fromTile);
				} else {
					return GetOpposite(fromTile);
				}
			}
		}
	}
	
	// Fleeing off the bridge (half-ball or mud-puddle)
	public GameObject GetNextTileInDirection(GameObject fromTile) {
		for (int i = 0, j = neighbours.Length; i < j; i++) {
			if (neighbours[i] != null && neighbours[i].Equals(fromTile)) {
				// Preference order: straight on first (opposite fromTile), then (i+3)%4, then
				// (i+1)%4, each only if lower than 2; otherwise go back to fromTile. Coming from
				// slot 0, the order tried is 2, 3, 1, then 0.
				if(neighbours[(i+2)%4] != null && properties[(i+2)%4].GetHeight() < 2) {
					return neighbours[(i+2)%4];
				}
				if(neighbours[(i+3)%4] != null && properties[(i+3)%4].GetHeight() < 2) {
					return neighbours[(i+3)%4];
				}
				if(neighbours[(i+1)%4] != null && properties[(i+1)%4].GetHeight() < 2) {
					return neighbours[(i+1)%4];
				}
				return neighbours[i];
			}
		}
		// Returns null when fromTile is not a neighbour.
		return null;
	}
	
	// Default implementation as described in description above.
	public GameObject GetOpposite(GameObject fromTile) {
		for (int i = 0, j = neighbours.Length; i < j; i++) {
			if (neighbours[i] != null && neighbours[i].Equals(fromTile)) {
				// May return null at the grid edge, where no opposite tile exists.
				return neighbours[(i + 2) % 4];
			}
		}
		return null;
	}

	public GameObject GetNextTileInDirection(int direction) {
		// direction must be a valid index. The -1 from GetDirectionForTile throws
		// IndexOutOfRangeException.
		return neighbours[direction];
	}
	
	void OnDrawGizmos() {
	}
}
