/*
 * Three collision detection modes numbered 0 to 2, POSITION being zero.
 */
using UnityEngine;

public enum CollisionDetectionType {
	POSITION = 0,
	COLLIDER = 1,
	PLAYER = 2,
	}
