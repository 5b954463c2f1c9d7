/*
 * Builds a tube mesh along a path across tiles. ConstructIndicator walks from tile to tile, using
 * GetOpposite to pick each next tile, and samples a Bezier curve at each step into points stored
 * relative to this object. MakeInner and MakeOutline then append two tubes into shared vertex,
 * index and UV buffers: a thin tube, and a wider one with reversed winding. The buffers are
 * preallocated to exact sizes, so MakeInner must run before MakeOutline, which uses the vertex
 * count as its index base. A reused helper Transform turns local ring offsets into positions, and
 * it is destroyed with the component.
 */
using UnityEngine;

public class PushfanIndicator : MonoBehaviour {
	/// <summary>
	/// Points sampled from each curve whose start and end heights differ; it also sizes the scratch
	/// point array.
	/// </summary>
	public static int CURVE_SUBDIVISIONS = 8;
	/// <summary>
	/// Vertices per ring; every ring, cap fan and UV row uses this count.
	/// </summary>
	public static int TUBE_SEGMENTS = 6;
	/// <summary>
	/// Cap rings counted with the body's end ring, so each cap adds TUBE_CAP_SEGMENTS-1 smaller
	/// rings plus one tip vertex.
	/// </summary>
	public static int TUBE_CAP_SEGMENTS = 3;
	/// <summary>
	/// Subtracted from TUBE_CAP_SEGMENTS in the cap height formula; the square root there returns
	/// NaN once TUBE_CAP_SEGMENTS/(TUBE_CAP_SEGMENTS-TUBE_CAP_FIX) exceeds about 1.414.
	/// </summary>
	public static int TUBE_CAP_FIX = 0;
	/// <summary>
	/// Used directly as the inner body's ring radius; the cap rings scale down from it.
	/// </summary>
	public static float TUBE_DIAMETER = 0.02f;
	public static float OUTLINE_DIAMETER = 0.035f;	
	
	/// <summary>
	/// Read only for the log message in ConstructIndicator.
	/// </summary>
	public GameObject[] tileLocations;
	
	/// <summary>
	/// Path samples as offsets from this object's position; the mesh and OnDrawGizmos read them.
	/// </summary>
	private Vector3[] points;
	
	/// <summary>
	/// Count of filled entries in the scratch array while ConstructIndicator samples curves.
	/// </summary>
	private int vectorCounter;
	/// <summary>
	/// Helper created once and reused to turn local offsets into positions; OnDestroy removes it.
	/// </summary>
	private Transform trans;
	private Transform thisTransform;
	/// <summary>
	/// Vertices per cap, tip included; used both for buffer sizing and for the UV step.
	/// </summary>
	private int cap_size;
	
	/// <summary>
	/// Exact-capacity buffers that MakeInner and then MakeOutline fill; the sizes computed in
	/// ConstructIndicator must equal what those methods add, or Add runs past the end.
	/// </summary>
	private Vector2Array uvs;
	private IntArray tris; 
	private Vector3Array verts;
	
