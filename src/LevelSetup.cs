using UnityEngine;

/// <summary>
/// Holds per-level settings read by other scripts; it has no behaviour of its own.
/// </summary>
public class LevelSetup : MonoBehaviour {


	public bool alarmLight = false;
	public Color[] fogColor;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
							
	}
}
