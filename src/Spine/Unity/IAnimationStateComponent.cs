using UnityEngine;

namespace Spine.Unity {
	/// <summary>Represents a component that has an AnimationState.</summary>
	public interface IAnimationStateComponent {
		/// <summary>
		/// Read-only; implementers expose the AnimationState that drives their component.
		/// </summary>
		AnimationState AnimationState { get; }
	}
}
