/*
 * Bonus kinds with fixed codes; NONE is zero, the default BonusType.
 */
using UnityEngine;

public enum BonusType {
	NONE = 0,
	BONUS_HP = 1,
	BONUS_SHIELD = 2,
	BONUS_CREDITS = 3,
	WIN = 4,
}
