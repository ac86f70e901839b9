/*
 * Runs a settings window prefab. createWindow instantiates it at screen center under a parent,
 * Awake marks it visible and loads the three toggles from X.i, and the toggle handlers write each
 * choice back to X.i. Closing notifies the delegate, saves through X.saveData and destroys the
 * window, while the menu button loads the first scene asynchronously. showGameButtons and
 * showMenuButtons choose which buttons are active. A delegate given to setDelegate receives
 * opened, closed and valuesChanged calls; without one these calls are skipped.
 */
using UnityEngine;
using System.Collections;
using System;

public class Settings : MonoBehaviour
{

	public tk2dUIToggleButton sounds;
	public tk2dUIToggleButton music;
	public tk2dUIToggleButton control;

	public GameObject backButton;
	public GameObject retryButton;
	public GameObject menuButton;

	private SettingsDelegate theDelegate = null;

	public bool isInGameMenu;

	public tk2dTextMesh settingsTxt;

    /// <summary>
    /// Static, so every instance shares it and it outlives the window; set true in Awake and false
    /// when closing or leaving for the menu.
    /// </summary>
    public static bool isVisible = false;

	void Start(){
        changeTextInButton (backButton, LocalizationManager.i.GetText (LString.BACK));
        changeTextInButton (retryButton, LocalizationManager.i.GetText(LString.BACK));
        changeTextInButton (menuButton, LocalizationManager.i.GetText(LString.MENU));
		settingsTxt.text = LocalizationManager.i.GetText (LString.SETTINGS);
	}

	void Update () {
		// Escape closes the window only when it is not the in-game menu.
		if(!isInGameMenu && Input.GetKeyDown(KeyCode.Escape))
		{
			closeWindow();
		}


	}

	void changeTextInButton(GameObject go, String txt) {
		// Requires a child ButtonGraphic, which has a child Text holding a tk2dTextMesh.
		GameObject tempGo = go.transform.FindChild ("ButtonGraphic").gameObject.transform.FindChild ("Text").gameObject;
		tk2dTextMesh textMesh = tempGo.GetComponent<tk2dTextMesh> ();
		textMesh.text = txt;
	}

	/// <summary>
	/// Awake runs during Instantiate, so the toggles already match the stored settings when
	/// createWindow returns.
	/// </summary>
	void Awake() {
        isVisible = true;
		setMusicState (X.i.musicSetting);
		setSoundState (X.i.soundsSetting);
		setControlState (X.i.controlStyleSetting);
	}

	public void open() {
		if (theDelegate != null) {
			theDelegate.opened();
		}
	}

	public void setDelegate(SettingsDelegate _delegate) {
		theDelegate = _delegate;
	}

	public static Settings createWindow(GameObject parent) {
		// Position is the screen center divided by X.i.ratioW at z -150; for example, 1280x720
		// with ratioW 2 gives (320, 180, -150).
		GameObject ins = (GameObject)Instantiate(Resources.Load("prefabs/ui/Settings_window"),new Vector3(Screen.width*0.5f/X.i.ratioW,Screen.height*0.5f/X.i.ratioW,-150), Quaternion.identity);
		ins.transform.parent = parent.transform;
		ins.transform.position = new Vector3(Screen.width*0.5f/X.i.ratioW,Screen.height*0.5f/X.i.ratioW,-150);
		Settings settings = ins.GetComponent<Settings>();
		return settings;
	}

	public void menuButtonClicked() {
        isVisible = false;
        loadScene("first_scene");
    }

	public void retryButtonClicked() {
		closeWindow ();
	}
	
	
	public void loadScene(string scene) {
        // Restores the normal time scale before the load starts.
        Time.timeScale = 1.0f;
        StartCoroutine(loadAsyncScene(scene));
	}
	
	IEnumerator loadAsyncScene(string scene) {
        loading_ixnerix loading = X.showLoading();

		AsyncOperation async = Application.LoadLevelAsync(scene);
		Time.timeScale = 1.0f;
		// Animates the loading indicator once per frame until the scene has finished loading.
		while(!async.isDone) {
			loading.doAnim ();
			yield return null;
		}
	}

	public void closeWindow() {
		if (theDelegate != null) {
			theDelegate.closed();
		}
        X.playSound("menu/button", 1f);
		isVisible = false;
		X.saveData ();
		// Destroy takes effect at the end of the frame, after the delegate call and the save
		// above.
		Destroy (gameObject);
	}
	
	public void showGameButtons() {
		backButton.SetActive (false);
		retryButton.SetActive (true);
		menuButton.SetActive (true);
	}

	public void showMenuButtons() {
		backButton.SetActive (true);
		retryButton.SetActive (false);
		menuButton.SetActive (false);
	}

	public void setMusicState(X.Setting state) {
		// Any value other than On or Off leaves the toggle unchanged.
		switch (state) {
		case X.Setting.On:
			music.IsOn = true;
			break;
		case X.Setting.Off:
			music.IsOn = false;
			break;
		}
	}

	public void setSoundState(X.Setting state) {
		switch (state) {
		case X.Setting.On:
			sounds.IsOn = true;
			break;
		case X.Setting.Off:
			sounds.IsOn = false;
			break;
		}
	}

	public void setControlState(X.ControlStyle state) {
		// Absolute turns the toggle on and Relative turns it off; any other value leaves the
		// toggle unchanged.
		switch (state) {
		case X.ControlStyle.Absolute:
			control.IsOn = true;
			break;
		case X.ControlStyle.Relative:
			control.IsOn = false;
			break;
		}
	}
	
	public void toggleMusic(tk2dUIToggleButton button) {
		if(button.IsOn) {
			X.i.musicSetting = X.Setting.On;
            // Music is resumed or paused only when a hangarScript instance exists; the setting is
            // stored either way.
            if (hangarScript.instance != null) hangarScript.instance.resumeMusic();
		} else {
			X.i.musicSetting = X.Setting.Off;
            if (hangarScript.instance != null) hangarScript.instance.pauseMusic();
		}
		if (theDelegate != null) {
			theDelegate.valuesChanged();
		}
	}
	
	public void toggleSounds(tk2dUIToggleButton button) {
		if(button.IsOn) {
			X.i.soundsSetting = X.Setting.On;
			if (hangarScript.instance != null) hangarScript.instance.toggleSound(true);
		} else {
			X.i.soundsSetting = X.Setting.Off;
			if (hangarScript.instance != null) hangarScript.instance.toggleSound(false);
		}
		if (theDelegate != null) {
			theDelegate.valuesChanged();
		}
	}

	public void toggleControl(tk2dUIToggleButton button) {
		if(button.IsOn) {
			X.i.controlStyleSetting = X.ControlStyle.Absolute;
		} else {
			X.i.controlStyleSetting = X.ControlStyle.Relative;
		}
		if (theDelegate != null) {
			theDelegate.valuesChanged();
		}
	}
}
