using UnityEngine;

// Fluff: four tiles a kind, one per rotation (local = kind * 4 + r). Kinds: 0 test (height 0),
// 1-4 houses, 5-8 trees (height 1).
public class FluffTileSet : TileSet {
	
	public FluffTileSet(int firstGid, int size) : base(firstGid, size) {
	}
	
	protected override TileInfo GetLocalTileInfo(int local) {
		GameObject[] prefabs = new GameObject[] {
			grid.fluff_test, grid.fluff_houses1, grid.fluff_houses2, grid.fluff_houses3, grid.fluff_houses4,
			grid.fluff_trees1, grid.fluff_trees2, grid.fluff_trees3, grid.fluff_trees4
		};
		int kind = local / 4;
		if (kind >= prefabs.Length)
			return null;
		
		return new TileInfo(TileInfo.Type.Fluff, prefabs[kind], (local % 4) * 90f, kind == 0 ? 0 : 1);
	}
}
