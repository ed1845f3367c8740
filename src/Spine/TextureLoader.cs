/*
 * Interface that loads a texture for an atlas page and later unloads it.
 */
namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
