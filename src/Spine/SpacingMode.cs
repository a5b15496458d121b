/*
 * Spacing modes: Length, Fixed or Percent; Length is zero and the default.
 */
namespace Spine {
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
