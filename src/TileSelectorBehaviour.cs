/*
 * On mouse release in puzzle mode, while not paused, casts one camera ray through the pointer and
 * tries layers in a fixed order: fan arrows, game elements, mountain, then an invisible selection
 * plane. Each hit resolves to a tile object handed to OnTileSelected, which passes it to
 * PlacerBehaviour only when the tutorial allows. A click that hits none of these and lands outside
 * the grid clears an element selected for removal. The static ignoreButtonUp lets other code
 * swallow one release.
 */
using UnityEngine;

public class TileSelectorBehaviour : BaseBehaviour {
	
	/// <summary>
	/// Bit masks for Physics.Raycast, one bit per layer index; for example, 1 &lt;&lt; 9 selects
	/// only layer 9.
	/// </summary>
	public const int LAYER_SELECT_CAST = 1 << 8;
	public const int LAYER_MOUNTAIN = 1 << 9;
	public const int LAYER_INVISIBLE_SELECT_PLANE = 1 << 10;
	public const int LAYER_FAN_ARROW = 1 << 12;
	public const int LAYER_GAME_ELEMENT = 1 << 13;
	
	public Color selectedColor = Color.green;
	public Color unselectedColor = Color.white;
	
	public GridBehavior grid;
	
	private InputHandlerBehaviour inputHandler;
	
	private enum TileSelectorState {
		NothingSelected,
		TileSelected
	}
	
	private TileSelectorState tileSelectorState;
	
	private PlacerBehaviour placerBehaviour;
	
	/// <summary>
	/// Static, so other code can suppress the next release. It is cleared at the end of the next
	/// UpdatePuzzle whether or not a release happened.
	/// </summary>
	public static bool ignoreButtonUp = false;
	
	private Vector3 debugMountainHit;
	private Vector3 debugSelectHit;
	
	private Vector3 debugSelectSquare;
	
	// Use this for initialization
	void Start () {
		base.Start();
		placerBehaviour = GetComponent<PlacerBehaviour>();
		inputHandler = GetComponent<InputHandlerBehaviour>();
	}
	
