using UnityEngine;

public class alarmLight : MonoBehaviour {

    private Transform _transform;

	// Use this for initialization
	void Start () {
        _transform = transform;
	}

	// Update is called once per frame
    void Update() {
        // Spins at 300 degrees per second, scaled by game time scale, so it stops while the game
        // is frozen.
        _transform.Rotate(0, 300 * CommonScript.Instance.gameTimeScale * Time.deltaTime, 0);
    }
}
