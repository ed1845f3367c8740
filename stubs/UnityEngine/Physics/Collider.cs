// Engine stand-in: UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider (world shapes from the transform).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Colliders reduce to an oriented box or a capsule in world space; bounds always come from
    /// that shape, even for a disabled collider or an inactive object, where Unity gives an empty
    /// box.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            get
            {
                Shape s = World();
                return new Bounds((s.min + s.max) * 0.5f, s.max - s.min);
            }
        }

        internal virtual Shape World() { return Shape.Capsule(transform.position, transform.position, 0f); }

        internal static Vector3 AbsScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Shape World()
        {
            Transform t = transform;
            return Shape.Box(t.TransformPoint(center), Vector3.Scale(size * 0.5f, AbsScale(t)), t.rotation);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Shape World()
        {
            Transform t = transform;
            Vector3 s = AbsScale(t);
            Vector3 c = t.TransformPoint(center);
            return Shape.Capsule(c, c, Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z)));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Shape World()
        {
            Transform t = transform;
            Vector3 s = AbsScale(t);
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            float rs = 0f;
            for (int i = 0; i < 3; i++) if (i != direction) rs = Math.Max(rs, s[i]);
            float r = Math.Abs(radius) * rs;
            float half = Math.Max(0f, Math.Abs(height) * s[direction] * 0.5f - r);
            Vector3 c = t.TransformPoint(center);
            Vector3 d = t.rotation * axis * half;
            return Shape.Capsule(c - d, c + d, r);
        }
    }
}
