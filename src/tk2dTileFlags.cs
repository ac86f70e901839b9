/*
 * Tile flags occupy bits 24 to 26, leaving the low 24 bits free, e.g. FlipX|Rot90 = 0x05000000.
 */
using System;
using UnityEngine;

[Flags]
public enum tk2dTileFlags
{
	None = 0x00000000,
	FlipX = 0x01000000,
	FlipY = 0x02000000,
	Rot90 = 0x04000000,
}
