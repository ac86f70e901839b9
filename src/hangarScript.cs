/*
 * Drives the hangar's door particles, ship colour, audio and scene loading. Awake hides the
 * particles, caches the camera's menuMainScript and this object's AudioSources, and starts the
 * music. Update fades the ship's material colour from black toward 0.56 grey while the light flag
 * is set. Start publishes the component through the static instance field.
 */
using UnityEngine;
using System.Collections;

public class hangarScript : MonoBehaviour {

    public GameObject doorParticles;
    public GameObject shipModel;

    private float lightTime;
    private bool light;

    public GameObject cam_obj;
    private menuMainScript menuScript;

    public static hangarScript instance;

    /// <summary>
    /// Index 0 is muted by toggleSound and index 1 is the music, so this object needs at least two
    /// AudioSources.
    /// </summary>
    private AudioSource[] audioSources;


    // Use this for initialization
	void Start () {
        instance = this;
	}

    void Awake() {
        
        //do not show at the beginning
        doorParticles.SetActive(false);

        //Set the connection with the parent object
        menuScript = cam_obj.GetComponent<menuMainScript>();

        //take the audio sources
        audioSources = gameObject.GetComponents<AudioSource>();

        resumeMusic();
    }

    public void toggleSound(bool on) {
        audioSources[0].mute = !on;
    }

    public void pauseMusic() {
        audioSources[1].Pause();
    }

    public void resumeMusic() {
        if (X.isMusicOn()) {
            audioSources[1].Play();
        }
    }

    public void playHangarOpeningSound() {
    }


    public void playShipAnimSound() {
        X.playSound("menu/Ship", 1f);
    }

    // Update is called once per frame
	void Update () {

        if(light) {

            lightTime += Time.deltaTime;
            // Lerp clamps its fraction, so the value holds at 0.56 after 1.5 seconds. At 0.75
            // seconds it is 0.28.
            float color = Mathf.Lerp(0f, 0.56f, lightTime/1.5f);
            
            Color newColor = new Color(color, color, color);
            
            changeSpecularShaderColor(shipModel, newColor);
        }

	}

    /// <summary>
    /// Recurses through all descendants of obj, but obj's own renderer is left unchanged. _Color is
    /// set only on renderers with one or two materials; renderers with more are skipped.
    /// </summary>
    public static void changeSpecularShaderColor(GameObject obj, Color newColor) {

        foreach (Transform child in obj.transform) {

            if (child.renderer) {
                if (child.renderer.materials.Length == 1) {
                    child.renderer.material.SetColor("_Color", newColor);
                } else if (child.renderer.materials.Length == 2) {
                    child.renderer.materials[0].SetColor("_Color", newColor);
                    child.renderer.materials[1].SetColor("_Color", newColor);
                }
            }
            if (child.childCount > 0) {
                changeSpecularShaderColor(child.gameObject, newColor);
            }
        }
    }


    public void openDoor() {
        doorParticles.SetActive(true);
    }

    public void resetDoorParticles() {
        doorParticles.SetActive(false);
    }

    public void shake(float _intensity) {

    }

    public void startLight() {

    }

    public void startUI() {

    }

    public void loadScene(string scene) {
        StartCoroutine("loadAsyncScene", scene);
    }

    /// <summary>
    /// Yields once per frame until LoadLevelAsync reports done, which keeps the coroutine running
    /// until the new scene is loaded.
    /// </summary>
    IEnumerator loadAsyncScene(string scene) {
        AsyncOperation async = Application.LoadLevelAsync(scene);
        while (!async.isDone) {
            yield return null;
        }
    }

}
