/*
 * Plays the ship's Animation at random intervals. Awake starts a countdown, and Update plays the
 * clip once the countdown is below zero and nothing is playing. startAnimation turns the parent to
 * one of four preset rotations, and endAnimation restarts the countdown.
 */
using UnityEngine;

public class animatedRandomShip : MonoBehaviour {

    Vector3[] randomPositions;
    int currentPosition;

    public GameObject camera;

    float animationDelay;

	// Use this for initialization
    void Start() {

    }

    void Awake() {
        randomPositions = new Vector3[4];
        randomPositions[0] = Vector3.zero;
        randomPositions[1] = new Vector3(65, 0, 0);
        randomPositions[2] = new Vector3(0, 180, 0);
        randomPositions[3] = new Vector3(21, 320, 335);
        // Random.Range with int arguments excludes its maximum, so this delay is a whole number of
        // seconds from 10 to 24.
        animationDelay = Random.Range(10, 25);
    }

	// Update is called once per frame
	void Update () {
	
        if(animationDelay < 0 && !gameObject.GetComponent<Animation>().isPlaying) {
            gameObject.GetComponent<Animation>().Play();
            // After each play the delay is 20 to 34 seconds. endAnimation can replace it with a
            // value from 10 to 24.
            animationDelay = Random.Range(20, 35);
        } else {
            animationDelay -= Time.deltaTime;
        }
	}

    public void shake(float _intensity) {
        camera.GetComponent<menuMainScript>().shake(_intensity);
    }

    public void playSound() {

        gameObject.GetComponent<AudioSource>().Play();

    }

    public void startAnimation() {

        currentPosition = Random.Range(0, randomPositions.Length);
        transform.parent.transform.eulerAngles = randomPositions[currentPosition];
    }

    public void endAnimation() {
        animationDelay = Random.Range(10, 25);
    }

}
