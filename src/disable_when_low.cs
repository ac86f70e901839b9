using UnityEngine;

public class disable_when_low : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Checked only in Start, so a later change of quality does not bring the object back.
		if(CommonScript.Instance.camScript.LOW_QUALITY){
			gameObject.SetActive(false);
		}
	}
}
