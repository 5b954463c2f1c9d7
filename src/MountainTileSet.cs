using UnityEngine;

// Mountains: four tiles a kind, one per rotation (local = kind * 4 + r, turned r * 90 degrees).
// Kinds 0-7 are high (height 2): s, s2, s3, s4, c90, c270, f1, dummy; kinds 8-11 are low
// (height 1): s, c90, c270, f1; kinds 12-18 are merges (height 2): s, s2, s3, s4, c90, c270, dummy.
public class MountainTileSet : TileSet {
	
	public MountainTileSet(int firstGid, int size) : base(firstGid, size) {
	}
	
	protected override TileInfo GetLocalTileInfo(int local) {
		GameObject[] prefabs = new GameObject[] {
			grid.high_sPrefab, grid.high_s2Prefab, grid.high_s3Prefab, grid.high_s4Prefab, grid.high_c90Prefab, grid.high_c270Prefab, grid.high_f1Prefab, grid.high_dummyPrefab,
			grid.low_sPrefab, grid.low_c90Prefab, grid.low_c270Prefab, grid.low_f1Prefab,
			grid.merge_sPrefab, grid.merge_s2Prefab, grid.merge_s3Prefab, grid.merge_s4Prefab, grid.merge_c90Prefab, grid.merge_c270Prefab, grid.merge_dummyPrefab
		};
		int kind = local / 4;
		if (kind >= prefabs.Length)
			return null;
		
		int height = (kind >= 8 && kind < 12) ? 1 : 2;
		return new TileInfo(TileInfo.Type.Mountain, prefabs[kind], (local % 4) * 90f, height);
	}
}
