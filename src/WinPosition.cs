/*
 * Ends the round once, on the first frame the main camera passes this object's z.
 */
using UnityEngine;

public class WinPosition : MonoBehaviour {

	private bool update = true;
	
	// Use this for initialization
	void Start () {
	
	}

	void Update () {

		if(update){
			if(Camera.main.transform.position.z > transform.position.z) {
				CommonScript.Instance.EndRound();
				update = false;
			}
		}
	}
}
