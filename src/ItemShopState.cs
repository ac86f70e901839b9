/*
 * Shop item states as single-bit flags, e.g. Purchased|Equipped = 12.
 */
using System;

[Flags]
public enum ItemShopState
{
	Available = 1,
	Locked = 2,
	Purchased = 4,
	Equipped = 8,
	DontExists = 16
}
