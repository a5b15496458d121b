/// <summary>
/// Vertical alignment; Top is zero, so it is the default.
/// </summary>
public enum VAlignment {
	Top,
	Center,
	Bottom,
}