	/// <summary>
	/// Requires a non-null currentTile, so the first step yields at least two points; the caps read
	/// points[1] and points[Length-2]. Walks strength+2 steps, and stops sampling once no tile
	/// remains.
	/// </summary>
	public void ConstructIndicator(GameObject lastTile, GameObject currentTile, int strength){
		
		thisTransform = transform;
		
		vectorCounter = 0;
		// Reuse the helper across rebuilds instead of creating another object each call.
		if(trans == null)
			trans = new GameObject().transform;
		// Each step adds at most CURVE_SUBDIVISIONS points, so this covers all strength+2 steps.
		Vector3[] newArray = new Vector3[(strength+2)*CURVE_SUBDIVISIONS];
		
		int heightLimit = strength;
		
		// The path starts at height 1 and the first curve rises to 2.5; these heights replace the
		// Bezier y values below.
		float lastY = 1f;
		float currY = 2.5f;
		
		Curve curve = new Curve();
		
		for(int i=0;i<strength+2;i++){
			if(currentTile != null){
				GameObject nextTile = currentTile.GetComponent<InfluenceBehaviour>().GetOpposite(lastTile);
				
				// Only the final step (i == strength+1) can drop back to height 1, and only over a
				// tile whose height is below 2.
				if(i>heightLimit && currentTile.GetComponent<TilePropertiesBehaviour>().GetHeight() < 2){
					currY = 1f;
				}
				
				Vector3 nextTilePos;
				// With no next tile, extrapolate one tile-length straight on: current + (current -
				// last).
				if(nextTile != null){
					nextTilePos = nextTile.transform.position;
				}else{
					nextTilePos = currentTile.transform.position+(currentTile.transform.position-lastTile.transform.position);
				}
				
				curve = Bezier.GetCurve(curve, currentTile.GetComponent<InfluenceBehaviour>(), lastTile.transform.position, currentTile.transform.position,nextTilePos, true);
				
				// The curve leaves at the previous step's height and arrives at this step's
				// height.
				curve.p0.y = lastY;
				curve.p1.y = lastY;
				curve.p2.y = currY;
				curve.p3.y = currY;
	
				// A height change samples the whole curve, while a flat step adds only its start
				// point. Example with strength 1: step 0 adds t=4/8..7/8 (4 points), and step 1
				// adds 1. If the last tile is low, step 2 drops to height 1 and adds 8, for 13
				// points; otherwise it adds 1, for 6.
				if(currY != lastY){
					int s=0;
					if(i==0)
						s=CURVE_SUBDIVISIONS/2;
					for(int j=s;j<CURVE_SUBDIVISIONS;j++){
						float t = (float)j/(float)CURVE_SUBDIVISIONS;
						newArray[vectorCounter] = Bezier.CalculateBezierPoint(t, curve);
						vectorCounter++;
					}	
				}else{
					newArray[vectorCounter] = Bezier.CalculateBezierPoint(0f, curve);
					vectorCounter++;
				}
				
				// Carry the height and tiles forward; once currentTile becomes null, the remaining
				// iterations do nothing.
				lastY = currY;
				
				lastTile = currentTile;
				currentTile = nextTile;
				
				
			}
		}
		points = new Vector3[vectorCounter];
		for(int i=0;i<vectorCounter;i++){
			// Only this object's position is subtracted; its rotation and scale are not applied.
			points[i] = newArray[i]-thisTransform.position;
		}
		print("bezier made, with "+points.Length+" points for "+tileLocations.Length+" tiles");
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		
		// With the defaults, 3*6+1 = 19.
		cap_size = TUBE_CAP_SEGMENTS*TUBE_SEGMENTS+1;
		
		// Per tube the vertices are tip + (C-1) rings + one ring per point + (C-1) rings + tip,
		// which equals (P-2)*S + 2*cap_size; the total is doubled for the two tubes. With P=13:
		// (66+38)*2 = 208.
		uvs = new Vector2Array(((points.Length-2)*TUBE_SEGMENTS +cap_size *2) *2);
		// Per tube there are P+2C-3 bands of 2*S triangles between consecutive rings, plus S
		// triangles per cap fan; multiply by 3 indices and 2 tubes. With P=13: (192+12)*6 = 1224.
		tris = new IntArray(((points.Length+TUBE_CAP_SEGMENTS+TUBE_CAP_SEGMENTS-3)*TUBE_SEGMENTS*2 + TUBE_SEGMENTS*2) * 6);
		verts = new Vector3Array(((points.Length-2)*TUBE_SEGMENTS +cap_size *2) *2);
		
		
		// MakeOutline indexes from the vertex count MakeInner leaves behind, so this order is
		// required.
		MakeInner();
		
		MakeOutline();
		
		print("Verts count: "+verts.Length() +", tris count: "+tris.Length()/3);
		
		// GetArray hands over the whole backing array, which works because the sizes above equal
		// what was added.
		mesh.vertices = verts.GetArray();
		mesh.triangles = tris.GetArray();
		mesh.uv = uvs.GetArray();
		

		// Normals follow triangle winding, so the outline's reversed winding gives it
		// inward-facing normals.
		mesh.RecalculateNormals();

		mesh.RecalculateBounds();

		// Optimize the mesh data (not strictly necessary)
		mesh.Optimize();
		
		print("done");
		
	}
	
