// Stand-in for the engine's renderers, materials, shaders, textures, meshes, lights, particle systems,
// line and trail renderers and GUITexture: nothing is drawn; each keeps the values the code sets and reads back.
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// Only stores and returns the values set on it; nothing is drawn, loaded or simulated.
/// </summary>
public class Shader : Object {
	/// <summary>
	/// Gives a new shader for any name, whereas Unity returns null when no shader has that name.
	/// </summary>
	public static Shader Find(string name) { return new Shader { name = name }; }
}

public class Texture : Object {
	public int width, height;
}
public class Texture2D : Texture {}

public class Material : Object {
	public Shader shader;
	readonly Dictionary<string, object> properties = new Dictionary<string, object>();
	public Material(Shader shader) { this.shader = shader; }
	public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }
	public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	public void SetColor(string property, Color c) { properties[property] = c; }
	public Color GetColor(string property) { object v; return properties.TryGetValue(property, out v) ? (Color)v : Color.white; }
	public void SetFloat(string property, float f) { properties[property] = f; }
	public float GetFloat(string property) { object v; return properties.TryGetValue(property, out v) ? (float)v : 0; }
	public void SetTexture(string property, Texture t) { properties[property] = t; }
	public void SetTextureOffset(string property, Vector2 offset) { properties[property + "_ST"] = offset; }
}

public class Renderer : Component {
	public bool enabled = true;
	public Material sharedMaterial;
	public Material[] sharedMaterials = new Material[0];
	bool ownMaterials;

	/// <summary>As in the engine, the first use of material(s) gives this renderer its own copies.</summary>
	public Material[] materials {
		get {
			if (!ownMaterials) {
				ownMaterials = true;
				if (sharedMaterials.Length == 0 && sharedMaterial != null) sharedMaterials = new Material[] { sharedMaterial };
				sharedMaterials = System.Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
				sharedMaterial = sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			}
			return sharedMaterials;
		}
		set { sharedMaterials = value; sharedMaterial = value.Length > 0 ? value[0] : null; ownMaterials = true; }
	}
	public Material material {
		get {
			if (materials.Length == 0) materials = new Material[] { new Material(Shader.Find("Diffuse")) };
			return materials[0];
		}
		set { materials = new Material[] { value }; }
	}
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	/// <summary>A unit cube around the object, scaled as it is.</summary>
	public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
}
public class MeshRenderer : Renderer {}

public class LineRenderer : Renderer {
	public bool useWorldSpace = true;
	internal Vector3[] positions = new Vector3[2];
	internal float startWidth, endWidth;
	public void SetVertexCount(int n) { System.Array.Resize(ref positions, n); }
	public void SetPosition(int i, Vector3 p) { positions[i] = p; }
	public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
}
public class TrailRenderer : Renderer {
	public float time = 5;
}

public class Mesh : Object {
	public Vector3[] normals = new Vector3[0];
	public int subMeshCount = 1;
	readonly List<int[]> triangles = new List<int[]>();
	public int[] GetTriangles(int sub) { return sub < triangles.Count ? triangles[sub] : new int[0]; }
	public void SetTriangles(int[] t, int sub) { while (triangles.Count <= sub) triangles.Add(new int[0]); triangles[sub] = t; }
	/// <summary>
	/// These four do nothing here, so a combined mesh stays empty, whereas Unity fills it from the
	/// instances.
	/// </summary>
	public void CombineMeshes(CombineInstance[] combine) {}
	public void RecalculateNormals() {}
	public void RecalculateBounds() {}
	public void Optimize() {}
}
public struct CombineInstance {
	public Mesh mesh;
	public Matrix4x4 transform;
}
public class MeshFilter : Component {
	public Mesh sharedMesh;
	public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
}

public class Light : Behaviour {
	public Color color = Color.white;
	public float intensity = 1;
}

public class ParticleSystem : Component {
	public float emissionRate = 10, playbackSpeed = 1, startSpeed = 5, time;
	public Color startColor = Color.white;
	public bool isPlaying { get; private set; }
	public void Play() { isPlaying = true; }
	public void Clear() { time = 0; }
	public void Emit(int count) {}
}
public class ParticleEmitter : Component {
	public bool emit;
}

public class GUITexture : Behaviour {
	public Texture texture;
	public Color color = new Color(0.5f, 0.5f, 0.5f, 1);
	public Rect pixelInset;
}
}
