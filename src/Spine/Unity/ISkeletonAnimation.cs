using UnityEngine;

namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	/// <summary>
	/// Interface for SkeletonAnimation, SkeletonAnimator, and possibly future extensions.
	/// </summary>
	public interface ISkeletonAnimation {
		/// <summary>
		/// Raised in turn after local, world and final bone updates, so handlers can adjust bones
		/// at each stage.
		/// </summary>
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }
	}
}
