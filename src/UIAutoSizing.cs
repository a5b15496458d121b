/*
 * Bit flags for sizing and anchoring. No member is zero, and AllCorners is 60, leaving out both
 * flexible flags.
 */
using System;

[Flags]
public enum UIAutoSizing
{
	FlexibleWidth = 1 << 0,
	FlexibleHeight = 1 << 1,
	LeftAnchor = 1 << 2,
	RightAnchor = 1 << 3,
	TopAnchor = 1 << 4,
	BottomAnchor = 1 << 5,
	AllCorners = LeftAnchor | RightAnchor | TopAnchor | BottomAnchor
}
