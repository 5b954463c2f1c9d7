using UnityEngine;

// A tileset of the level file: the gids from firstGid on, size of them. The local number of a
// tile is gid - firstGid; each kind of tileset maps it to a TileInfo. The prefabs are the public
// prefab fields of the scene's GridBehavior.
public abstract class TileSet {
	
	private int firstGid;
	private int size;
	
	protected GridBehavior grid;
	
	public TileSet(int firstGid, int size) {
		this.firstGid = firstGid;
		this.size = size;
		grid = (GridBehavior)Object.FindObjectOfType(typeof(GridBehavior));
	}
	
	public int GetFirstGid() {
		return firstGid;
	}
	
	public int GetSize() {
		return size;
	}
	
	public TileInfo GetTileInfo(int gid) {
		return GetLocalTileInfo(gid - firstGid);
	}
	
	protected abstract TileInfo GetLocalTileInfo(int local);
}
