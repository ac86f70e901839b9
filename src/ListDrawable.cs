/*
 * List entries expose their width, height and the GameObject to draw.
 */
using UnityEngine;


public interface ListDrawable {

	float getWidth();
	float getHeight();
	GameObject getGO();
}
