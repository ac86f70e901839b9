/*
 * Nine item stats, implicitly numbered 0 to 8 in declaration order.
 */
using UnityEngine;

public enum Stats  {
	WeaponPrimaryDmg,
	WeaponPrimaryWeight,
	ArmorDefense,
	ArmorWeight,
	EngineTorque,
	EngineWeight,
	ShieldDefense,
	ShieldWeight,
	MagnetStrength
}
