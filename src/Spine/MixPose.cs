/*
 * Enum of the three mix poses that Timeline.Apply takes as a parameter.
 */
namespace Spine {
	public enum MixPose {
		Setup, Current, CurrentLayered
	}
}
