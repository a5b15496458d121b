// Stand-in of the Spine runtime's SpineAnimation attribute: marks a field naming an animation.
using System;

namespace Spine.Unity {
	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute {
	}
}
