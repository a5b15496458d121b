/// <summary>
/// Five map regions: a center, plus four corners combining left or right with top or bottom.
/// </summary>
public enum MapQuadrant {
	Center,
	LeftTop,
	LeftBottom,
	RightTop,
	RightBottom,
}
