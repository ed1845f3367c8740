/*
 * Interface for objects that expose a SkeletonDataAsset property.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface IHasSkeletonDataAsset
	{
		SkeletonDataAsset SkeletonDataAsset { get; }
	}
}
