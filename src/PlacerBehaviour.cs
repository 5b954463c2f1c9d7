/*
 * Lets the player place, select, move and delete their own elements on the grid. SelectElement
 * stores a fan panel choice and sets placerState to ElementSelected. OnTileSelected then either
 * selects a placed element, drops a selection, or places the choice once IsPlacableOnTile allows
 * it. Place and Remove keep the static placed counts in step through Count, which the limit checks
 * read. Each place, move and delete is reported to the undo behaviour, which calls back through
 * PlaceFromUndo and DeleteFromUndo.
 */
using UnityEngine;

// Places the player's elements (fans, lift fans, rotating fans) on the grid in puzzle mode: the
// element chosen on the fan panel is built on the tile tapped, within the level's numbers. A tap
// on a placed element selects it: the move arrows and the delete button show around it.
public class PlacerBehaviour : BaseBehaviour {
	
	/// <summary>
	/// Place picks the prefab and Count picks the counter from this; any value that is neither Fan
	/// nor PushFan is treated as a rotating fan.
	/// </summary>
	public enum Element {
		Fan,
		PushFan,
		RotatingFan
	}
	
	/// <summary>
	/// ElementSelected means a panel choice waits for a tile. ElementSelectedForRemoval means a
	/// placed element is selected, selectedTile holds its tile, and the arrows and delete button
	/// show.
	/// </summary>
	public enum PlacerState {
		NothingSelected,
		ElementSelected,
		ElementSelectedForRemoval
	}
	
	// What the level allows (set by GridBehavior from the level file) and what is placed.
	public static bool[] useFan = new bool[4];
	/// <summary>
	/// Indexed by direction 0-3, as useFan is; numPlacedFan[d] rises by one in Place and falls by
	/// one in Remove.
	/// </summary>
	public static int[] numFan = new int[4];
	public static int[] numPlacedFan = new int[4];
	public static bool usePushFan;
	public static int numPushFan;
	public static int numPlacedPushFan;
	public static bool useRotatingFan;
	public static int numRotatingFan;
	public static int numPlacedRotatingFan;
	
	public GameObject fanPrefab;
	public GameObject pushFanPrefab;
	public GameObject rotatingFanPrefab;
	
	public GameObject moveArrowsParent;
	/// <summary>
	/// The index of an arrow is also the index into the tile's neighbours in FanMoveArrowClicked,
	/// so both arrays need the same order.
	/// </summary>
	public GameObject[] moveArrows;				// Up, Right, Down, Left
	public GameObject deleteButton;
	
	public PlacerState placerState = PlacerState.NothingSelected;
	
	private Element chosenElement;
	private int chosenDirection;
	private UIButtonFanMessage chosenButton;
	
	/// <summary>
	/// Set by SelectPlacedElement, moved along by MoveElement and nulled by DeselectTile; it is
	/// only meaningful in ElementSelectedForRemoval.
	/// </summary>
	private GameObject selectedTile;
	
	private UndoBehaviour undo;
	private Tutorial tutorial;
	private XPlayGameInputSwitch xPlaySwitch;
	
	/// <summary>
	/// The counts are static and outlive a scene, so each load starts from zero placed; the use and
	/// num values are left as they are.
	/// </summary>
	void Awake () {
		for (int i = 0; i < numPlacedFan.Length; i++)
			numPlacedFan[i] = 0;
		numPlacedPushFan = 0;
		numPlacedRotatingFan = 0;
	}
	
	protected override void Start () {
		base.Start();
		// tutorial and xPlaySwitch are checked for null at each use.
		undo = (UndoBehaviour)FindObjectOfType(typeof(UndoBehaviour));
		tutorial = (Tutorial)FindObjectOfType(typeof(Tutorial));
		xPlaySwitch = (XPlayGameInputSwitch)FindObjectOfType(typeof(XPlayGameInputSwitch));
		HideMoveAndDelete();
	}
	
	// The fan panel's choice.
	public void SelectElement (Element element, int direction, UIButtonFanMessage button) {
		// Drops any selected placed element first, so a panel choice and a placed selection never
		// hold at once.
		HideMoveAndDelete();
		DeselectTile();
		
		if (chosenButton != null)
			chosenButton.Deactivate();
		
		chosenElement = element;
		chosenDirection = direction;
		chosenButton = button;
		placerState = PlacerState.ElementSelected;
		
		if (button != null)
			button.Activate();
		
		Debug.Log("Element chosen: " + element + " " + (Direction)direction);
		
		if (tutorial != null)
			tutorial.ElementSelected(element, direction);
	}
	
	/// <summary>
	/// A tap on a placed element always selects it, even with a choice pending. With a choice
	/// pending, a tap on a free tile places one element and clears the choice; if the tile is not
	/// allowed, the choice stays.
	/// </summary>
	public void OnTileSelected (GameObject tile) {
		if (GetPlacedElement(tile) != null) {
			SelectPlacedElement(tile);
		}
		else if (placerState == PlacerState.ElementSelectedForRemoval) {
			HideMoveAndDelete();
			DeselectTile();
		}
		else if (placerState == PlacerState.ElementSelected) {
			if (IsPlacableOnTile(tile, chosenElement, chosenDirection)) {
				Place(tile, chosenElement, chosenDirection);
				ClearChoice();
			}
			else {
				Debug.Log("Can't place " + chosenElement + " here");
			}
		}
	}
	
