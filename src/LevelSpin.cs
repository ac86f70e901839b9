using UnityEngine;

public class LevelSpin : MonoBehaviour {

	public float angle;
	Transform _Transform;
	// Use this for initialization
	void Start () {
		_Transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Spins about local Z at angle degrees per second, scaled by the game time scale.
		_Transform.Rotate( 0, 0, angle * Time.deltaTime * CommonScript.Instance.gameTimeScale);

	}
}
