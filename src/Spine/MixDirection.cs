/*
 * Enum passed to Timeline.Apply telling whether a mix goes in or out.
 */
namespace Spine {
	public enum MixDirection { In, Out }
}
