/*
 * Keeps a highlight marker on one tile, moving it between neighbouring tiles and matching it to
 * the tile's height. SetTile must run before Move, since both Move and SetPosition read
 * currentTile.
 */
using UnityEngine;

public class XPlayTileHilight : MonoBehaviour {

	public Transform hilighter;
	public MeshRenderer block;
	
	private GameObject currentTile;
	
	private Transform thisTransform;

	// Use this for initialization
	void Awake () {
		thisTransform = transform;
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetTile (GameObject tile)
	{
		currentTile = tile;
		SetPosition();
	}
	
	public GameObject GetTile ()
	{
		return currentTile;
	}
	
	public void Move (int direction)
	{
		// The direction indexes the neighbours array; an empty entry leaves the marker in place
		// and reports no move.
		GameObject neighbourTileGo = currentTile.GetComponent<TilePropertiesBehaviour>().GetNeighbours()[direction];
		if (neighbourTileGo)
		{
			SetTile(neighbourTileGo);
			Tutorial.ActionDone(Tutorial.Action.xPlayMove);
		}
	}
	
	private void SetPosition ()
	{
		transform.position = currentTile.transform.position;
		TilePropertiesBehaviour tileProps = currentTile.GetComponent<TilePropertiesBehaviour>();
		// Raised tiles lift the marker and show the block; flat tiles lower it and hide the block.
		if (tileProps.GetHeight() > 0)
		{
			hilighter.localPosition = new Vector3(0f ,-0.2944862f, 0f);
			block.enabled = true;
		}
		else
		{
			hilighter.localPosition = new Vector3(0f, -1.915769f, 0f);
			block.enabled = false;
		}
	}
}
