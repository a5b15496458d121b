/*
 * Blend modes with lowercase names; normal is zero and the default.
 */
namespace Spine {
	public enum BlendMode {
		normal, additive, multiply, screen
	}
}
