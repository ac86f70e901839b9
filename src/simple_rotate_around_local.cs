using UnityEngine;

public class simple_rotate_around_local : MonoBehaviour {

	public float rotationSpeed =  0.007f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Adds rotationSpeed degrees about local Z every frame, not scaled by Time.deltaTime, so
		// the spin rate follows the frame rate.
		gameObject.transform.Rotate(new Vector3(0, 0, rotationSpeed));
		}
}
