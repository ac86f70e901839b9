/*
 * Lifetime modes: OFF_SCREEN, the zero default, or DESTROY at 1.
 */
using UnityEngine;

public enum LifeTime {
	OFF_SCREEN = 0,
	DESTROY = 1,
}
