/*
 * Draws a cyan circle with this object's LineRenderer; its radius is the first child's local z
 * offset, so the circle traces that child's path around the object.
 */
using UnityEngine; 

public class DrawPlanetOrbit : MonoBehaviour {

	private LineRenderer lineRenderer;
	private float orbitalDistance;
	private float segments = 100;

	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetWidth(25f, 25f);
		lineRenderer.material.shader = Shader.Find("Diffuse");
		lineRenderer.material.SetColor("_Color", Color.cyan);
		// Local space keeps the circle attached to this object's transform.
		lineRenderer.useWorldSpace = false;
		lineRenderer.SetVertexCount((int)segments + 1);
	
		orbitalDistance = transform.GetChild(0).transform.localPosition.z;

		drawOrbitLines();
	}
	
	void Update () {
	}

	void drawOrbitLines() {
		
		float angle = 0;
		for (int i = 0; i < segments + 1; i++) {
			Vector2 vector =   new Vector2 ( Mathf.Sin (Mathf.Deg2Rad * angle) * orbitalDistance, Mathf.Cos (Mathf.Deg2Rad * angle) * orbitalDistance);
			// The point is (cos·r, 0, sin·r), so angle 0 gives (r,0,0); 101 points at 3.6° steps
			// end at 360°, closing the loop on the first point.
			lineRenderer.SetPosition(i, new Vector3(vector.y,0,vector.x ));
			angle += (360f/segments);
		}
		
	}




}
