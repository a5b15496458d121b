using UnityEngine;

namespace Spine.Unity {
	/// <summary>Represents a component that has a skeleton.</summary>
	public interface ISkeletonComponent {
		/// <summary>
		/// Both members are read-only: the data asset and the skeleton.
		/// </summary>
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
