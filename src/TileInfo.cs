using UnityEngine;

// What one gid of the level file stands for (see the TileSet classes for the numbering).
public class TileInfo {
	
	public enum Type {
		Mountain,
		ShipSpawn,
		Endpoint,
		Trigger,
		Blockade,
		Whirlwind,
		Fluff,
		Solution
	}
	
	public enum ElementColor {
		None,
		Red,
		Blue
	}
	
	public Type type;
	public GameObject prefab;
	public float angle;
	public int height;
	public int direction;
	public ElementColor elementColor = ElementColor.None;
	
	public TileInfo(Type type, GameObject prefab, float angle, int height) {
		this.type = type;
		this.prefab = prefab;
		this.angle = angle;
		this.height = height;
	}
}
