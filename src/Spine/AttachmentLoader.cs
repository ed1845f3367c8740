/*
 * Interface for creating each Spine attachment kind; region and mesh attachments take a path,
 * while the others take only a skin and a name.
 */
namespace Spine {
	public interface AttachmentLoader {
		RegionAttachment NewRegionAttachment (Skin skin, string name, string path);
		MeshAttachment NewMeshAttachment (Skin skin, string name, string path);
		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, string name);
		PathAttachment NewPathAttachment (Skin skin, string name);
		PointAttachment NewPointAttachment (Skin skin, string name);
		ClippingAttachment NewClippingAttachment (Skin skin, string name);
	}
}
