using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Greys a piece of UI: every sprite and text mesh under the root is tinted by the disabled colour,
/// its own colour remembered so changeToEnabled can give it back.
/// </summary>
public class ChangeGraphicsToDIsabled : MonoBehaviour {

	public static Color defaultDisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	private Dictionary<Component, Color> enabledColors = new Dictionary<Component, Color>();

	public void changeToDisabled(GameObject root, Color disabledColor) {
		changeToDisabled(root, disabledColor, true);
	}

	/// <summary>
	/// With pressable false the colliders under the root are switched off too, so nothing in it can
	/// be pressed (a locked row); a row still for sale stays pressable.
	/// </summary>
	public void changeToDisabled(GameObject root, Color disabledColor, bool pressable) {
		foreach (tk2dBaseSprite sprite in root.GetComponentsInChildren<tk2dBaseSprite>(true)) {
			sprite.color = rememberColor(sprite, sprite.color) * disabledColor;
		}
		foreach (tk2dTextMesh text in root.GetComponentsInChildren<tk2dTextMesh>(true)) {
			text.color = rememberColor(text, text.color) * disabledColor;
		}
		if (!pressable) {
			foreach (Collider c in root.GetComponentsInChildren<Collider>(true)) {
				c.enabled = false;
			}
		}
	}

	public void changeToEnabled(GameObject root, Color disabledColor) {
		foreach (tk2dBaseSprite sprite in root.GetComponentsInChildren<tk2dBaseSprite>(true)) {
			sprite.color = rememberColor(sprite, sprite.color);
		}
		foreach (tk2dTextMesh text in root.GetComponentsInChildren<tk2dTextMesh>(true)) {
			text.color = rememberColor(text, text.color);
		}
		foreach (Collider c in root.GetComponentsInChildren<Collider>(true)) {
			c.enabled = true;
		}
		enabledColors.Clear();
	}

	private Color rememberColor(Component graphic, Color current) {
		if (!enabledColors.ContainsKey(graphic)) {
			enabledColors.Add(graphic, current);
		}
		return enabledColors[graphic];
	}
}
