using UnityEngine;

public class Face_to_Camera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Needs a camera tagged MainCamera. The object re-aims every frame as that camera moves.
	    transform.LookAt(Camera.main.transform.position, Vector3.up);
	}
}