	/// <summary>
	/// Fixed-capacity append buffer: Length is the count added, not the capacity, and Add past
	/// capacity throws IndexOutOfRangeException.
	/// </summary>
	public class Vector3Array{
		private int _totSize;
		private int _position;
		private Vector3[] array;
		
		public Vector3Array(int size){
			_totSize = size;
			_position = 0;
			array = new Vector3[size];
		}
		
		public int Length(){
			return _position;
		}
		
		public void Add(Vector3 a){
			array[_position] = a;
			_position++;
		}
		
		public Vector3 Get(int pos){
			return array[pos];
		}
		
		public Vector3[] GetArray(){
			return array;
		}
	}
	
	/// <summary>
	/// The same append buffer, for UVs.
	/// </summary>
	public class Vector2Array{
		private int _totSize;
		private int _position;
		private Vector2[] array;
		
		public Vector2Array(int size){
			_totSize = size;
			_position = 0;
			array = new Vector2[size];
		}
		
		public int Length(){
			return _position;
		}
		
		public void Add(Vector2 a){
			array[_position] = a;
			_position++;
		}
		
		public Vector2 Get(int pos){
			return array[pos];
		}
		
		public Vector2[] GetArray(){
			return array;
		}
	}
	
	/// <summary>
	/// The same append buffer, for triangle indices.
	/// </summary>
	public class IntArray{
		private int _totSize;
		private int _position;
		private int[] array;
		
		public IntArray(int size){
			_totSize = size;
			_position = 0;
			array = new int[size];
		}
		
		public int Length(){
			return _position;
		}
		
		public void Add(int a){
			array[_position] = a;
			_position++;
		}
		
		public int Get(int pos){
			return array[pos];
		}
		
		public int[] GetArray(){
			return array;
		}
	}
	
 	/// <summary>
 	/// Appends the inner tube in ring order: start tip, growing cap rings, one ring per point,
 	/// shrinking cap rings, end tip. It then adds indices, then UVs in the same order, so each UV
 	/// matches its vertex by index.
 	/// </summary>
 	private void MakeInner() {
		//Add vertices
		print("main start");
		
		//////// CAP 1 /////////////
		
		trans.position = points[0];
		// Local +z points from points[1] back past points[0], so positive z pushes the cap beyond
		// the tube start; the cap loop keeps this rotation.
		trans.rotation = Quaternion.LookRotation(points[0] - points[1]);
		trans.Translate(new Vector3(0,0, TUBE_DIAMETER*0.73f));
		verts.Add(trans.position);		
		for(int cap_side=1;cap_side<TUBE_CAP_SEGMENTS;cap_side++){	
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				trans.position = points[0];
				// Ring cap_side has radius DIAM*cap_side/C. With the defaults, ring 1 has radius
				// 0.0067 at z 0.0125, and ring 2 has radius 0.0133 at z 0.01; the tip sits at z
				// 0.0146.
				trans.Translate(new Vector3(Mathf.Cos(Mathf.PI * 2 / TUBE_SEGMENTS * i) * (TUBE_DIAMETER/TUBE_CAP_SEGMENTS*cap_side), Mathf.Sin(Mathf.PI * 2 / TUBE_SEGMENTS * i) * (TUBE_DIAMETER/TUBE_CAP_SEGMENTS*cap_side), Mathf.Sqrt(2-Mathf.Pow((cap_side+1f)/(TUBE_CAP_SEGMENTS-TUBE_CAP_FIX),2))*TUBE_DIAMETER/2));	
				verts.Add(trans.position);					
			}
		}
		
