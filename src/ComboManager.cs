/*
 * Counts consecutive hits through addCombo and resets the count after more than 2 scaled seconds
 * without a hit. At 20, 30, 40 and 50 hits it plays a random clip from that milestone's band and
 * calls addExpLight 1, 2, 2 or 3 times.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour {
	private static ComboManager instance;
	private int combo;
	private string[] soundNames={"great","excellent","outstanding","fantastic","unbelievable","wicked","extreme","insane","eternal","infernal"};
	private int[] comboLevel={20,30,40,50};
	private float comboDuration = 0;

	private CommonScript _cmn;
	public AudioClip[] soundClip;

	private float scaledDelta;

	// Use this for initialization
	void Awake () {
		instance=this;
		_cmn = CommonScript.Instance;
	}
	
	/// <summary>
	/// Falls back to the object named "Common" if Awake hasn't set the instance yet.
	/// </summary>
	public static ComboManager Instance {
		get {
			if (instance == null){
				instance=GameObject.Find("Common").GetComponent<ComboManager>();
			}
			return instance;
		}
	}
	// Update is called once per frame
	void Update () {
		// Scaling by playerTimeScale makes the 2-second combo window follow player time.
		scaledDelta = Time.deltaTime * _cmn.playerTimeScale;

		comboDuration += scaledDelta;
		if (comboDuration > 2) {
			combo=0;
		}
	}
	public void addCombo(){
		combo++;
		comboDuration = 0;
		// These are equality checks, so each milestone fires once per combo run, and nothing fires
		// past 50.
		if (combo == comboLevel [0]) {
			// The integer Random.Range excludes its max, so this picks index 0 or 1. The later
			// bands are 2–3, 4–6 and 7–9, which means soundClip needs at least 10 clips.
			_cmn.playSound (soundClip [Random.Range (0, 2)],1);
			_cmn.addExpLight();
		} else if (combo == comboLevel [1]) {
			_cmn.playSound (soundClip [Random.Range (2, 4)],1);
			_cmn.addExpLight();
			_cmn.addExpLight();
		} else if (combo == comboLevel [2]) {
			_cmn.playSound (soundClip [Random.Range (4, 7)],1);
			_cmn.addExpLight();
			_cmn.addExpLight();
		} else if (combo == comboLevel [3]) {
			_cmn.playSound (soundClip [Random.Range (7, 10)],1);
			_cmn.addExpLight();
			_cmn.addExpLight();
			_cmn.addExpLight();
		}
		
	}
	
}
