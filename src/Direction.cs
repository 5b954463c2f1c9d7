// The four directions on the grid, in the order of TilePropertiesBehaviour.GetNeighbours().
public enum Direction {
	Up,
	Right,
	Down,
	Left
}
