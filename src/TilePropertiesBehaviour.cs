/*
 * Holds per-tile data: grid coordinates, height, an endpoint flag, element color and the four
 * neighbouring tile objects, written through setters and read back through getters. The component
 * disables itself at Start, so its empty Update never runs.
 */
using UnityEngine;

public class TilePropertiesBehaviour : MonoBehaviour {

	private GameObject above;
	private GameObject below;
	private GameObject left;
	private GameObject right;
	
	/// <summary>
	/// Public, and read directly by TileSelectorBehaviour when checking tutorial tile restrictions.
	/// </summary>
	public int x;
	public int y;
	/// <summary>
	/// Stays -1 until SetHeight is called.
	/// </summary>
	private int height = -1;
	
	private bool isEndpoint;
	
	/// <summary>
	/// Starts as None until SetElementColor assigns a color.
	/// </summary>
	private TileInfo.ElementColor elementColor = TileInfo.ElementColor.None;
	
	void Start () {
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The parameters run clockwise (above, right, below, left), which is the same order
	/// GetNeighbours returns.
	/// </summary>
	public void SetNeighbours(GameObject above, GameObject right, GameObject below, GameObject left)
	{
		this.above = above;
		this.right = right;
		this.below = below;
		this.left = left;
	}
	
	public void SetXY(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public void SetHeight(int height)
	{
		this.height = height;
	}
	
	public void SetEndpoint(bool isEndpoint)
	{
		this.isEndpoint = isEndpoint;
	}
	
	public void SetElementColor(TileInfo.ElementColor elementColor)
	{
		this.elementColor = elementColor;
	}

	public TileInfo.ElementColor GetElementColor()
	{
		return this.elementColor;
	}
	
	public GameObject[] GetNeighbours()
	{
		// Builds a new array on each call. Entries are null where no neighbour was set.
		return new GameObject[] {above, right, below, left};
	}
	
	public GameObject GetAbove()
	{
		return above;
	}
	
	public GameObject GetRight()
	{
		return right;
	}
	
	public GameObject GetBelow()
	{
		return below;
	}
	
	public GameObject GetLeft()
	{
		return left;
	}
	
	public int GetHeight()
	{
		return this.height;
	}
	
	public bool IsEndpoint()
	{
		return this.isEndpoint;	
	}
	
}
