/*
 * Reports whether any of three popup types has its static visible flag set.
 */
using UnityEngine;

public class WindowsManager{

	public WindowsManager() {
	}

    public static bool isAnyWindowVisible() {
        return TextWindow.isVisible || Settings.isVisible || ListWindow.isVisible;
    }
}