		//////// BODY/////////////
		
		for(uint j = 0; j < points.Length; ++j) {
			trans.position = points[j];
			
			if(j > 0) {
				// Each ring faces back toward the previous point; the first ring has none, so it
				// uses the first segment's direction.
				trans.rotation = Quaternion.LookRotation(points[j-1] - points[j]);
			} else {
				trans.rotation = Quaternion.LookRotation(points[j] - points[j+1]);
			}
			
			
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				trans.position = points[j];
				// Vertex i sits at angle 2π*i/S in the ring's local xy plane.
				trans.Translate(new Vector3(Mathf.Cos(Mathf.PI * 2 / TUBE_SEGMENTS * i) * TUBE_DIAMETER, Mathf.Sin(Mathf.PI * 2 / TUBE_SEGMENTS * i) * TUBE_DIAMETER, 0));	
				verts.Add(trans.position);				
			}
		}
		
		//////// CAP 2 /////////////
		
		trans.position = points[points.Length-1];
		// The end cap faces back along the last segment, so its negative z offsets push it past
		// the last point.
		trans.rotation = Quaternion.LookRotation(points[points.Length-2] - points[points.Length-1]);
		// Rings run from largest to smallest, so the vertex order continues from the body toward
		// the end tip.
		for(int j = TUBE_CAP_SEGMENTS-1; j >= 1; j--) {
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				trans.position = points[points.Length-1];
				trans.Translate(new Vector3(Mathf.Cos(Mathf.PI * 2 / TUBE_SEGMENTS * i) * (TUBE_DIAMETER/TUBE_CAP_SEGMENTS*j), Mathf.Sin(Mathf.PI * 2 / TUBE_SEGMENTS * i) * (TUBE_DIAMETER/TUBE_CAP_SEGMENTS*j), -Mathf.Sqrt(2-Mathf.Pow((j+1f)/(TUBE_CAP_SEGMENTS-TUBE_CAP_FIX),2))*TUBE_DIAMETER/2));			
				verts.Add(trans.position);		
			}
		}
		trans.position = points[points.Length-1];
		trans.Translate(new Vector3(0,0,-TUBE_DIAMETER*0.73f));
		verts.Add(trans.position);		
		
		//////// TRIANGLES /////////////
		
		// CAP 1
		tris.Add(0);
		tris.Add(TUBE_SEGMENTS);
		tris.Add(1);
		// Fan around tip 0: the triangle above joins ring vertex S back to vertex 1, and this loop
		// adds (0, i, i+1).
		for(int i=1;i<TUBE_SEGMENTS;i++){
			tris.Add(0);
			tris.Add(i);
			tris.Add(i+1);
		}
		
		// INNER DUBBELE DRIEHOEK
		int offset = 1;
		// offset is the first vertex of the current ring, starting at 1 after the tip. The band
		// count is one less than the ring count (C-1)+P+(C-1).
		for(int i=0;i<points.Length+TUBE_CAP_SEGMENTS+TUBE_CAP_SEGMENTS-3;i++) {
			// Wrap quad between column S-1 and column 0, split into two triangles.
			tris.Add(offset);
			tris.Add(offset+TUBE_SEGMENTS + TUBE_SEGMENTS - 1);
			tris.Add(offset+TUBE_SEGMENTS);
									
			tris.Add(offset);			
			tris.Add(offset +TUBE_SEGMENTS - 1);			
			tris.Add(offset+TUBE_SEGMENTS + TUBE_SEGMENTS - 1);
			// Quad between columns a-1 and a of this ring and the next.
			for(int a=1;a<TUBE_SEGMENTS;a++) {
				tris.Add(offset + a);
				tris.Add(offset + a + TUBE_SEGMENTS - 1);
				tris.Add(offset + a + TUBE_SEGMENTS);
				
				tris.Add(offset + a);			
				tris.Add(offset  + a - 1);
				tris.Add(offset + a + TUBE_SEGMENTS - 1);
			}

			offset = offset + TUBE_SEGMENTS;
		}
		
		// CAP 2
		tris.Add(offset);
		tris.Add(offset + TUBE_SEGMENTS - 1);
		tris.Add(offset+TUBE_SEGMENTS);
		
		// offset now starts the last cap ring, and offset+S is the end tip, which is the final
		// vertex.
		for(int i=1;i<TUBE_SEGMENTS;i++){
			tris.Add(offset+i);
			tris.Add(offset+i-1);
			tris.Add(offset+TUBE_SEGMENTS);
		}
		
		// UVS
		
