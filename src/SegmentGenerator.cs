using UnityEngine;

/// <summary>
/// Builds the level: in Start it places the segment of X.i.Level (prefabLevel) at its own position,
/// then moves it toward -z at CommonScript.speed, as the waves move themselves, so its waves,
/// targets and markers reach the camera in turn; setSpeed(0) stops it, and so does stopped game
/// time. Per level of the cycle: levelOrder the segment, levelMusic the index of Common's
/// AudioSource holding its music. Per level below 20: levelEndDialog the story dialog at its end
/// (0 for none).
/// </summary>
public class SegmentGenerator : MonoBehaviour {

	public GameObject[] segments;
	public int[] levelOrder;
	public int[] levelMusic;
	public int[] levelEndDialog;

	[HideInInspector]
	public int prefabLevel;

	private CommonScript _cmn;
	private Transform level;

	void Awake() {
		_cmn = CommonScript.Instance;
		prefabLevel = levelOrder[X.i.Level % levelOrder.Length];
	}

	void Start() {
		GameObject segment = Instantiate(segments[prefabLevel], transform.position, Quaternion.identity) as GameObject;
		level = segment.transform;

		// The asteroid pools are built only for a segment that has a field.
		_cmn.asteroidGenerator = segment.GetComponentInChildren<AsteroidGenerator>();
		if (_cmn.asteroidGenerator != null) {
			Pool.Instance.preinstantiateAsteroids();
		}
		if (segment.GetComponentInChildren<AsteroidParallaxGenerator>() != null) {
			Pool.Instance.preinstantiateSmallAsteroids();
		}
	}

	void Update() {
		level.Translate(0, 0, -scrollStep(_cmn), Space.World);
	}

	/// <summary>
	/// How far the level moves this frame: CommonScript.speed scaled by game time and by
	/// Time.timeScale, which the pause lowers, so the level slows as the rest does.
	/// </summary>
	public static float scrollStep(CommonScript common) {
		return common.speed * common.gameTimeScale * Time.timeScale;
	}
}
