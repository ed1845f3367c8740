/*
 * Enum of texture filters, from nearest and linear to mipmap combinations.
 */
namespace Spine {
	public enum TextureFilter {
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}
}
