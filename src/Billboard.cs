using UnityEngine;

public class Billboard : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Passing -Vector3.up turns the object upside down while it faces the camera.
		transform.LookAt(Camera.main.transform.position, -Vector3.up);
	}
}
