/*
 * Position modes, Fixed or Percent; Fixed is zero and the default.
 */
using Spine;

namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}
}
