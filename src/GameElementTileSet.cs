using UnityEngine;

// Game elements, four tiles a row:
//  0-3  blue ship spawn, ships leaving Up, Right, Down, Left     4-7  red ship spawn
//  8-11 blue end point, facing Up, Right, Down, Left           12-15 red end point
// 16-18 trigger: white (for every ship), red, blue              19   whirlwind
// 20-22 blockade: white, red, blue
public class GameElementTileSet : TileSet {
	
	public GameElementTileSet(int firstGid, int size) : base(firstGid, size) {
	}
	
	protected override TileInfo GetLocalTileInfo(int local) {
		TileInfo tileInfo = null;
		int direction = local % 4;
		TileInfo.ElementColor[] colors = new TileInfo.ElementColor[] { TileInfo.ElementColor.None, TileInfo.ElementColor.Red, TileInfo.ElementColor.Blue };
		
		if (local < 8) {
			tileInfo = new TileInfo(TileInfo.Type.ShipSpawn, grid.spawnPrefab, direction * 90f, 0);
			tileInfo.elementColor = (local < 4) ? TileInfo.ElementColor.Blue : TileInfo.ElementColor.Red;
		}
		else if (local < 16) {
			tileInfo = new TileInfo(TileInfo.Type.Endpoint, grid.endPointPrefab, direction * 90f, 0);
			tileInfo.elementColor = (local < 12) ? TileInfo.ElementColor.Blue : TileInfo.ElementColor.Red;
		}
		else if (local < 19) {
			tileInfo = new TileInfo(TileInfo.Type.Trigger, grid.triggerPrefab, 0f, 0);
			tileInfo.elementColor = colors[local - 16];
		}
		else if (local == 19) {
			tileInfo = new TileInfo(TileInfo.Type.Whirlwind, grid.whirlwindPrefab, 0f, 0);
		}
		else if (local < 23) {
			tileInfo = new TileInfo(TileInfo.Type.Blockade, grid.blockadePrefab, 0f, 0);
			tileInfo.elementColor = colors[local - 20];
		}
		
		if (tileInfo != null)
			tileInfo.direction = direction;
		
		return tileInfo;
	}
}
