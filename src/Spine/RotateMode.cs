/*
 * Rotate modes; Tangent is zero, and Chain and ChainScale follow.
 */
namespace Spine {
	public enum RotateMode {
		Tangent, Chain, ChainScale
	}
}
