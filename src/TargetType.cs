/*
 * Target sides: ENEMY is 0, the default, and PLAYER is 1.
 */
using UnityEngine;

public enum TargetType {
	ENEMY = 0,
	PLAYER = 1,
}