	public bool IsPlacableOnTile (GameObject tile, Element element, int direction) {
		// With no element to ignore, the element counts as new, so the level limits apply.
		return IsPlacableOnTile(tile, element, direction, null);
	}
	
	// Free tile (no element, end point or hangar, no wind blowing on it, its own wind on no other
	// element) and, for a new element, one more of it within the level's numbers.
	public bool IsPlacableOnTile (GameObject tile, Element element, int direction, PuzzleElementBehaviour elementToIgnore) {
		if (tile == null)
			return false;
		
		// Any puzzle element blocks the tile, whether the level or the player put it there. The
		// exception is the element being moved.
		foreach (PuzzleElementBehaviour other in tile.GetComponentsInChildren<PuzzleElementBehaviour>()) {
			if (other != elementToIgnore)
				return false;
		}
		
		if (tile.GetComponent<TilePropertiesBehaviour>().IsEndpoint() || tile.GetComponentInChildren<ShipSpawnBehaviour>() != null)
			return false;
		
		PuzzleElementBehaviour wind = tile.GetComponent<InfluenceBehaviour>().GetPuzzleElementBehaviour();
		if (wind != null && wind != elementToIgnore)
			return false;
		
		// A lift fan's trails need all four neighbours.
		if (element == Element.PushFan && System.Array.IndexOf(tile.GetComponent<TilePropertiesBehaviour>().GetNeighbours(), null) >= 0)
			return false;
		
		// A fan's wind may not reach a tile that already holds another element's influence.
		int strength = (element == Element.Fan) ? fanPrefab.GetComponent<PuzzleElementBehaviour>().GetStrength() : 0;
		GameObject reached = tile;
		for (int i = 0; i < strength && reached != null; i++) {
			reached = reached.GetComponent<InfluenceBehaviour>().GetNextTileInDirection(direction);
			PuzzleElementBehaviour other = (reached != null) ? reached.GetComponent<InfluenceBehaviour>().GetPuzzleElementBehaviour() : null;
			if (other != null && other != elementToIgnore)
				return false;
		}
		
		// A move keeps the counts as they are, so the limits are skipped.
		if (elementToIgnore != null)
			return true;
		
		// For example, numFan[2] = 2 with numPlacedFan[2] = 2 gives false for another fan blowing
		// Down.
		switch (element) {
			case Element.Fan:
				return useFan[direction] && numPlacedFan[direction] < numFan[direction];
			case Element.PushFan:
				return usePushFan && numPlacedPushFan < numPushFan;
			default:
				return useRotatingFan && numPlacedRotatingFan < numRotatingFan;
		}
	}
	
	public void FanMoveArrowClicked (GameObject arrow) {
		// Gives -1 for an arrow not in the array. The neighbour can be null at the grid edge, and
		// IsPlacableOnTile refuses null. Passing the element as the one to ignore stops its own
		// tile and wind from blocking it.
		int direction = System.Array.IndexOf(moveArrows, arrow);
		
		if (placerState != PlacerState.ElementSelectedForRemoval || direction < 0)
			return;
		
		PuzzleElementBehaviour element = GetPlacedElement(selectedTile);
		GameObject target = selectedTile.GetComponent<TilePropertiesBehaviour>().GetNeighbours()[direction];
		
		if (IsPlacableOnTile(target, element.GetElement(), element.GetDirection(), element)) {
			MoveElement(selectedTile, target);
		}
	}
	
	public void MoveElement (GameObject fromTile, GameObject toTile) {
		PuzzleElementBehaviour element = GetPlacedElement(fromTile);
		
		// The element leaves its old influence before it attaches to the new tile. The counts do
		// not change, and undo records both tiles.
		element.DetachFromInfluence();
		element.AttachToTile(toTile);
		
		Debug.Log("Element moved");
		undo.ElementMoved(fromTile, toTile);
		
		// If the moved element was selected, the selection and the arrows follow it.
		if (selectedTile == fromTile) {
			selectedTile = toTile;
			ShowMoveAndDelete(toTile);
		}
	}
	
	// The delete button.
	void OnDeleteClick () {
		if (placerState == PlacerState.ElementSelectedForRemoval) {
			// Kept before DeselectTile nulls selectedTile.
			GameObject tile = selectedTile;
			HideMoveAndDelete();
			DeselectTile();
			Delete(tile);
		}
	}
	
	public void HideMoveAndDelete () {
		moveArrowsParent.SetActiveRecursively(false);
		deleteButton.SetActiveRecursively(false);
	}
	
	public void DeselectTile () {
		// Does nothing otherwise, so a pending panel choice survives it.
		if (placerState == PlacerState.ElementSelectedForRemoval) {
			PuzzleElementBehaviour element = GetPlacedElement(selectedTile);
			if (element != null)
				element.OnDeselected();
			
			placerState = PlacerState.NothingSelected;
			selectedTile = null;
			
			if (xPlaySwitch != null)
				xPlaySwitch.ActivateGameplayController();
		}
	}
	
