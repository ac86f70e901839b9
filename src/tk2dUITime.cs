/*
 * Gives the UI a frame delta that ignores Time.timeScale, so the UI keeps moving while the game is
 * paused.
 */
using UnityEngine;

public static class tk2dUITime
{
	private static double lastRealTime = 0;
	private static float _deltaTime = 1.0f/60.0f;
	public static float deltaTime { get { return _deltaTime; } }
	
	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update() {
		float rts = Time.realtimeSinceStartup;
		// When paused, real time between calls is used, capped at 1/15. Otherwise dividing by
		// timeScale undoes the scaling, so 0.01 / 0.5 gives 0.02.
		if (Time.timeScale < 0.001f) {
			// timeScale 0 protection
			// 1/15 is the largest deltaTime can get
			_deltaTime = Mathf.Min(1.0f/15.0f, (float)(rts - lastRealTime));
		}
		else {
			// correct deltaTime for timeScale
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = rts;
	}
}
