using UnityEngine;

public class PlayOnKeyPress : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Requires an Animation component on this object.
		if(Input.GetKeyDown("space")){

			gameObject.GetComponent<Animation>().Play();

		}
	}
}
