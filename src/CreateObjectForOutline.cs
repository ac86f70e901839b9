using UnityEngine;

/// <summary>
/// Gives a ship part its outline: a child named OUTLINE_OBJ_NAME drawing the part's mesh in the
/// outline colour, which the shop shows, hides and pulses.
/// </summary>
public class CreateObjectForOutline : MonoBehaviour {

	public static string OUTLINE_OBJ_NAME = "outline_obj";
	public static Color outlineColor = new Color(0.3f, 0.8f, 1f, 0.1f);

	/// <summary>
	/// Draws the outline's back faces as well (culling off).
	/// </summary>
	public bool doubleSidedOutline;

	public void create() {
		GameObject outline = new GameObject(OUTLINE_OBJ_NAME);
		outline.transform.parent = transform;
		outline.transform.localPosition = Vector3.zero;
		outline.transform.localRotation = Quaternion.identity;
		outline.transform.localScale = Vector3.one;

		MeshFilter partMesh = GetComponent<MeshFilter>();
		outline.AddComponent<MeshFilter>().sharedMesh = partMesh != null ? partMesh.sharedMesh : null;

		MeshRenderer outlineRenderer = outline.AddComponent<MeshRenderer>();
		outlineRenderer.material = new Material(Shader.Find("Outlined/Silhouette Only"));
		outlineRenderer.material.SetColor("_Color", outlineColor);
		if (doubleSidedOutline) {
			outlineRenderer.material.SetFloat("_Cull", 0);
		}
	}
}
