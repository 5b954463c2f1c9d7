/*
 * Reads a TMX level as XML, either from a Unity Resources text asset or over HTTP, and builds a
 * grid of tile GameObjects from it, one row-by-column array per level. Each tileset element
 * becomes a TileSet that maps global tile ids to TileInfo. Map properties are parsed before any
 * layer is walked, so the per-color spawn settings are in place when spawns are created. Each
 * layer then places mountains, ship spawns, endpoints, triggers, blockades, whirlwinds, fluff and
 * solution flags onto the tiles made by the first layer. Awake does all of this construction, and
 * TutorialLoaded later merges the marked mountain meshes, centres the grid and draws grid lines.
 * Each frame, Update checks whether every endpoint has received its color's ship quota and, when
 * it has, finishes the level once.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using System.IO;
using UnityEngine;

// The GridBehavior class reads in the tile map and spawns the necessary game objects. It also
// stores some important variables that are used in the whole project. The level is drawn based
// on the TMX (XML) file made in the map editor. 
// 
// Starting in the upper left (XMl document) or lower left (Unity) position, the file is read left
// to right, top to bottom. With this information the proper GameObjects are spawned. The order in
// which objects are spawned is important for other behaviours.
// 
// For example,
// The script needs to know where endpoints are on the map. PuzzleElements are spawned and
// 'use' a cell in the grid. Hence they need to be spawned after the endpoints. This way PuzzleElements
// won't be on top of endpoints.
// 
// ShipSpawns spawn ships that head for endpoints. ShipSpawns are spawned before endpoints and PuzzleElements.
// 
// 3D models (mesh objects) are combined for performance reason.

public class GridBehavior : MonoBehaviour {

	/// <summary>
	/// Value-type pair of row and column indices.
	/// </summary>
	public struct TileLocation {
		public int row;
		public int col;
		
		public TileLocation(int row, int col) {
			this.row = row;
			this.col = col;
		}
	}
	
	/// <summary>
	/// Compile-time switch for LogExtra; while false, the per-tile trace messages in SpawnObjects
	/// and GetTileInfo are not written.
	/// </summary>
	private const bool LOG_EXTRA = false;
	
	/// <summary>
	/// When true, GetLevelXml requests WEBLEVEL_BASE_URL + levelToLoad + ".tmx" over HTTP instead
	/// of loading from Resources.
	/// </summary>
	public static bool loadFromWeb = false;			// Handy for debugging purposes
	private const string WEBLEVEL_BASE_URL = "http://levels.example/levels/";

	/// <summary>
	/// Tileset image sizes are divided by this to count tiles; for example, a 128 by 64 image holds
	/// 4 * 2 = 8 tiles.
	/// </summary>
	private const int TILE_SIZE = 32;				// Size in pixels of the tiles
	
	// These strings are the names of the tilesets from the TMX file
	private const string TILESET_FLUFF = "fluff";
	/// <summary>
	/// Only tilesets whose name attribute equals one of these names get a TileSet; a tileset with
	/// any other name is skipped, so its gids resolve to no TileInfo.
	/// </summary>
	private const string TILESET_MOUNTAIN = "mountains";
	private const string TILESET_SOLUTION = "solutions";
	private const string TILESET_GAME_ELEMENTS = "game_elements";
	
	// These are the names that are read in from the TMX file
	public static string levelToLoad = "level_7_1_a";		// Determines which level will be read
	/// <summary>
	/// Static so that GetRows and GetCols work without an instance; set from the first layer's
	/// width and height, and they keep the last loaded level's size.
	/// </summary>
	private static int numCols = 0;
	private static int numRows = 0;
	/// <summary>
	/// Computed at the end of ConstructGridFromXML so the grid's centre lands on the origin, but
	/// only applied to this transform in TutorialLoaded. With 10 columns, x = -5 + 0.5 = -4.5, so
	/// columns 0..9 span -4.5..4.5.
	/// </summary>
	public static Vector3 gridOffset = Vector3.zero;
	
	public const int SPAWN_HEIGHT = 1;
	public static Vector3 SPAWN_HEIGHT_VECTOR = new Vector3(0f, 1f, 0f);
	public const float VISUAL_GRID_HEIGHT = 0.07f;

	/// <summary>
	/// Default ship count for Red and Blue spawns, set in Awake; the ships_red and ships_blue map
	/// properties override it.
	/// </summary>
	public const int SHIPS_PER_SPAWN = 5;
	private const int TILESET_SIZE = 128;					// This is kind of overhead, should be read from XML
	
	/// <summary>
	/// Colour of the origin cube drawn in OnDrawGizmos.
	/// </summary>
	public Color gizmoColor;
	
	/// <summary>
	/// Reset in Awake and set once by Update when the level completes; HUDFPS stops collecting
	/// frame-rate statistics once it is true.
	/// </summary>
	public static bool levelDone = false;
	/// <summary>
	/// Forces completion in Update regardless of how many ships the endpoints have received.
	/// </summary>
	public static bool skipLevelNow = false;
	
	/// <summary>
	/// Parent of all solution flags; it is shifted by gridOffset itself because the flags are not
	/// children of the grid.
	/// </summary>
	private GameObject solutionFlagParent;
	
	public GameObject tilePrefab;
	public GameObject spawnPrefab, endPointPrefab, whirlwindPrefab;
	public GameObject triggerPrefab, blockadePrefab, solutionFlagPrefab;
	public GameObject high_sPrefab, high_s2Prefab, high_s3Prefab, high_s4Prefab, high_c90Prefab, high_c270Prefab, high_f1Prefab, high_dummyPrefab;
	public GameObject low_sPrefab, low_c90Prefab, low_c270Prefab, low_f1Prefab;
	public GameObject merge_sPrefab, merge_s2Prefab, merge_s3Prefab, merge_s4Prefab, merge_c90Prefab, merge_c270Prefab, merge_dummyPrefab;
	public GameObject fluff_test, fluff_houses1, fluff_houses2, fluff_houses3, fluff_houses4, fluff_trees1, fluff_trees2, fluff_trees3, fluff_trees4;
	
	public GameObject gridLinePrefab;
	
	public AudioClip levelFinishedClip;
	
	/// <summary>
	/// Its StartFade is called when the level is finished.
	/// </summary>
	public LoopAtSpecificTimeGame gameBackgroundLooper;
	
	private Transform thisTransform;

	// Ticks before ships spawn
	private int[] spawnDelays;
	/// <summary>
	/// Indexed by (int)ElementColor. A value of 0 is never passed on to a spawn, so the spawn keeps
	/// whatever value it already has.
	/// </summary>
	private int[] spawnTicksPerSpawn;
	private int[] spawnNumberOfShipsToSpawn;
	
	/// <summary>
	/// Indexed [row, col], with row 0 being the first TMX row (the top of the map), which is placed
	/// at the largest z.
	/// </summary>
	private GameObject[,] grid;
	private List<EndpointBehaviour> endpoints;
	private TileInfo[] tileInfos;
	private Dictionary<string, TileSet> tileSets;
	
	/// <summary>
	/// CombineMeshes reads a MeshFilter, a MeshRenderer and a MeshCollider from each instance of
	/// this prefab, so it needs all three.
	/// </summary>
	public GameObject combinedMeshObjectPrefab;
	/// <summary>
	/// Mountain objects from the first layer waiting to be merged by CombineMeshes; a null entry
	/// keeps that tile's own mesh.
	/// </summary>
	private GameObject[,] toCombine;

	/// <summary>
	/// The last tile taken out of the combine list; OnDrawGizmos draws a unit cube at its position.
	/// </summary>
	private Transform debugRemovedTileTransform;

	/// <summary>
	/// The order here matters: the spawn arrays must exist before ConstructGridFromXML, because
	/// ParseMapProperties writes them and SpawnObjects reads them. solutionFlagParent must also be
	/// found first, because construction parents flags to it and moves it.
	/// </summary>
	void Awake () {
		
		Application.targetFrameRate = 60;  // Limit to 60 fps (because it's already generally had enough)
		
		thisTransform = transform;
		
		endpoints = new List<EndpointBehaviour>();
		
		tileSets = new Dictionary<string, TileSet>();
		
		// Initialize spawn dictionaries
		int numColors = Enum.GetValues(typeof(TileInfo.ElementColor)).Length;
		
		// Sized to the number of ElementColor values, so any color cast to int is a valid index.
		spawnDelays = new int[numColors];
		spawnTicksPerSpawn = new int[numColors];
		spawnNumberOfShipsToSpawn = new int[numColors];
		
		spawnNumberOfShipsToSpawn[(int)TileInfo.ElementColor.Red] = SHIPS_PER_SPAWN;
		spawnNumberOfShipsToSpawn[(int)TileInfo.ElementColor.Blue] = SHIPS_PER_SPAWN;
			
		// These statics survive scene reloads, so a new level must clear them or Update would
		// never finish it.
		levelDone = false;
		skipLevelNow = false;
		
		// Set clip
		audio.clip = levelFinishedClip;
		
		solutionFlagParent = GameObject.Find("Solution");
		
		ConstructGridFromXML();
		
		// Disable screen switch off
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	void OnApplicationFocus(bool focus) {
		// When focus to the app is gained again, disable the switching off of the screen again
		if (focus) {
			Debug.Log("Getting focus");
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		// Enable switch off screen when we lose focus
		else {
			Debug.Log("Losing focus");
			Screen.sleepTimeout = SleepTimeout.SystemSetting;	
		}

	}
	
	/// <summary>
	/// Runs after Awake, so ShowSolution sees the level that was just built; the hint button is
	/// disabled for levels without solution flags.
	/// </summary>
	void Start () {
		if (!ShowSolution())
			GameObject.Find("HintButton").SetActiveRecursively(false);
		
		Analytics.LevelStarted();
	}

	/// <summary>
	/// Only effective before TutorialLoaded, since CombineMeshes merges and deactivates whatever is
	/// still listed at that time.
	/// </summary>
	public void RemoveTileFromCombine(int row, int col) {
		if (toCombine[row, col] == null) {
			Debug.Log("Can't remove tile from to be combined list");
		}
		else {
			Debug.Log ("Removing tile from combined list");
			debugRemovedTileTransform = toCombine[row, col].transform;
			toCombine[row, col] = null;
		}
	}

	/// <summary>
	/// Combining comes before the move: the combined vertices are baked in world space and the
	/// combined objects are parented here, so the following position change shifts them along with
	/// the tiles.
	/// </summary>
	public void TutorialLoaded() {
		CombineMeshes();
		
		transform.position = gridOffset;

		// Built after the shift because the line positions are computed from this transform's new
		// position.
		ConstructGridLines();
		
		// Tell the loading screen this level is done
		LoadingScreen.LevelLoaded ();
	}

	/// <summary>
	/// Uses integer division; for 7 rows and 10 columns it returns grid[3, 5].
	/// </summary>
	public GameObject GetMiddleTile() {
		return grid[numRows/2, numCols/2];
	}

	/// <summary>
	/// No bounds check is made; row counts from the top of the map, as in grid.
	/// </summary>
	public GameObject GetTile(int row, int col) {
		return grid[row, col];
	}
	
	/// <summary>
	/// Draws one line per interior cell boundary: numCols - 1 column lines at x = offset + i - 0.5,
	/// stretched numRows - 2 along z, then numRows - 1 row lines turned 90 degrees and stretched
	/// numCols - 2. With 10 columns that gives 9 column lines.
	/// </summary>
	private void ConstructGridLines() {
	
		GameObject visualGridParent = new GameObject("visualGrid");
		Vector3 localScaleX = new Vector3(0.1f, 1f, numRows - 2);
		Vector3 localScaleZ = new Vector3(0.1f, 1f, numCols - 2);
		
		for (int i = 1; i < numCols; i++) {
			GameObject g = (GameObject) Instantiate(gridLinePrefab, new Vector3(thisTransform.position.x + i - 0.5f, 0, 0), Quaternion.identity);
			g.transform.localScale = localScaleX;
			g.transform.parent = visualGridParent.transform;
		}
		
		for (int i = 1; i < numRows; i++) {
			GameObject g = (GameObject) Instantiate(gridLinePrefab, new Vector3(0, 0, thisTransform.position.z + i - 0.5f), Quaternion.identity);
			g.transform.localScale = localScaleZ;
			g.transform.localEulerAngles = new Vector3(0, 90f, 0f);
			g.transform.parent = visualGridParent.transform;
		}

		// Raises every line slightly above the tiles before parenting them to the grid.
		visualGridParent.transform.position += new Vector3(0, VISUAL_GRID_HEIGHT, 0);
		visualGridParent.transform.parent = thisTransform;
	}
	
	/// <summary>
	/// Steps, in order: load the XML, register tilesets by name, size the grids from the first
	/// layer, read map properties, spawn each layer, link neighbours, and compute the centring
	/// offset. A tileset name that appears twice makes Dictionary.Add throw.
	/// </summary>
	private void ConstructGridFromXML() {
		string xml = GetLevelXml(loadFromWeb); 
		
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		
		XmlNodeList xList = document.GetElementsByTagName("tileset");
		int numTilesets = xList.Count;

		// Loop through tilesets and make TileSet instances
		for (int i = 0; i < numTilesets; i++ ) {
			int firstGid = 0;
			int width = 0; 
			int height = 0;
			int size = 0;
			
			string name = xList[i].Attributes.GetNamedItem("name").Value;
			
			// If the value does not parse, firstGid stays 0.
			int.TryParse(xList[i].Attributes.GetNamedItem("firstgid").Value, out firstGid);
			
			Debug.Log("Tileset " + name + " firstgid: " + firstGid);
			
			// The image element is taken to be the tileset's first child.
			XmlNode image = xList[i].FirstChild;
			
			int.TryParse(image.Attributes.GetNamedItem("width").Value, out width);
			int.TryParse(image.Attributes.GetNamedItem("height").Value, out height);
			
			Debug.Log ("Tileset " + name + " image w,h: " + width + ", " + height);
			
			// Integer division drops partial tiles; a 100 by 64 image gives 3 * 2 = 6.
			size = (width / TILE_SIZE) * (height / TILE_SIZE);
			
			Debug.Log ("Tileset " + name + " number of tiles: " + size);
			
			switch (name) {
					// These names are fixed in the TMX xml
				case TILESET_MOUNTAIN:
					tileSets.Add(TILESET_MOUNTAIN, new MountainTileSet(firstGid, size));
					break;
				case TILESET_FLUFF:
					tileSets.Add (TILESET_FLUFF, new FluffTileSet(firstGid, size));
					break;
				case TILESET_GAME_ELEMENTS:
					tileSets.Add (TILESET_GAME_ELEMENTS, new GameElementTileSet(firstGid, size));
					break;
				case TILESET_SOLUTION:
					tileSets.Add (TILESET_SOLUTION, new SolutionTileSet(firstGid, size));
					break;
			}
		}
		
		Debug.Log("Tilesets: " + numTilesets);
		
		XmlNodeList layers = document.GetElementsByTagName("layer");
	
		// The first layer's size defines the grid; every layer is walked with these same
		// dimensions in SpawnObjects.
		XmlNode widthNode = layers[0].Attributes.GetNamedItem("width");
		XmlNode heightNode = layers[0].Attributes.GetNamedItem("height");
			
		numCols = int.Parse(widthNode.Value);
		numRows = int.Parse(heightNode.Value);
			
		Debug.Log("Columns: " + numCols + ", rows: " + numRows);
		
		grid = new GameObject[numRows, numCols];
		toCombine = new GameObject[numRows, numCols];
	
		Debug.Log ("Layers: " + layers);
		
		// Must run before SpawnObjects, because spawns read the delay, tick and ship arrays as
		// they are created.
		ParseMapProperties(document);
		
		for (int i = 0; i < layers.Count; i++) {
			// ChildNodes[0] is the layer's data element, and its children are the tile nodes. Only
			// the first layer creates base tiles and combine entries; later layers place objects
			// onto those tiles.
			SpawnObjects(layers[i].ChildNodes[0].ChildNodes, (i == 0 ? true : false)); 
		}

		// After construction perform left/right/up/down assignments in the grid
		for (int row = 0; row < numRows; row++) {
			for (int col = 0; col < numCols; col++) {
				// Up is row - 1 because row 0 is the top; cells on the edge get null neighbours.
				GameObject up = (row > 0 ? grid[row - 1, col] : null);
				GameObject down = (row < numRows - 1 ? grid[row + 1, col] : null);
				
				GameObject left = (col > 0 ? grid[row, col - 1] : null);
				GameObject right = (col < numCols - 1 ? grid[row, col + 1] : null);
				
				// Every cell needs a tile with TilePropertiesBehaviour, which the first layer
				// provides.
				grid[row, col].GetComponent<TilePropertiesBehaviour>().SetNeighbours(up, right, down, left);
				// x is the column and y is the row counted from the top.
				grid[row, col].GetComponent<TilePropertiesBehaviour>().SetXY (col, row);
			}
		}
		 
		// Auto center
		gridOffset = new Vector3(-numCols / 2f + 0.5f, 0f, -numRows / 2f + 0.5f);

		// Solution flags were placed at raw col/row positions, so their parent is shifted now,
		// while the grid itself moves later in TutorialLoaded.
		solutionFlagParent.transform.position += gridOffset;
	}

	/// <summary>
	/// Returns TileInfo from the tileset whose range [firstGid, firstGid + size) holds gid;
	/// firstGid 33 with size 16 covers 33..48. A gid of 0 (an empty TMX cell) or one outside every
	/// range returns null, and SpawnObjects then places nothing for that cell.
	/// </summary>
	private TileInfo GetTileInfo(int gid) {
		foreach (KeyValuePair<string, TileSet> keyValueTileset in tileSets) {
			if (gid >= keyValueTileset.Value.GetFirstGid() && gid < (keyValueTileset.Value.GetFirstGid() + keyValueTileset.Value.GetSize())) {
				LogExtra("GetTileInfo() for gid " + gid + ", found in tileset " + keyValueTileset.Key );
				return keyValueTileset.Value.GetTileInfo(gid);
			}
		}
		
		LogExtra("GetTileInfo() can't find tile with gid " + gid + ", returning null");

		return null;
	}
	
	/// <summary>
	/// Resets fan availability only when the map has at least one property; otherwise the static
	/// PlacerBehaviour values from the previous level stay. Each value is parsed to an int n, where
	/// an unparsable value gives 0.
	/// </summary>
	private void ParseMapProperties(XmlDocument document) {
		if (document.GetElementsByTagName("property").Count > 0) {
			XmlNodeList xList = document.GetElementsByTagName("property");

			// Reset all the pull fans to be unavailable
			int numPullFans = PlacerBehaviour.useFan.Length;
			for (int i = 0; i < numPullFans; i++) {
				PlacerBehaviour.useFan[i] = false;
				PlacerBehaviour.numFan[i] = 4;
			}
			
			PlacerBehaviour.usePushFan = false;
			PlacerBehaviour.numPushFan = 4;
			PlacerBehaviour.useRotatingFan = false;
			PlacerBehaviour.numRotatingFan = 4;
			
			for (int i = 0; i < xList.Count; i++) {
				string name = xList[i].Attributes.GetNamedItem("name").Value;
				string value = xList[i].Attributes.GetNamedItem("value").Value;
				int n = 0; // n is a genereic value, it can be a number of allowedpull/pushfans, the spawn delay and the ticks per spawn
				
				int.TryParse(value, out n);
				
				Debug.Log ("n for " + name + " is " + n);
				// Any negative value becomes 99.
				if (n < 0)
					n = 99;
			
				if (name == "pushFan") {
					if (n != 0) {
						PlacerBehaviour.usePushFan = true;
						PlacerBehaviour.numPushFan = n;
					}
					else {
						PlacerBehaviour.usePushFan = false;
					}
				}
				else if (name == "rotatingFan") {
					if (n != 0) {
						PlacerBehaviour.useRotatingFan = true;
						PlacerBehaviour.numRotatingFan = n;
					}
					else {
						PlacerBehaviour.useRotatingFan = false;
					}
				}
				
				else if (name.StartsWith("fan")) {
					int fanDirection = 0;
					
					switch(name) {
						case "fanRight":
							fanDirection = (int)Direction.Right;
							break;
						case "fanDown":
							fanDirection = (int)Direction.Down;
							break;
						case "fanLeft":
							fanDirection = (int)Direction.Left;
							break;
					}
						
					if (n != 0) {
						PlacerBehaviour.useFan[fanDirection] = true;
					}
					else {
						PlacerBehaviour.useFan[fanDirection] = false;
					}
					
					PlacerBehaviour.numFan[fanDirection] = n;
				}
                else if (name.StartsWith("delay_"))
                {
                    // Delay, tick and ship settings are only overwritten when n is positive;
                    // otherwise the value set in Awake stays (0, or SHIPS_PER_SPAWN for ships).
                    if (n > 0)
                    {
                        switch (name)
                        {
                            case "delay_red":
                                spawnDelays[(int)TileInfo.ElementColor.Red] = n;
                                break;
                            case "delay_blue":
                                spawnDelays[(int)TileInfo.ElementColor.Blue] = n;
                                break;
                        }
                    }
                }
                else if (name.StartsWith("tick_"))
                {
                    if (n > 0)
                    {
                        switch (name)
                        {
                            case "tick_red":
                                spawnTicksPerSpawn[(int) TileInfo.ElementColor.Red] = n;
                                break;
                            case "tick_blue":
                                spawnTicksPerSpawn[(int) TileInfo.ElementColor.Blue] = n;
                                break;
                        }
                    }
                }
                else if (name.StartsWith("ships_"))
                {
                    if (n > 0)
                    {
                        switch (name)
                        {
                            case "ships_red":
                                spawnNumberOfShipsToSpawn[(int) TileInfo.ElementColor.Red] = n;
                                break;
                            case "ships_blue":
                                spawnNumberOfShipsToSpawn[(int)TileInfo.ElementColor.Blue] = n;
                                break;
                        }
                    }
                }
			}
		}
	}
	
	/// <summary>
	/// The web branch appends the response in 256-char chunks until Read returns 0. The Resources
	/// branch strips "level_" and appends ".tmx".
	/// </summary>
	private string GetLevelXml(bool loadFromWeb) {
		string xml = string.Empty;
		
		if (loadFromWeb) {
			string url = WEBLEVEL_BASE_URL  + levelToLoad + ".tmx";

			HttpWebRequest req = (HttpWebRequest) HttpWebRequest.Create(url);
			req.Method = "GET";
			HttpWebResponse resp = (HttpWebResponse) req.GetResponse();
			
			Stream stream = resp.GetResponseStream();
			
			StreamReader sr = new StreamReader(stream);
			
			char[] buff = new char[256];
			int index = sr.Read(buff, 0, 256);
			
		    while(index > 0) {
		        string data = new string(buff, 0, index);
		        xml += data;
		        index = sr.Read(buff, 0, 256);
		    }
			
		    sr.Close();
			stream.Close();
			resp.Close();
		}
		//Else load from Unity Resources folder
		else {
			// For example, "level_7_1_a" loads "Levels/7_1_a.tmx".
			var xmlInstance = (TextAsset)Resources.Load("Levels/" + levelToLoad.Replace ("level_","") + ".tmx");
			xml = xmlInstance.text;
		}

		return xml;
	}

	/// <summary>
	/// Walks the tile nodes in reading order through idx, one per cell, so a layer with fewer than
	/// numRows * numCols tiles throws. Triggers and blockades are gathered and linked only within
	/// this call, that is, per layer.
	/// </summary>
	private void SpawnObjects(XmlNodeList tiles, bool spawnTiles) {
		Debug.Log ("tiles.Count: " + tiles.Count);
		
		int idx = 0;
		
		List<TriggerBehaviour> triggers = new List<TriggerBehaviour>();
		List<BlockadeBehaviour> blockades = new List<BlockadeBehaviour>();

		for (int row = 0; row < numRows; row++) {
			for (int col = 0; col < numCols; col++) {
				
				// Flips rows so the top of the map gets the largest z; with 8 rows, row 0 is
				// placed at z = 7.
				int rowFromBottom = numRows - 1 - row;
				
				// Throws if the gid attribute is missing or not an integer.
				int id = int.Parse(tiles[idx].Attributes.GetNamedItem("gid").Value);

				if (spawnTiles) {
					grid[row, col] = (GameObject)Instantiate(tilePrefab, new Vector3(col, 0, rowFromBottom), Quaternion.identity);
					grid[row, col].transform.parent = transform;
				}
				
				TileInfo tileInfo = GetTileInfo(id);
				
				if (tileInfo != null) {
					switch (tileInfo.type) {
					
						case TileInfo.Type.Mountain:
							LogExtra("Mountain, id " + id);
						
							GameObject mountainObject = (GameObject)Instantiate(tileInfo.prefab, 
								new Vector3(col, 0, rowFromBottom), 
								Quaternion.AngleAxis(tileInfo.angle, Vector3.up));
						
							LogExtra("Instantiated");

							LogExtra("About to transform");
							if (mountainObject == null) { Debug.Log ("mountainPrefab is null");}
							// Parented to the base tile, which must already exist from the first
							// layer.
							mountainObject.transform.parent = grid[row, col].transform;
							LogExtra("Transformed");
						
							grid[row, col].GetComponent<TilePropertiesBehaviour>().SetHeight(tileInfo.height);
							LogExtra("Height set");
						
							// Only first-layer mountains are merged by CombineMeshes.
							if (spawnTiles) {
								LogExtra("id is 13 or 14");
								toCombine[row, col] = mountainObject; 
							}
						
							break;
					
						case TileInfo.Type.ShipSpawn:
							LogExtra("Shipspawn");
						
							GameObject spawn = (GameObject)Instantiate(tileInfo.prefab, 
								new Vector3(col, 0, rowFromBottom), 
								Quaternion.AngleAxis(tileInfo.angle, Vector3.up));
						
							spawn.GetComponent<ShipSpawnBehaviour>().SetDirection(tileInfo.direction);
							spawn.transform.parent = grid[row, col].transform;

							spawn.GetComponent<ShipSpawnBehaviour>().SetElementColor(tileInfo.elementColor);

							// Only positive settings are passed on; otherwise the spawn keeps its
							// own values.
							if (spawnDelays[(int) tileInfo.elementColor] > 0) {
								spawn.GetComponent<ShipSpawnBehaviour>().SetDelay(spawnDelays[(int) tileInfo.elementColor]);
							}
						
                            if (spawnTicksPerSpawn[(int) tileInfo.elementColor] > 0) {
                                spawn.GetComponent<ShipSpawnBehaviour>().SetTicksPerSpawn(spawnTicksPerSpawn[(int) tileInfo.elementColor]);
                            }

                            if (spawnNumberOfShipsToSpawn[(int) tileInfo.elementColor] > 0) {
                                spawn.GetComponent<ShipSpawnBehaviour>().SetShipsToSpawn(spawnNumberOfShipsToSpawn[(int) tileInfo.elementColor]);
                            }

							break;
					
						case TileInfo.Type.Endpoint:
							LogExtra("Endpoint");
						
							GameObject endpoint = (GameObject)Instantiate(tileInfo.prefab,
								new Vector3(col, 0, rowFromBottom), 
								Quaternion.AngleAxis(tileInfo.angle, Vector3.up));

							endpoint.transform.parent = grid[row, col].transform;

							// Marks the tile and registers the endpoint; Update counts completion
							// over the endpoints list.
							grid[row, col].GetComponent<TilePropertiesBehaviour>().SetEndpoint(true);
						
							grid[row, col].GetComponent<TilePropertiesBehaviour>().SetElementColor(tileInfo.elementColor);
						
							endpoint.GetComponent<EndpointBehaviour>().SetElementColor(tileInfo.elementColor);
							endpoint.GetComponent<EndpointBehaviour>().SetDirection(tileInfo.direction);
						
							endpoints.Add(endpoint.GetComponent<EndpointBehaviour>());
							break;

						case TileInfo.Type.Trigger:
							LogExtra("Trigger");
						
							GameObject trigger = (GameObject)Instantiate(tileInfo.prefab,
								new Vector3(col, 0, rowFromBottom),
								Quaternion.AngleAxis(tileInfo.angle, Vector3.up));
							
							trigger.transform.parent = grid[row, col].transform;
						
							trigger.GetComponent<TriggerBehaviour>().SetElementColor(tileInfo.elementColor);
						
							triggers.Add(trigger.GetComponent<TriggerBehaviour>());
						
							break;
						
						case TileInfo.Type.Blockade:
							LogExtra("Blockade");
						
							GameObject blockade = (GameObject)Instantiate(tileInfo.prefab,
								new Vector3(col, 0, rowFromBottom),
								Quaternion.AngleAxis(tileInfo.angle, Vector3.up));
							
							blockade.transform.parent = grid[row, col].transform;
						
							blockade.GetComponent<BlockadeBehaviour>().SetElementColor(tileInfo.elementColor);
						
							blockades.Add(blockade.GetComponent<BlockadeBehaviour>());
						
							break;
						
						case TileInfo.Type.Whirlwind:
							LogExtra("Whirlwind");
						
							GameObject whirlwindObject = (GameObject)Instantiate(tileInfo.prefab, 
								new Vector3(col, 0, rowFromBottom), 
								Quaternion.AngleAxis(tileInfo.angle, Vector3.up));
						
							whirlwindObject.transform.parent = grid[row, col].transform;
							whirlwindObject.GetComponent<PuzzleElementBehaviour>().AttachToInfluence();
						
							break;
						
						case TileInfo.Type.Fluff:
							LogExtra("Fluff");
						
							GameObject fluffObject = (GameObject) Instantiate(tileInfo.prefab, 
								new Vector3(col, 0, rowFromBottom), 
								Quaternion.AngleAxis(tileInfo.angle, Vector3.up));
							
							fluffObject.transform.parent = grid[row, col].transform;
						
							// Fluff only raises a tile's height, never lowers it, whereas a
							// mountain sets the height outright.
							if (tileInfo.height > grid[row,col].GetComponent<TilePropertiesBehaviour>().GetHeight())
								grid[row,col].GetComponent<TilePropertiesBehaviour>().SetHeight(tileInfo.height);
						
							break;
						
						case TileInfo.Type.Solution:
						
							// Flags are not rotated and hang under solutionFlagParent rather than
							// under the tile.
							if (ShowSolution())
							{
								LogExtra("Solution");
								
								GameObject solutionObject = (GameObject) Instantiate(tileInfo.prefab, new Vector3(col, 0f, rowFromBottom), Quaternion.identity);
								solutionObject.transform.parent = solutionFlagParent.transform;
							}
						
							break;
					}
				}
				
				idx++;
			}
		}
		
		Debug.Log ("Number of triggers: " + triggers.Count );
		Debug.Log ("Number of blockades: " + blockades.Count );
		
		// Now link triggers and blockades
		idx = 0;
		// Each trigger is linked to every blockade of the same color; 2 red triggers and 3 red
		// blockades give 6 AddBlockade calls.
		for (; idx < triggers.Count; idx++) {
			for (int idx2 = 0; idx2 < blockades.Count; idx2++) {
				if (triggers[idx].GetColor() == blockades[idx2].GetColor()) {
					triggers[idx].AddBlockade(blockades[idx2]);
				}
			}
		}
	}
	
	/// <summary>
	/// True when levelToLoad is non-empty and does not contain "level_7"; "level_3_2" gives true,
	/// and "level_7_1_a" gives false.
	/// </summary>
	public static bool ShowSolution() {
		if (levelToLoad.Length > 0 && levelToLoad.IndexOf("level_7") == -1)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Groups every MeshFilter under the remaining toCombine objects by shared material, so each
	/// combined object can carry a single material, then builds one combined object per material
	/// and deactivates the sources.
	/// </summary>
	private void CombineMeshes() {
		Debug.Log ("Combining meshes");
		// Loop through all toCombine gameobjects and create one mesh per material
		Dictionary<Material, List<MeshFilter>> map = new Dictionary<Material, List<MeshFilter>>();
		
		for (int row = 0; row < numRows; row++) {
			for (int col = 0; col < numCols; col++) {
				
				if (toCombine[row, col] != null) {
					MeshFilter[] meshFilters = toCombine[row, col].GetComponentsInChildren<MeshFilter>();
				
					for (int i = 0; i < meshFilters.Length; i++) {
						Material m = meshFilters[i].gameObject.GetComponent<MeshRenderer>().sharedMaterial;
						
						List<MeshFilter> l;
						
						if (!map.ContainsKey(m)) {
							
							Debug.Log ("Adding material " + m.name);
							
							l = new List<MeshFilter>();
							map.Add(m, l);
						}
						else {
							l = map[m];
						}
						
						l.Add(meshFilters[i]);
					}
				}
			}
		}
		
		foreach (KeyValuePair<Material, List<MeshFilter>> entry in map) {
			Debug.Log ("Material " + entry.Key.name + " has " + entry.Value.Count + " values");
			
			GameObject combineObject = (GameObject)Instantiate(combinedMeshObjectPrefab, thisTransform.position, Quaternion.identity);
			
			combineObject.name = ("CombinedObject for " + entry.Key.name);
			
			MeshFilter[] filters = entry.Value.ToArray();
			
			CombineInstance[] combine = new CombineInstance[filters.Length];
			
			for (int i = 0; i < filters.Length; i++) {
				combine[i].mesh = filters[i].sharedMesh;
				// The world matrix bakes each piece's world position into the combined vertices.
				combine[i].transform = filters[i].transform.localToWorldMatrix;
				// Hides the original so it is not drawn a second time alongside the combined mesh.
				filters[i].gameObject.active = false;
			}
			
			// Combine meshes
			combineObject.GetComponent<MeshFilter>().mesh = new Mesh();
			
			combineObject.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);

			// Assign material
			combineObject.GetComponent<MeshRenderer>().material = filters[0].gameObject.GetComponent<MeshRenderer>().sharedMaterial;

			// Generate colliders
			combineObject.GetComponent<MeshCollider>().sharedMesh = combineObject.GetComponent<MeshFilter>().mesh;

			// Add to grid
			combineObject.transform.parent = thisTransform;
		}
	}
	
	/// <summary>
	/// Static, so it reports the last level built.
	/// </summary>
	public static int GetRows() {
		return numRows;
	}
	
	public static int GetCols() {
		return numCols;
	}
	
	private void LogExtra(string message) {
		if (LOG_EXTRA == true) {
			Debug.Log (message);
		}
	}
	
	/// <summary>
	/// An endpoint is satisfied once shipsReceived reaches its color's quota; with no endpoints, 0
	/// == 0 and the level completes at once.
	/// </summary>
	void Update () {
		// Find out how many endpoints have received total amount of ships per spawn
		int numEndpointsSatisfied = 0;
		
		for (int idx = 0; idx < endpoints.Count; idx++) {
			if (endpoints[idx].shipsReceived >= spawnNumberOfShipsToSpawn[(int)endpoints[idx].GetElementColor()]) {
				numEndpointsSatisfied++;
			}
		}
		
		if (numEndpointsSatisfied == endpoints.Count || skipLevelNow) {
			// The levelDone guard makes the completion steps run only once.
			if (!levelDone) {
				levelDone = true;
				
				// Pause game
				CameraController.gameIsPaused = true;
				
				// Pausing goes through CameraController's flag, and Time.timeScale is set back to
				// normal here.
				Time.timeScale = 1f;
				
				audio.Play();
				
				// Switch background music
				gameBackgroundLooper.StartFade();

				SaveProgress();
				
				Analytics.LevelFinished();
			}
		}
	}
	
	/// <summary>
	/// Stores value 1 under a key equal to the level name and records the level name as the last
	/// completed one.
	/// </summary>
	void SaveProgress() {
		PlayerPrefs.SetInt (levelToLoad, 1);
		PlayerPrefs.SetString ("last_completed_level", levelToLoad);
	}
	
	/// <summary>
	/// Scans the grid from the top row down and builds a JSON-like array of deletable puzzle
	/// elements, for example [{"element": "Fan", "direction": &lt;GetDirection()&gt;, "x": 3, "y":
	/// 1}].
	/// </summary>
	public string GetPlacementsString() {
		String placementsString = string.Empty;
		List<String> elementsXMLString = new List<String>();

		for (int row = 0; row < numRows; row++) {
			for (int col = 0; col < numCols; col++) {
				GameObject tileObject = grid[row, col];

				TilePropertiesBehaviour tilePropertiesBehaviour = tileObject.GetComponent<TilePropertiesBehaviour>();

				PuzzleElementBehaviour puzzleElementBevaviour = tileObject.GetComponentInChildren<PuzzleElementBehaviour>();
				if (puzzleElementBevaviour != null && puzzleElementBevaviour.deletable) {
					String elementString = string.Empty;

					if (puzzleElementBevaviour.GetElement() == PlacerBehaviour.Element.Fan) {
						elementString += "\"element\": \"Fan\", \"direction\": " + puzzleElementBevaviour.GetDirection();
					}
					else if (puzzleElementBevaviour.GetElement() == PlacerBehaviour.Element.PushFan)
					{
						elementString += "\"element\": \"PushFan\"";
					}
					else if (puzzleElementBevaviour.GetElement() == PlacerBehaviour.Element.RotatingFan)
					{
						elementString += "\"element\": \"RotatingFan\"";
					}

					elementString += ", \"x\": " + tilePropertiesBehaviour.x;
					elementString += ", \"y\": " + tilePropertiesBehaviour.y;

					elementString = "{" + elementString + "}";
					elementsXMLString.Add(elementString);
				}
			}
		}

		// Joins the entries with ", ".
		for (int i = 0; i < elementsXMLString.Count; i++) {
			if (i > 0)
				placementsString += ", ";

			placementsString += elementsXMLString[i];
		}

		placementsString = "[" + placementsString + "]";

		return placementsString;
	}

	/// <summary>
	/// Draws a small cube at the grid origin and a unit cube at the tile most recently removed from
	/// the combine list.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
		
		if (debugRemovedTileTransform != null) {
			Gizmos.DrawCube(debugRemovedTileTransform.position, new Vector3(1f, 1f, 1f));
		}
	}
	
	/// <summary>
	/// Restores the system sleep setting that Awake and OnApplicationFocus override.
	/// </summary>
	void OnDestroy() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		Resetter.OnDestroy();
	}
}
