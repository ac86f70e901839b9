/*
 * Building traits as single-bit flags, so values combine, e.g. LASER|DESTRUCTABLE = 72.
 */
using System;
using UnityEngine;

[Flags]
public enum BuildingType {
	SIDE_SHOT = 1,
	RADIAL_SHOT = 2,
	SPIRAL_SHOT = 4,
	LASER = 8,
	CANNON = 16,
	BURST = 32,
	DESTRUCTABLE = 64,
}
