using UnityEngine;

// Solutions (hints): where the player's elements go. 0-3 a fan blowing Up, Right, Down, Left,
// 4 a lift fan, 5 a rotating fan; each shows a solution flag.
public class SolutionTileSet : TileSet {
	
	public SolutionTileSet(int firstGid, int size) : base(firstGid, size) {
	}
	
	protected override TileInfo GetLocalTileInfo(int local) {
		if (local > 5)
			return null;
		
		TileInfo tileInfo = new TileInfo(TileInfo.Type.Solution, grid.solutionFlagPrefab, (local % 4) * 90f, 0);
		tileInfo.direction = local % 4;
		return tileInfo;
	}
}
