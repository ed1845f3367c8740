/*
 * Enum of three body states for a Spine beginner example: idle, running and jumping.
 */
namespace Spine.Unity.Examples {
	public enum SpineBeginnerBodyState {
		Idle,
		Running,
		Jumping
	}
}
