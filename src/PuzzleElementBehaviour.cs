/*
 * Base for placeable puzzle elements such as fans. Each instance is in the static puzzleElements
 * list from Start until OnDestroy, and DeselectAll walks that list. Placing an element parents it
 * to a tile and attaches it to the InfluenceBehaviour of up to strength tiles in its direction,
 * marking each with an indicator. Remove destroys the indicators, detaches the element and
 * destroys it. GetLogicalNext tells a mover which tile comes next.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleElementBehaviour : BaseBehaviour {

	/// <summary>
	/// Size of the indicator and attached-influence arrays, one slot per affected tile.
	/// </summary>
	private const int MAX_INDICATORS = 8;
	
	public GameObject indicatorPrefab;
	
	private GameObject[] indicators;
	
	private InfluenceBehaviour[] attachedToInfluences;
	
	public static List<PuzzleElementBehaviour> puzzleElements;
	
	protected PlacerBehaviour.Element element; 
	
	public bool deletable = true;
	public bool directionDependent = true;
	public int strength = 1;
	
	protected int direction = 3;
	
	void Awake ()
	{
		indicators = new GameObject[MAX_INDICATORS];
		attachedToInfluences = new InfluenceBehaviour[MAX_INDICATORS];
		
		// The first instance to wake creates the shared list; being static, it outlives scene
		// loads.
		if (puzzleElements == null)
		{
			puzzleElements = new List<PuzzleElementBehaviour>();
		}
	}
	
	// Use this for initialization
	protected override void Start () {
		Debug.Log ("Start");
		base.Start();	
		
		enabled = true;

		// Subclasses that use a different element must set it after calling base.Start.
		element = PlacerBehaviour.Element.Fan;
		
		puzzleElements.Add (this);
		
		// Gives a short scale punch when the element appears.
		iTween.PunchScale(gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.5f);
		
	}
	
	protected override void UpdatePuzzle ()
	{
		
	}
	
	protected override void UpdateGameplay ()
	{
		
	}
	
	protected override void LateUpdatePuzzle ()
	{
	}
	
	protected override void LateUpdateGameplay ()
	{
	}
	
	public bool IsDirectionDependent ()
	{
		return directionDependent;
	}
	
	public int GetDirection ()
	{
		return direction;
	}
	
	public void SetDirection (int direction)
	{
		Debug.Log("Setting direction to "+ direction);
		this.direction = direction;
		Debug.Log("this.direction = "+this.direction);
	}

	public int GetStrength ()
	{
		return strength;
	}
	
	public PlacerBehaviour.Element GetElement ()
	{
		return element;
	}
	
	public virtual void OnSelected ()
	{
		
	}
	
	public virtual void OnDeselected()
	{
		
	}
	
	public virtual void AttachToTile (GameObject tile)
	{
		transform.position = tile.transform.position;
		transform.parent = tile.transform;
		
		AttachToInfluence ();
	}
	
	
	public virtual void AttachToInfluence ()
	{	
		GameObject nextTile;
		
		GameObject currentTile = transform.parent.gameObject;
		
		// Walks tile by tile in the element's direction, using slot i for the i-th tile ahead. For
		// strength 2 starting on tile A, tile B gets slot 0 and tile C gets slot 1.
		for (int i = 0; i < strength && currentTile != null; ++i)
		{
			nextTile = currentTile.GetComponent<InfluenceBehaviour>().GetNextTileInDirection(direction);
			
			if (nextTile != null)
			{
				// Indicators are created once, then moved and reparented on later attaches, so
				// placing the element again does not duplicate them.
				if (indicators[i] == null)
				{
					GameObject indicator = (GameObject)Instantiate(indicatorPrefab, nextTile.transform.position, transform.rotation);
					indicators[i] = indicator;
				}
				
				indicators[i].transform.position = nextTile.transform.position;

				indicators[i].transform.parent = nextTile.transform;
				
				attachedToInfluences[i] = nextTile.GetComponent<InfluenceBehaviour>();
				attachedToInfluences[i].AttachBehaviour(this);
			}
			
			// When there is no next tile, currentTile becomes null and the loop condition ends the
			// walk.
			currentTile = nextTile;
		}
	}
	
	public virtual void DetachFromInfluence ()
	{
		// Clears every slot, not just the first strength ones.
		for (int i = 0; i < MAX_INDICATORS; ++i)
		{
			if (attachedToInfluences[i] != null)
			{
				attachedToInfluences[i].DetachBehaviour(this);
				attachedToInfluences[i] = null;
			}
		}
	}
	
	public virtual void Remove ()
	{
		for (int i = 0; i < MAX_INDICATORS; ++i)
		{
			if (indicators[i] != null)
			{
				Destroy (indicators[i]);
				indicators[i] = null;
			}
			
			DetachFromInfluence ();
		}
		
		Destroy (gameObject);
	}
	
	void OnDestroy ()
	{
		// Keeps DeselectAll from reaching destroyed elements.
		puzzleElements.Remove (this);
	}
	
	public static void DeselectAll ()
	{
		for (int i = 0; i < puzzleElements.Count; ++i)
		{
			puzzleElements[i].OnDeselected ();
		}
	}
	
	public virtual GameObject GetLogicalNext (MovementBehaviour movementBehaviour, InfluenceBehaviour influenceBehaviour, GameObject fromTile)
	{
		// By default the mover continues straight through, to the tile opposite the one it came
		// from.
		return influenceBehaviour.GetOpposite (fromTile);
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
	protected override void LateUpdate ()
	{
		base.LateUpdate ();
	}
	
}
