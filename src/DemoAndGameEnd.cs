/*
 * Shows end-of-content panels on the level map at a given level object's x position. Each Show
 * method moves screenTarget there, optionally activates the blocking plane and its collider, and
 * activates its panel. A click on the panel hides the plane and panels again.
 */
using UnityEngine;

public class DemoAndGameEnd : MonoBehaviour {
	
	public GameObject gameEnd;
	public GameObject demoEnd;
	public GameObject liteEnd;
	public GameObject liteSmall;
	public GameObject plane;
	
	public BoxCollider boxCollider;
	
	public Transform screenTarget;
	
	private Transform thisTransform;
	
	public LevelMapScroller scroller;
	
	void Start () {
	}
	
	public void ShowAtHeight (GameObject go, bool showPlane)
	{
		// Only x follows the level object; y and z are pinned to zero.
		Vector3 targetPosition = new Vector3 (go.transform.position.x, 0, 0);
		screenTarget.position = targetPosition;
		if (showPlane)
		{
			plane.SetActiveRecursively(true);
			boxCollider.enabled = true;
		}
	}
	
	public void ShowAtHeight (GameObject go)
	{
		ShowAtHeight(go, true);
	}
	
	public void ShowGameEnd (GameObject go)
	{
		ShowAtHeight(go);
		gameEnd.SetActiveRecursively(true);
	}
	
	public void ShowDemoEnd (GameObject go)
	{
	}
	
	public void ShowLiteEnd (GameObject go)
	{
		ShowAtHeight(go, false);
		liteEnd.SetActiveRecursively(true);
		liteSmall.SetActiveRecursively(false);
	}
	
	public void ShowLiteEndAndScrollToIt (GameObject go)
	{
		ShowAtHeight(go, false);
		liteEnd.SetActiveRecursively(true);
		liteSmall.SetActiveRecursively(false);
		scroller.SetTargetPlanePosition(liteEnd.transform.position);
	}
	
	void Update () {
	}
	
	void OnPanelClicked ()
	{
		// Clicks are ignored while the user is dragging the map, so a drag that ends over the
		// panel does not close it.
		if (!LevelMapScroller.movingByUser)
		{
			plane.SetActiveRecursively(false);
			gameEnd.SetActiveRecursively(false);
			demoEnd.SetActiveRecursively(false);
			boxCollider.enabled = false;
		}
	}
}
