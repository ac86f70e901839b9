using UnityEngine;

/// <summary>
/// The circle that expands over a rank icon in the shop's UI, seen through mainCam: it grows from
/// nothing to size over its duration each time it is enabled, then switches itself off.
/// </summary>
public class HTExplosion_UI : MonoBehaviour {

	public tk2dCamera mainCam;
	public Vector3 size;
	public float duration = 0.5f;

	private float time;

	void OnEnable() {
		time = 0;
		transform.localScale = Vector3.zero;
	}

	void Update() {
		time += Time.deltaTime;
		transform.localScale = Vector3.Lerp(Vector3.zero, size, time / duration);
		if (time >= duration) {
			gameObject.SetActive(false);
		}
	}
}
