/*
 * Seven wave kinds: Tween at 0, then F_1 to F_6 at 1 to 6.
 */
using UnityEngine;

public enum WaveType 
{
	Tween,
	F_1,
	F_2,
	F_3,
	F_4,
	F_5,
	F_6
}
