using UnityEngine;

/// <summary>
/// Makes its object ride the scrolling level, moving with it toward -z as SegmentGenerator moves it.
/// </summary>
public class cityScript : MonoBehaviour {

	private CommonScript _cmn;

	void Awake() {
		_cmn = CommonScript.Instance;
	}

	void Update() {
		transform.Translate(0, 0, -SegmentGenerator.scrollStep(_cmn), Space.World);
	}
}
