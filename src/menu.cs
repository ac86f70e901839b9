/*
 * Scales the menu and play sprites from a 720 by 1280 reference to the screen size, so 1080 by
 * 1920 gives a scale of 1.5 by 1.5. Then moves the menu sprite to (0, screen height) and the play
 * sprite to (half the screen width, 0) in pixel units.
 */
using UnityEngine;

public class menu : MonoBehaviour {

    public tk2dSprite playSpr;
    private tk2dSprite menuSpr;

    private float ratioW, ratioH;

	// Use this for initialization
	void Start () {
	
	}

    void Awake() {
        menuSpr = gameObject.GetComponent<tk2dSprite>();
        ratioW = Screen.width / 720f;
        ratioH = Screen.height / 1280f;
        menuSpr.scale = new Vector3(ratioW, ratioH, 1);
        playSpr.scale = new Vector3(ratioW, ratioH, 1);
        menuSpr.transform.position = new Vector3(0, Screen.height, menuSpr.transform.position.z);
        playSpr.transform.position = new Vector3(Screen.width / 2f, 0 , playSpr.transform.position.z);
    }

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
        }
	}
}
