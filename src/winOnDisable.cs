using UnityEngine;

public class winOnDisable : MonoBehaviour {

	private int disables  = 0;
	public int disablesCount = 2;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDisable() {
		disables++;
		// The round ends only on exactly the disablesCount-th disable. Any later disables do
		// nothing.
		if (disables == disablesCount) {
			CommonScript.Instance.EndRound();
		}
	}
}