//		Main texture file:
//		------- 256
//		| 	|				256
//		|	|
//		-------
//		
//		| 0.1 - 0.9 |
//		| 0.6 - 0.9 |
		
		uvs.Add(new Vector2(0.1f,0.75f));
		// U goes up and back within 0.1-0.9. With S=6 the step is 0.267, giving 0.1, 0.37, 0.63,
		// 0.9, 0.63, 0.37, so the wrap edge back to column 0 stays short.
		float horizontalStep = 1.6f/TUBE_SEGMENTS;
		// V rises one step per ring from 0.6; the divisor P+2*cap_size is larger than the ring
		// count, so V stays under 0.9.
		float verticalStep = (0.3f)/(points.Length+cap_size*2);
		int verticalLocal = 0;
		
		//cap one
		for(int cap_side=1;cap_side<TUBE_CAP_SEGMENTS;cap_side++){
			verticalLocal++;	
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				uvs.Add(new Vector2((0.1f + (horizontalStep*i) >= 0.9f) ? (0.9f - ((horizontalStep*i) - 0.8f)) : 0.1f + (horizontalStep*i), 0.6f + verticalStep*verticalLocal));
			}
		}
		
		//any normal position
		for(uint i=0; i < points.Length; ++i){
			verticalLocal++;	
			for(uint j=0;j<TUBE_SEGMENTS;j++){
				uvs.Add(new Vector2((0.1f + (horizontalStep*j) >= 0.9f) ? (0.9f - ((horizontalStep*j) - 0.8f)) : 0.1f + (horizontalStep*j), 0.6f + verticalStep*verticalLocal));
			}
		}
		
		//cap two
		for(int cap_side=0;cap_side<TUBE_CAP_SEGMENTS-1;cap_side++){
			verticalLocal++;	
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				uvs.Add(new Vector2((0.1f + (horizontalStep*i) >= 0.9f) ? (0.9f - ((horizontalStep*i) - 0.8f)) : 0.1f + (horizontalStep*i), 0.6f + verticalStep*verticalLocal));
			}
		}
		uvs.Add(new Vector2(0.9f,0.75f));
		
		print("main done");
	}
	
 	/// <summary>
 	/// Uses the same layout as MakeInner at OUTLINE_DIAMETER, appended after the inner vertices.
 	/// Every triangle's winding is reversed, and the UVs use the 0.1-0.4 band.
 	/// </summary>
 	private void MakeOutline() {
		//Add vertices
		print("outlineTube Start");
		
		// Index base for every triangle below; it equals the inner tube's vertex count.
		int offset = verts.Length();
		//////// CAP 1 /////////////
		
		trans.position = points[0];
		trans.rotation = Quaternion.LookRotation(points[0] - points[1]);
		trans.Translate(new Vector3(0,0, OUTLINE_DIAMETER*0.73f));
	
		verts.Add(new Vector3(trans.position.x,trans.position.y,trans.position.z));
		
		for(int cap_side=1;cap_side<TUBE_CAP_SEGMENTS;cap_side++){
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				trans.position = points[0];
				trans.Translate(new Vector3(Mathf.Cos(Mathf.PI * 2 / TUBE_SEGMENTS * i) * (OUTLINE_DIAMETER/TUBE_CAP_SEGMENTS*cap_side), Mathf.Sin(Mathf.PI * 2 / TUBE_SEGMENTS * i) * (OUTLINE_DIAMETER/TUBE_CAP_SEGMENTS*cap_side), Mathf.Sqrt(2-Mathf.Pow((cap_side+1f)/(TUBE_CAP_SEGMENTS-TUBE_CAP_FIX),2))*OUTLINE_DIAMETER/2));						
				verts.Add(new Vector3(trans.position.x,trans.position.y,trans.position.z));
				
				
			}
		}
		
		//////// BODY/////////////
		
		for(uint j = 0; j < points.Length; ++j) {
			trans.position = points[j];
			if(j > 0) {
				trans.rotation = Quaternion.LookRotation(points[j-1] - points[j]);
			} else {
				trans.rotation = Quaternion.LookRotation(points[j] - points[j+1]);
			}
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				trans.position = points[j];
				trans.Translate(new Vector3(Mathf.Cos(Mathf.PI * 2 / TUBE_SEGMENTS * i) * OUTLINE_DIAMETER, Mathf.Sin(Mathf.PI * 2 / TUBE_SEGMENTS * i) * OUTLINE_DIAMETER, 0));	
				verts.Add(new Vector3(trans.position.x,trans.position.y,trans.position.z));
				
				
			}
		}
		
		//////// CAP 2 /////////////
		
		trans.position = points[points.Length-1];
		trans.rotation = Quaternion.LookRotation(points[points.Length-2] - points[points.Length-1]);
		for(int i = TUBE_CAP_SEGMENTS-1; i >= 1; --i) {
			for(uint j = 0; j < TUBE_SEGMENTS; ++j) {
				trans.position = points[points.Length-1];
				trans.Translate(new Vector3(Mathf.Cos(Mathf.PI * 2 / TUBE_SEGMENTS * j) * (OUTLINE_DIAMETER/TUBE_CAP_SEGMENTS*i), Mathf.Sin(Mathf.PI * 2 / TUBE_SEGMENTS * j) * (OUTLINE_DIAMETER/TUBE_CAP_SEGMENTS*i), -Mathf.Sqrt(2-Mathf.Pow((i+1f)/(TUBE_CAP_SEGMENTS-TUBE_CAP_FIX),2))*OUTLINE_DIAMETER/2));
				verts.Add(new Vector3(trans.position.x,trans.position.y,trans.position.z));
				
				
			}
		}
		trans.position = points[points.Length-1];
		trans.Translate(new Vector3(0,0,-OUTLINE_DIAMETER*0.73f));
		verts.Add(new Vector3(trans.position.x,trans.position.y,trans.position.z));
		
		
		//////// TRIANGLES /////////////
		tris.Add(offset);
		tris.Add(offset + 1);
		tris.Add(offset + TUBE_SEGMENTS);
		
		
		// Reversed fan: the inner (0, i, i+1) becomes (tip, i+1, i).
		for(int i=1;i<TUBE_SEGMENTS;i++){
			
			tris.Add(offset);
			tris.Add(offset+i+1);
			tris.Add(offset+i);
		}
		// Step past the tip to the first ring, matching offset = 1 in MakeInner.
		offset++;
		for(int i=0;i<points.Length+TUBE_CAP_SEGMENTS+TUBE_CAP_SEGMENTS-3;i++){
			tris.Add(offset);
			tris.Add(offset+TUBE_SEGMENTS);
			tris.Add(offset + TUBE_SEGMENTS + TUBE_SEGMENTS - 1);
			
			tris.Add(offset);			
			tris.Add(offset + TUBE_SEGMENTS + TUBE_SEGMENTS - 1);
			tris.Add(offset + TUBE_SEGMENTS - 1);				
			for(int a=1;a<TUBE_SEGMENTS;a++) {
				tris.Add(offset+a);
				tris.Add(offset+a+TUBE_SEGMENTS);
				tris.Add(offset +a + TUBE_SEGMENTS -1 );
				
				tris.Add(offset+a);			
				tris.Add(offset + a + TUBE_SEGMENTS - 1);
				tris.Add(offset - 1 +a);	
			}

			offset = offset+TUBE_SEGMENTS;
		}
		tris.Add(offset);
		tris.Add(offset+TUBE_SEGMENTS);
		tris.Add(offset + TUBE_SEGMENTS - 1);
		
		for(int i=1;i<TUBE_SEGMENTS;i++){
			tris.Add(offset+i);
			tris.Add(offset+TUBE_SEGMENTS);
			tris.Add(offset+i-1);
		}
		
		// UVS
		
