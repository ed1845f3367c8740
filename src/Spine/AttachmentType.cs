/*
 * Enum listing the Spine attachment kinds, including linked meshes and clipping.
 */
namespace Spine {
	public enum AttachmentType {
		Region, Boundingbox, Mesh, Linkedmesh, Path, Point, Clipping
	}
}
