using UnityEngine;

/// <summary>
/// An explosion of the enemy and debris pools: each time it is enabled it plays for its length at
/// the size the pool gave it, then switches itself off, which frees its pool slot.
/// </summary>
public class HTExplosion : MonoBehaviour, Explosion {

	public float length = 1.0f;

	private Vector3 size = Vector3.one;
	private float time;

	void OnEnable() {
		time = 0;
		transform.localScale = size;
	}

	void Update() {
		time += Time.deltaTime;
		if (time >= length) {
			gameObject.SetActive(false);
		}
	}

	public void setSize(Vector3 _size) {
		size = _size;
		transform.localScale = size;
	}

	public Vector3 getSize() {
		return size;
	}
}
