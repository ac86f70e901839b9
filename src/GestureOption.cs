/*
 * Gesture options; codes 0 to 8 run consecutively, while PLAIN stands apart at 999.
 */
using UnityEngine;

public enum GestureOption {
	X = 0,
	Y = 1,
	Z = 2,
	RADIUS = 3,
	SMOOTH_RADIUS = 4,
	TIME = 5,
	SPEED = 6,
	OPEN_DOOR	= 7,
	SECONDARY_GUN = 8,
	PLAIN = 999
}
