/*
 * Change bits; All is 0xFF, which covers Verts, Colors and six further bits.
 */
using System;

[Flags]
public enum UIChangeFlags {
	None       = 0,
	Verts      = 1 << 0,
	Colors     = 1 << 1,
	All        = 0xFF
}