	protected override void UpdatePuzzle() {
		
		if (Input.GetMouseButtonUp(0) && !ignoreButtonUp && !CameraController.gameIsPaused) {
			Ray r = camera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit fanArrowHit;
			if (Physics.Raycast(r, out fanArrowHit, Mathf.Infinity, LAYER_FAN_ARROW)) {				
				Debug.Log("FanArrow was clicked");
				// The arrow's collider sits on a child, so the parent object is what the placer
				// receives.
				placerBehaviour.FanMoveArrowClicked(fanArrowHit.collider.gameObject.transform.parent.gameObject);			
			}
			else
			{
				RaycastHit gameElementHit;
			
				if (Physics.Raycast(r, out gameElementHit, Mathf.Infinity, LAYER_GAME_ELEMENT)) {
					Debug.Log ("Game element hit");
					
					Transform parentTransform = gameElementHit.collider.transform;
					
					GameObject elementOnTileGO = null;
					
					// Walks up the hierarchy, starting at the collider's parent, to the first
					// ancestor that has TilePropertiesBehaviour. If none is found, the click is
					// dropped.
					while (parentTransform.parent != null && elementOnTileGO == null) {
						if (parentTransform.parent.GetComponent<TilePropertiesBehaviour>() != null) {
							elementOnTileGO = parentTransform.parent.gameObject;
						}
						parentTransform = parentTransform.parent;
					}
					
					if (elementOnTileGO != null) {
						OnTileSelected(elementOnTileGO);
					}
				}
				else {
					
					RaycastHit hit;
		        
					if (Physics.Raycast(r, out hit, Mathf.Infinity, LAYER_MOUNTAIN)) {
						RaycastHit hit2;
						// A second ray runs straight down from the mountain point, at most 10
						// units, to find the select-cast square under the visible surface. That
						// square's parent is the tile.
						Ray r2 = new Ray(hit.point, Vector3.down);
					
						if (Physics.Raycast(r2, out hit2, 10, LAYER_SELECT_CAST)) {
							OnTileSelected(hit2.collider.gameObject.transform.parent.gameObject);
							debugSelectHit = hit2.point;
							debugSelectSquare = hit2.collider.gameObject.transform.position;
						}
					
						// Recorded for the gizmos even when the downward ray misses.
						debugMountainHit = hit.point;
					} else {
						
						RaycastHit invisibleSelectPlaneHit;
						
						// Limited to 100 units, unlike the earlier casts, which have no length
						// limit.
						if (Physics.Raycast(r, out invisibleSelectPlaneHit, 100, LAYER_INVISIBLE_SELECT_PLANE)) {
							OnTileSelected(invisibleSelectPlaneHit.collider.gameObject.transform.parent.gameObject);
							debugSelectHit = invisibleSelectPlaneHit.point;
							debugSelectSquare = invisibleSelectPlaneHit.collider.gameObject.transform.position;
							
						} else {
							
							Debug.Log("Going to check bounds");
							
							Vector3 position = inputHandler.GetPositionAtTranslatePlane(Input.mousePosition);
							
							// Grid corners are taken from tile (0, 0) and the last tile, each
							// offset by half a tile. A point counts as outside when its x is below
							// topLeft's or above bottomRight's, or its z is above topLeft's or
							// below bottomRight's.
							Vector3 topLeft = (grid.GetTile(0, 0)).transform.position + new Vector3(0.5f, 0, -0.5f);
							Vector3 bottomRight = (grid.GetTile(GridBehavior.GetRows() - 1, GridBehavior.GetCols() - 1)).transform.position + new Vector3(-0.5f, 0, -0.5f);
					
							Debug.Log("Position.x, z: " + position.x + ", " + position.z);
							Debug.Log("topLeft.x, z: " + topLeft.x + ", " + topLeft.z);
					
							Debug.Log("bottomRight.x, z: " + bottomRight.x + ", " + bottomRight.z);
							
							if (position.x < topLeft.x || position.x > bottomRight.x ||
													position.z > topLeft.z ||
													position.z < bottomRight.z) {
						
								Debug.Log("Clicked out of bounds");
						
								// Only a removal selection is cleared. In other placer states an
								// out-of-bounds click does nothing.
								if (placerBehaviour.placerState == PlacerBehaviour.PlacerState.ElementSelectedForRemoval) {
									Debug.Log("A fan is selected");
									placerBehaviour.HideMoveAndDelete();
						
									placerBehaviour.DeselectTile();
								}
							}
						}
			
					}
				}
			}
		}
		
		if (ignoreButtonUp) {
			ignoreButtonUp = false;
		}
	}

	public bool OnTileSelected(GameObject tile) {
		
		if (tileSelectorState == TileSelectorState.TileSelected) {
			// we already had a tile selected
		}
		
		TilePropertiesBehaviour properties = tile.GetComponent<TilePropertiesBehaviour>();
		
		// Passes when the tutorial has no restriction or the tile's x and y equal the required
		// tile, and then only if tutorial selection is not disabled. For example, if the tutorial
		// requires (2, 3), a click on tile (2, 4) returns false and the placer never sees it.
		if (Tutorial.HasTileSelectionRestriction() == false 
				|| (properties.x == Tutorial.GetTileToSelectX() && properties.y == Tutorial.GetTileToSelectY())) {
			
			if (!Tutorial.IsTileSelectionDisabled()) {
				placerBehaviour.OnTileSelected(tile);
				return true;
			}
		}
		
		return false;
	}
	
	private void SetColor(Mesh mesh, Color color) 
	{
		// Builds one color per vertex, all the same, and assigns the whole array in a single call.
		Vector3[] vertices = mesh.vertices;
		Color[] colors = new Color[vertices.Length];
		for (int i = 0; i < vertices.Length; i++) 
		{
			colors[i] = color;
		}
		mesh.colors = colors;
	}
	
	// Update is called once per frame
	void Update () {
		
		base.Update();
		
	}
	
	void LateUpdate() {
		
		base.LateUpdate();
		
	}
	
	/// <summary>
	/// Editor-only markers for the last mountain hit, the point found beneath it and the selected
	/// square.
	/// </summary>
	void OnDrawGizmos() {
		
		Gizmos.color = Color.magenta;
		
		Gizmos.DrawWireCube(debugSelectSquare, new Vector3(1, 0, 1));
		
		Gizmos.DrawLine(debugMountainHit, debugSelectHit);
		
		Gizmos.DrawSphere(debugMountainHit, 0.02f);
		
	}
	
}
