/*
 * Five result screen item kinds, implicitly numbered 0 to 4 in order.
 */
using System;

[Flags]
public enum ResultScreenItemType {
	Credits_Collected,
	Credits_Collected_Total,
	Enemies_Killed,
	Enemies_Killed_Total,
	Structures_Destroyed
}
