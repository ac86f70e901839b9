using UnityEngine;

/// <summary>
/// The credits label ("prefabs/ui/CreditsText") in the shop and in a level: shows "| " and the
/// player's credits.
/// </summary>
public class CreditsText : MonoBehaviour {

	private tk2dTextMesh text;

	void Awake() {
		text = GetComponent<tk2dTextMesh>();
	}

	void Update() {
		text.text = "| " + X.i.getCredits();
	}
}
