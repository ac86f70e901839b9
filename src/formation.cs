using UnityEngine;

public class formation : MonoBehaviour {
	/// <summary>
	/// Node transforms are set in the Inspector; this class has no logic of its own.
	/// </summary>
	public Transform[] nodes;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
