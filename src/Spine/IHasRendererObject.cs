/*
 * Interface for Spine objects that expose an untyped renderer object.
 */
namespace Spine {
	public interface IHasRendererObject {
		object RendererObject { get; }
	}
}
