/*
 * Death outcomes: CORPSE, the zero default, or RANDOM at 1.
 */
using UnityEngine;

public enum DeathType {
	CORPSE 		= 0,
	RANDOM		= 1,
}