//		Main texture file:
//		
//		0.0 -------- 1.0
//		
//		| 0.1 - 0.9 |
//		| 0.1 - 0.4 |
		
		uvs.Add(new Vector2(0.1f,0.1f));
		float horizontalStep = 1.6f/TUBE_SEGMENTS;
		float verticalStep = (0.3f)/(points.Length+cap_size*2);
		int verticalLocal = 0;
		
		//cap one
		for(int cap_side=1;cap_side<TUBE_CAP_SEGMENTS;cap_side++){
			verticalLocal++;	
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				uvs.Add(new Vector2((0.1f + (horizontalStep*i) >= 0.9f) ? (0.9f - ((horizontalStep*i) - 0.8f)) : 0.1f + (horizontalStep*i), 0.1f + verticalStep*verticalLocal));
			}
		}
		
		//any normal position
		for(uint i=0; i < points.Length; ++i){
			verticalLocal++;	
			for(uint j=0;j<TUBE_SEGMENTS;j++){
				uvs.Add(new Vector2((0.1f + (horizontalStep*j) >= 0.9f) ? (0.9f - ((horizontalStep*j) - 0.8f)) : 0.1f + (horizontalStep*j), 0.1f + verticalStep*verticalLocal));
			}
		}
		
		//cap two
		for(int cap_side=0;cap_side<TUBE_CAP_SEGMENTS-1;cap_side++){
			verticalLocal++;	
			for(uint i = 0; i < TUBE_SEGMENTS; ++i) {
				uvs.Add(new Vector2((0.1f + (horizontalStep*i) >= 0.9f) ? (0.9f - ((horizontalStep*i) - 0.8f)) : 0.1f + (horizontalStep*i), 0.1f + verticalStep*verticalLocal));
			}
		}
		
		uvs.Add(new Vector2(0.9f,0.1f));
		
		print("outline done");
	}
	
	 
	/// <summary>
	/// Removes the helper object created in ConstructIndicator.
	/// </summary>
	void OnDestroy() {
		if(trans != null)
			Destroy(trans.gameObject);
	}
	
	/// <summary>
	/// Draws red path segments with a 0.2-unit tick along each segment's local down, then vertex
	/// spheres, with vertices 0-4 recoloured. Once verts exists it needs at least five entries.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		
		if(points != null) {
			for(int i=1;i<points.Length;i++){
				Gizmos.DrawLine(points[i-1], points[i]);
				Gizmos.DrawSphere(points[i], 0.02f);
				trans.position = points[i-1];
				trans.rotation = Quaternion.LookRotation(points[i-1] - points[i]);
				trans.Rotate(new Vector3(0,0,0));
				trans.Translate(new Vector3(0,-0.2f,0));
				Gizmos.DrawLine(points[i-1], trans.position);
			}
		}
		if(verts != null) {
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(verts.Get(0), 0.01f);
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(verts.Get(1), 0.01f);
			Gizmos.color = Color.green;
			for(int i=2;i<verts.Length();i++){
				Gizmos.DrawSphere(verts.Get(i), 0.01f);
			}
			Gizmos.color = Color.white;
			Gizmos.DrawSphere(verts.Get(2), 0.01f);
			Gizmos.color = Color.black;
			Gizmos.DrawSphere(verts.Get(3), 0.01f);
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(verts.Get(4), 0.01f);
		}
	}
}
