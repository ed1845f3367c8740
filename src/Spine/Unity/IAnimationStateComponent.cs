/*
 * Interface for components that expose a Spine AnimationState.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
