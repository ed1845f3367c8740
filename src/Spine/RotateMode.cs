/*
 * Enum of three rotate modes: tangent, chain, and chain with scale.
 */
namespace Spine {
	public enum RotateMode { Tangent, Chain, ChainScale }
}
