using UnityEngine;

/// <summary>
/// The in-game menu, made from "prefabs/GameMenu" when the game first pauses or Escape is pressed,
/// and kept for reuse. createGameMenu opens the Settings window in its in-game form (BACK resumes,
/// MENU goes to the hangar); closing it, by BACK, by Escape or by the touch that ends a pause, is
/// told to the delegate.
/// </summary>
public class GameMenu : MonoBehaviour, SettingsDelegate {

	private GameMenuDelegate menuDelegate;
	private Settings settings;
	private int openedInFrame = -1;

	public void setDelegate(GameMenuDelegate theDelegate) {
		menuDelegate = theDelegate;
	}

	public void createGameMenu() {
		if (settings != null) {
			return;
		}
		settings = Settings.createWindow(gameObject);
		settings.isInGameMenu = true;
		settings.showGameButtons();
		settings.setDelegate(this);
		openedInFrame = Time.frameCount;
		settings.open();
	}

	/// <summary>
	/// Closes the window as its BACK button does.
	/// </summary>
	public void closeGameMenu() {
		if (settings != null) {
			settings.closeWindow();
		}
	}

	public void closeWindow() {
		if (settings != null) {
			Settings openSettings = settings;
			settings = null;
			openSettings.setDelegate(null);
			openSettings.closeWindow();
		}
		menuDelegate.menuClosed();
	}

	void Update() {
		// The in-game Settings window leaves Escape to this menu; the press that opened it doesn't count.
		if (settings != null && Input.GetKeyDown(KeyCode.Escape) && Time.frameCount != openedInFrame) {
			closeGameMenu();
		}
	}

	void SettingsDelegate.opened() {
		menuDelegate.menuOpened();
	}

	void SettingsDelegate.closed() {
		settings = null;
		closeWindow();
	}

	void SettingsDelegate.valuesChanged() {
	}
}
