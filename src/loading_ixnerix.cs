using UnityEngine;

/// <summary>
/// The loading overlay shown across a scene change: createScreen puts the "prefabs/ui/loading"
/// view up and keeps it through the load, doAnim moves it each frame, and once the next scene is
/// in it goes and tells X.
/// </summary>
public class loading_ixnerix : MonoBehaviour {

	private tk2dTextMesh loadingText;

	public static loading_ixnerix createScreen() {
		GameObject screen = Instantiate(Resources.Load("prefabs/ui/loading")) as GameObject;
		DontDestroyOnLoad(screen);
		return screen.GetComponent<loading_ixnerix>();
	}

	void Awake() {
		loadingText = transform.FindChild("loading_txt").GetComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// Pulses the LOADING text.
	/// </summary>
	public void doAnim() {
		GetComponent<loading>().progress++;
		Color c = loadingText.color;
		loadingText.color = new Color(c.r, c.g, c.b, 0.5f + Mathf.PingPong(Time.realtimeSinceStartup, 0.5f));
	}

	void OnLevelWasLoaded(int level) {
		X.destroyLoading();
		Destroy(gameObject);
	}
}