	public void DeleteFromUndo (GameObject tile) {
		// The selection is dropped first so the arrows do not stay on an emptied tile.
		if (tile == selectedTile) {
			HideMoveAndDelete();
			DeselectTile();
		}
		Delete(tile);
	}
	
	public void PlaceFromUndo (GameObject tile, Element element, int direction) {
		// Goes through Place without a placeability check, so the counts, feedback and undo record
		// change as they do for a tap.
		Place(tile, element, direction);
	}
	
	// Deletes every placed element, each as the delete button does.
	public void ClearAll () {
		HideMoveAndDelete();
		DeselectTile();
		
		foreach (PuzzleElementBehaviour element in FindObjectsOfType(typeof(PuzzleElementBehaviour))) {
			// Removed elements lose their parent in Remove and so are skipped. Each delete is
			// recorded for undo.
			if (element.deletable && element.transform.parent != null)
				Delete(element.transform.parent.gameObject);
		}
	}
	
	public override void OnSwitchToGameplay () {
		HideMoveAndDelete();
		DeselectTile();
		ClearChoice();
	}
	
	private void SelectPlacedElement (GameObject tile) {
		// DeselectAll clears the selected look on every element before this one takes it.
		ClearChoice();
		DeselectTile();
		PuzzleElementBehaviour.DeselectAll();
		
		selectedTile = tile;
		placerState = PlacerState.ElementSelectedForRemoval;
		GetPlacedElement(tile).OnSelected();
		ShowMoveAndDelete(tile);
		
		Debug.Log("Placed element selected");
		Tutorial.PlacedFanSelected(tile);
		
		if (xPlaySwitch != null && XPlay.GetKeyboardSlided())
			xPlaySwitch.ActivateElementMoveController();
	}
	
	private void ShowMoveAndDelete (GameObject tile) {
		moveArrowsParent.SetActiveRecursively(true);
		moveArrowsParent.transform.position = tile.transform.position;
		deleteButton.SetActiveRecursively(true);
		
		// The pad moves the selected element from the tile highlight.
		if (xPlaySwitch != null && XPlay.GetKeyboardSlided())
			((XPlayBaseTilehilightMoveController)xPlaySwitch.gameplayController).tileHilight.SetTile(tile);
	}
	
	private void ClearChoice () {
		if (chosenButton != null)
			chosenButton.Deactivate();
		chosenButton = null;
		
		// Only a pending choice is reset; a selected placed element stays selected.
		if (placerState == PlacerState.ElementSelected)
			placerState = PlacerState.NothingSelected;
	}
	
	private void Place (GameObject tile, Element element, int direction) {
		GameObject prefab = (element == Element.Fan) ? fanPrefab : (element == Element.PushFan) ? pushFanPrefab : rotatingFanPrefab;
		// The rotation is direction × 90° around up; for example, direction 2 (Down) gives 180°.
		GameObject placed = (GameObject)Instantiate(prefab, tile.transform.position, Quaternion.AngleAxis(direction * 90f, Vector3.up));
		
		PuzzleElementBehaviour puzzleElement = placed.GetComponent<PuzzleElementBehaviour>();
		puzzleElement.SetDirection(direction);
		puzzleElement.AttachToTile(tile);
		
		Count(element, direction, 1);
		FeedbackBehaviour.placedObjects++;
		Debug.Log(element + " placed");
		
		undo.ElementPlaced(tile, element, direction);
		if (tutorial != null)
			tutorial.FanPlaced(tile);
	}
	
	private void Delete (GameObject tile) {
		PuzzleElementBehaviour element = GetPlacedElement(tile);
		// Read before Remove so undo can place the same element again. The tile must hold a placed
		// element.
		PlacerBehaviour.Element type = element.GetElement();
		int direction = element.GetDirection();
		
		Remove(tile, element);
		FeedbackBehaviour.removedObjects++;
		Debug.Log(type + " deleted");
		
		undo.ElementDeleted(tile, type, direction);
		Tutorial.FanDeleted();
	}
	
	private void Remove (GameObject tile, PuzzleElementBehaviour element) {
		Count(element.GetElement(), element.GetDirection(), -1);
		element.Remove();
		// Unparenting stops GetPlacedElement and ClearAll from finding the element on its tile.
		element.transform.parent = null;
		Resetter.RemoveOnSwitchListener(element);
	}
	
	private void Count (Element element, int direction, int change) {
		// The direction only matters for fans.
		if (element == Element.Fan)
			numPlacedFan[direction] += change;
		else if (element == Element.PushFan)
			numPlacedPushFan += change;
		else
			numPlacedRotatingFan += change;
	}
	
	// The element the player placed on the tile, if any.
	private PuzzleElementBehaviour GetPlacedElement (GameObject tile) {
		foreach (PuzzleElementBehaviour element in tile.GetComponentsInChildren<PuzzleElementBehaviour>()) {
			// Level elements are not deletable, so they are never selected, moved or deleted here.
			if (element.deletable)
				return element;
		}
		return null;
	}
}
