// Stand-in for the Spine runtime types that src/Spine names only in signatures: empty declarations.
namespace Spine
{
    public class Skeleton { }
    public class ExposedList<T> { }
    public class Event { }
    public class AnimationState { }
    public class Skin { }
    public class AtlasPage { }
    public class RegionAttachment { }
    public class MeshAttachment { }
    public class BoundingBoxAttachment { }
    public class PathAttachment { }
    public class PointAttachment { }
    public class ClippingAttachment { }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset { }
    public class MeshGenerator { }
}
