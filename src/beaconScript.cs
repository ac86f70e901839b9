/*
 * Blinks the child named "light" in bursts once startDelay has run out, timing every phase with
 * the scaled delta. Each burst has blinkCount on-phases lasting active. Between them the light
 * stays off for blinkPause, and after the last one for pause.
 */
using UnityEngine;

public class beaconScript : MonoBehaviour {

    public float pause = 1;
    public float active = 1;
    public float blinkPause = 1;

    public int blinkCount = 2;
    public float startDelay;

    private float duration;
    private bool isActive = true;

    private int blinks = 0;

    private GameObject light;

    private CommonScript _cmn;

	// Use this for initialization
	void Awake () {
        light = transform.Find("light").gameObject;
        light.SetActive(false);
        isActive = true;

        _cmn = CommonScript.Instance;
	}
	
    void Update() {
        if (startDelay > 0) { startDelay -= _cmn.scaledDelta; }
        else {
            duration += _cmn.scaledDelta;

            // Each end of an on-phase counts one blink and restarts the timer for the off-phase
            // that follows.
            if (isActive && duration > active) {
                blinks++;
                if (light) { light.SetActive(false); }
                isActive = false;
                duration = 0;

                // Resetting the counter sends the next wait through the pause branch instead of
                // blinkPause. For example, with blinkCount 2 the sequence is on, off for
                // blinkPause, on, then off for pause.
                if (blinks >= blinkCount) {
                    blinks = 0;
                }
            }
            else if (blinks == 0 && duration > pause) {
                if (light) { light.SetActive(true); }
                isActive = true;
                duration = 0;
            }
                //blinking lights
            else if (blinks > 0 && duration > blinkPause) {
                if (light) { light.SetActive(true); }
                isActive = true;
                duration = 0;
            }
        }
    }
}
