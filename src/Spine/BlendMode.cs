/*
 * Enum naming four blend modes, with Normal as the default value zero.
 */
namespace Spine {
	public enum BlendMode {
		Normal,
		Additive,
		Multiply,
		Screen
	}
}
