// Stand-in for Unity's camera, physics queries and the state-only parts (rendering, meshes, sound,
// animation, particles, gizmos): nothing is drawn or played, the state is kept for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// Perspective camera looking down its local +Z, screen origin bottom left.
	public class Camera : Behaviour {
		public float fieldOfView = 60f;

		public static Camera main {
			get {
				foreach (GameObject go in Host.Live()) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.active && c.enabled && go.tag == "MainCamera") return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float TanHalf { get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		Vector3 LocalDirection(Vector3 screen) {
			float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
			return new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
		}
		public Ray ScreenPointToRay(Vector3 screen) {
			return new Ray(transform.position, transform.rotation * LocalDirection(screen));
		}
		public Vector3 ScreenToWorldPoint(Vector3 screen) {
			return transform.position + transform.rotation * (LocalDirection(screen) * screen.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 world) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(0, 0, 0);
			float nx = local.x / (local.z * TanHalf * Aspect), ny = local.y / (local.z * TanHalf);
			return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, local.z);
		}
	}

	public class Collider : Component {
		[NonSerialized] bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// An origin inside the box gives a hit at distance 0 because tMin stays 0, unlike Unity,
		/// whose raycasts miss colliders they start inside.
		/// </summary>
		internal override bool Raycast(Ray ray, out float distance) {
			distance = 0;
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			float tMin = 0, tMax = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float lo = center[i] - size[i] / 2, hi = center[i] + size[i] / 2;
				if (Mathf.Abs(d[i]) < 1e-9f) {
					if (o[i] < lo || o[i] > hi) return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tMin = Math.Max(tMin, t1); tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			distance = Vector3.Distance(ray.origin, transform.localToWorldMatrix.MultiplyPoint(o + d * tMin));
			return true;
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;

		/// <summary>
		/// Back faces count as hits here, unlike Unity, whose raycasts by default skip the back
		/// faces of mesh colliders.
		/// </summary>
		internal override bool Raycast(Ray ray, out float distance) {
			distance = float.MaxValue;
			if (sharedMesh == null) return false;
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3[] v = sharedMesh.vertices;
			int[] t = sharedMesh.triangles;
			bool hit = false;
			for (int i = 0; i + 2 < t.Length; i += 3) {
				if (Triangle(ray, m.MultiplyPoint(v[t[i]]), m.MultiplyPoint(v[t[i + 1]]), m.MultiplyPoint(v[t[i + 2]]), out float d) && d < distance) {
					distance = d; hit = true;
				}
			}
			return hit;
		}
		// Möller–Trumbore, both faces
		static bool Triangle(Ray r, Vector3 a, Vector3 b, Vector3 c, out float t) {
			t = 0;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(r.direction, e2);
			float det = Vector3.Dot(e1, p);
			if (Mathf.Abs(det) < 1e-9f) return false;
			Vector3 s = r.origin - a;
			float u = Vector3.Dot(s, p) / det;
			if (u < 0 || u > 1) return false;
			Vector3 q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(r.direction, q) / det;
			if (v < 0 || u + v > 1) return false;
			t = Vector3.Dot(e2, q) / det;
			return t >= 0;
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (GameObject go in Host.Live()) {
				if (!go.active || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components) {
					if (c is Collider col && col.enabled && col.Raycast(ray, out float d) && d <= best) {
						best = d; found = true;
						hit = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) };
					}
				}
			}
			return found;
		}
	}

	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
	}

	public class Renderer : Component {
		[NonSerialized] bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Vector3[] normals = new Vector3[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0]; }
		/// <summary>
		/// Normals become zero vectors, and RecalculateBounds and Optimize do nothing in this stub,
		/// unlike Unity, which computes normals and bounds.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void RecalculateBounds() { }
		public void Optimize() { }
		/// Joins the meshes, each moved by its matrix.
		public void CombineMeshes(CombineInstance[] combine) {
			var v = new List<Vector3>();
			var t = new List<int>();
			foreach (CombineInstance ci in combine) {
				if (ci.mesh == null) continue;
				int offset = v.Count;
				foreach (Vector3 p in ci.mesh.vertices) v.Add(ci.transform.MultiplyPoint(p));
				foreach (int i in ci.mesh.triangles) t.Add(i + offset);
			}
			// Only positions and triangles are joined, and uv, colors and normals keep their old
			// values, unlike Unity, which combines them too.
			vertices = v.ToArray();
			triangles = t.ToArray();
		}
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		/// Unity gives each filter its own copy of the shared mesh on first use.
		public Mesh mesh {
			get {
				if (sharedMesh == null || !ownMesh) {
					var m = new Mesh { name = sharedMesh != null ? sharedMesh.name : "mesh" };
					// Only vertices and triangles are copied, unlike Unity, which copies the whole
					// mesh, and the copy shares these arrays with the shared mesh.
					if (sharedMesh != null) { m.vertices = sharedMesh.vertices; m.triangles = sharedMesh.triangles; }
					sharedMesh = m;
					ownMesh = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; ownMesh = true; }
		}
		[NonSerialized] bool ownMesh;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; time = 0; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// PlayOneShot does nothing, and Play never advances time, unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volume) { }
	}

	public class AnimationClip : Object { }

	public class Animation : Behaviour {
		public AnimationClip clip;
		[NonSerialized] string playing;
		public bool isPlaying { get { return playing != null; } }
		/// <summary>
		/// Play returns true even with no clip, unlike Unity, which returns false when there is
		/// nothing to play.
		/// </summary>
		public bool Play() { playing = clip != null ? clip.name : "default"; return true; }
		public bool Play(string name) { playing = name; return true; }
		public void Stop() { playing = null; }
		public void Rewind() { }
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
			public float size;
			public Color32 color;
		}
		public float playbackSpeed = 1f;
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }
		public void Emit(int count) { particleCount += count; }
		public void Play() { isPlaying = true; }
		public void SetParticles(Particle[] p, int size) { particleCount = size; }
	}

	/// Unity 3's legacy particle emitter.
	public class ParticleEmitter : Component {
		public int particleCount { get; private set; }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { particleCount++; }
		public void ClearParticles() { particleCount = 0; }
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawCube(Vector3 c, Vector3 s) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
	}
}
