/*
 * Pulls a coin across the x/z plane toward the player while both axis gaps are under 3000 units.
 * The coin deactivates itself once both gaps fall under 400.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {
	private Vector2 screenPos;
	private float distance = 3000;
	private float Applydistance = 400;
	private float speed = 0.02f;
	private Vector2 startPos;
	private GameObject player;
	private bool active=false;
	private float animationTime=0;
	private Transform _Transform;
	private Transform _playerTransform;
	private CommonScript _cmn;
	private float scaledDelta;
	private float deltaX;
	private float deltaY;

	// Use this for initialization
	void Awake () {

		// Awake reads CommonScript.Instance.player, so that player must already be set.
		_cmn = CommonScript.Instance;
		_Transform = transform;
		
		player = _cmn.player;
		_playerTransform = player.transform;
	}
	// Update is called once per frame
	void Update () {
		scaledDelta = _cmn.scaledDelta;
		deltaX = Mathf.Abs (_playerTransform.position.x - _Transform.position.x);
		deltaY = Mathf.Abs (_playerTransform.transform.position.z - _Transform.position.z);
		if (deltaX < distance && deltaY < distance) {
			if (!active) {
				active=true;
			}
			// The Lerp fraction grows each frame. For example, a scaledDelta of 1 adds 0.02 per
			// frame, so the coin moves slowly at first and then speeds up.
			animationTime += scaledDelta*speed;
			_Transform.position = new Vector3 (
				Mathf.Lerp (_Transform.position.x, _playerTransform.position.x, animationTime),
				transform.position.y,
				Mathf.Lerp (_Transform.position.z, _playerTransform.position.z, animationTime));
			
			
			if (deltaX < Applydistance && deltaY < Applydistance) {
				gameObject.SetActive(false);
			}
		} else {
			// Leaving range resets the fraction, so a later pull starts slowly again.
			animationTime = 0;
			active=false;
		}
	}
}
