using UnityEngine;

/// <summary>
/// Builds an inside-out copy of this mesh so the shield also shows from inside.
/// </summary>
public class reverse_normals : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		var container = new GameObject();
		var template = new GameObject();
		var copy = Instantiate( template, transform.position, transform.rotation ) as GameObject; // create object that will hold the mirrored mesh
		Destroy(template);
		// The copy has no parent yet, so this local scale equals the original's world scale.
		copy.transform.localScale = gameObject.transform.lossyScale; // get global scale of shield (to help with scaling)
		// Add components to copy
		copy.AddComponent<MeshRenderer>();
		copy.AddComponent<MeshFilter>();
		// get material from current object
		Material material = gameObject.GetComponent<MeshRenderer>().material;
		
		copy.GetComponent<MeshFilter>().mesh = gameObject.GetComponent<MeshFilter>().mesh; // get info about shape/mesh
		// set up material and draw on original object
		copy.GetComponent<MeshRenderer>().material = material;
		gameObject.GetComponent<MeshRenderer>().material = material;
		container.transform.position = transform.position; // move container so that it is centered on middle of object
		// The container takes the original's place in the hierarchy so the pair stays where the
		// shield was.
		container.transform.parent = transform.parent;
			
	    // Get the mesh.
	    MeshFilter filter = copy.GetComponent(typeof(MeshFilter)) as MeshFilter;
	    if (filter != null)
	    {
	        Mesh mesh = filter.mesh;
			
	        // Normals need to be inverted to achieve a mirror image.
	        Vector3[] normals = mesh.normals;
	        // Flipping normals only fixes lighting; the triangle swap below also flips winding so
	        // culling shows the inner faces.
	        for (int i = 0; i < normals.Length; i++)
	            normals[i] = -normals[i];
	        mesh.normals = normals;
			
	        // Unity 3.x now supports different arrays per submesh (therefore the extra loop).
	        for (int m = 0; m < mesh.subMeshCount; m++)
	        {
	            int[] triangles = mesh.GetTriangles(m);
	            // Swapping the first two indices reverses a triangle, e.g. (0,1,2) becomes
	            // (1,0,2).
	            for (int i = 0; i < triangles.Length; i += 3)
	            {
	                int temp = triangles[i];
	                triangles[i] = triangles[i + 1];
	                triangles[i + 1] = temp;
	            }
	            mesh.SetTriangles(triangles, m);
	        }
	    }
		// Both copy and original end up under the container, sharing one material.
		copy.transform.parent = container.transform; 
		transform.parent = container.transform; // move object inside container
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
