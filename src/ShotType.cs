/*
 * Eleven shot kinds numbered 0 to 10; player and enemy kinds are interleaved rather than kept in
 * separate ranges.
 */
using UnityEngine;

public enum ShotType {
	PLAYER_PURPLE 			= 0,
	ENEMY_RED_FAST			= 1,
	ENEMY_RED_DOT  			= 2,
	ENEMY_GREEN_DOT			= 3,
	ENEMY_HOMING_MISSILE	= 4,
	PLAYER_HOMING_MISSILE	= 5,
	ENEMY_MINE				= 6,
	PLAYER_1				= 7,
	PLAYER_2				= 8,
	PLAYER_3				= 9,
	ENEMY_FLAME 			= 10
}
