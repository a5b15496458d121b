/*
 * Declares a delegate that receives the animated component, and an interface that raises local,
 * world and complete bone update events and exposes LateUpdate and a Skeleton.
 */
using UnityEngine;
using Spine;

namespace Spine.Unity {
	public delegate void UpdateBonesDelegate(ISkeletonAnimation animatedSkeletonComponent);

	/// <summary>Represents a SkeletonComponent that is animated.</summary>
	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;
		void LateUpdate();

		Skeleton Skeleton { get; }
	}
}
