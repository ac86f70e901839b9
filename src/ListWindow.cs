using UnityEngine;

/// <summary>
/// The list pop-up kind that WindowsManager asks about; no list window is opened in this build.
/// </summary>
public class ListWindow : MonoBehaviour {

	public static bool isVisible = false;
}
