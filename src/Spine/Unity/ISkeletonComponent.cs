using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// Interface for SkeletonRenderer, SkeletonAnimation, SkeletonAnimator, and possibly future extensions.
	/// </summary>
	public interface ISkeletonComponent {
		/// <summary>
		/// Gives the live Skeleton and its source asset through one interface.
		/// </summary>
		Skeleton Skeleton { get; }
		SkeletonDataAsset SkeletonDataAsset { get; }
	}
}
