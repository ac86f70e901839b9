using UnityEngine;

/// <summary>
/// Turns its object by rotation, in degrees per second of game time.
/// </summary>
public class Rotate : MonoBehaviour {

	public Vector3 rotation;

	void Update() {
		transform.Rotate(rotation * CommonScript.Instance.scaledDelta);
	}
}
