// Engine stand-in: the shape geometry behind UnityEngine.Physics (oriented boxes, capsules; spheres are capsules of one point).
using System;

namespace UnityEngine
{
    internal struct Shape
    {
        public const float Slop = 1e-3f;
        static readonly Vector3[] Units = { Vector3.right, Vector3.up, Vector3.forward };

        public bool box;
        public Vector3 c, h;      // box: world center, half extents
        public Vector3 ax, ay, az; // box: world axes
        public Vector3 a, b;      // capsule: segment ends
        public float r;           // capsule: radius
        public Vector3 min, max;  // world AABB

        public static Shape Box(Vector3 c, Vector3 h, Quaternion q)
        {
            float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z, xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z, wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
            Shape s = new Shape { box = true, c = c, h = h };
            s.ax = new Vector3(1f - 2f * (yy + zz), 2f * (xy + wz), 2f * (xz - wy));
            s.ay = new Vector3(2f * (xy - wz), 1f - 2f * (xx + zz), 2f * (yz + wx));
            s.az = new Vector3(2f * (xz + wy), 2f * (yz - wx), 1f - 2f * (xx + yy));
            Vector3 e = new Vector3(
                Math.Abs(s.ax.x) * h.x + Math.Abs(s.ay.x) * h.y + Math.Abs(s.az.x) * h.z,
                Math.Abs(s.ax.y) * h.x + Math.Abs(s.ay.y) * h.y + Math.Abs(s.az.y) * h.z,
                Math.Abs(s.ax.z) * h.x + Math.Abs(s.ay.z) * h.y + Math.Abs(s.az.z) * h.z);
            s.min = c - e;
            s.max = c + e;
            return s;
        }

        public static Shape Capsule(Vector3 a, Vector3 b, float r)
        {
            Vector3 e = new Vector3(r, r, r);
            return new Shape { a = a, b = b, r = r, c = (a + b) * 0.5f, min = Vector3.Min(a, b) - e, max = Vector3.Max(a, b) + e };
        }

        public bool BoundsTouch(in Shape o, float margin)
        {
            return min.x <= o.max.x + margin && o.min.x <= max.x + margin && min.y <= o.max.y + margin
                && o.min.y <= max.y + margin && min.z <= o.max.z + margin && o.min.z <= max.z + margin;
        }

        // Whether the ray o + d * t, 0 <= t <= maxT, meets the AABB grown by e (or starts in it).
        public bool RayBounds(Vector3 o, Vector3 d, float e, float maxT)
        {
            float tmin = 0f, tmax = maxT;
            for (int i = 0; i < 3; i++)
            {
                float lo = min[i] - e, hi = max[i] + e;
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            return true;
        }

        Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }
        Vector3 ToLocal(Vector3 p) { p -= c; return new Vector3(Vector3.Dot(p, ax), Vector3.Dot(p, ay), Vector3.Dot(p, az)); }
        Vector3 ToWorld(Vector3 l) { return c + ax * l.x + ay * l.y + az * l.z; }

        static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l = Vector3.Dot(ab, ab);
            if (l < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        static void SegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            if (a < 1e-12f && e < 1e-12f) { s = t = 0f; }
            else if (a < 1e-12f) { s = 0f; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e < 1e-12f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2), den = a * e - b * b;
                    s = den > 1e-12f ? Mathf.Clamp01((b * f - c * e) / den) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }

        Vector3 ClosestOnBox(Vector3 p, out bool inside)
        {
            Vector3 l = ToLocal(p);
            inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (l[i] > h[i]) { l[i] = h[i]; inside = false; }
                else if (l[i] < -h[i]) { l[i] = -h[i]; inside = false; }
            }
            return ToWorld(l);
        }

        // Overlap of this shape with o: depth > 0 means they overlap, and moving this shape by n * depth separates them.
        public bool Contact(in Shape o, out Vector3 n, out float depth)
        {
            if (box && o.box) return BoxBox(o, out n, out depth);
            if (!box && !o.box)
            {
                SegmentSegment(a, b, o.a, o.b, out Vector3 p1, out Vector3 p2);
                return Separate(p1 - p2, r + o.r, out n, out depth);
            }
            if (box)
            {
                bool hit = o.Contact(this, out n, out depth);
                n = -n;
                return hit;
            }
            Vector3 p = a, cb = o.c;
            bool inside = false;
            for (int k = 0; k < 3; k++)
            {
                p = ClosestOnSegment(a, b, cb);
                cb = o.ClosestOnBox(p, out inside);
            }
            if (!inside) return Separate(p - cb, r, out n, out depth);
            Vector3 l = o.ToLocal(p);
            int best = 0;
            for (int i = 1; i < 3; i++) if (o.h[i] - Math.Abs(l[i]) < o.h[best] - Math.Abs(l[best])) best = i;
            n = o.Axis(best) * (l[best] < 0f ? -1f : 1f);
            depth = o.h[best] - Math.Abs(l[best]) + r;
            return true;
        }

        static bool Separate(Vector3 v, float reach, out Vector3 n, out float depth)
        {
            float dist = v.magnitude;
            n = dist > 1e-6f ? v / dist : Vector3.right;
            depth = reach - dist;
            return depth > -Slop;
        }

        bool BoxBox(in Shape o, out Vector3 n, out float depth)
        {
            n = Vector3.right;
            depth = float.MaxValue;
            Vector3 d = c - o.c;
            for (int i = 0; i < 15; i++)
            {
                Vector3 L = i < 3 ? Axis(i) : i < 6 ? o.Axis(i - 3) : Vector3.Cross(Axis((i - 6) / 3), o.Axis((i - 6) % 3));
                float len = L.magnitude;
                if (len < 1e-4f) continue;
                L /= len;
                float ra = 0f, rb = 0f;
                for (int k = 0; k < 3; k++)
                {
                    ra += Math.Abs(Vector3.Dot(Axis(k), L)) * h[k];
                    rb += Math.Abs(Vector3.Dot(o.Axis(k), L)) * o.h[k];
                }
                float dist = Vector3.Dot(d, L);
                float pen = ra + rb - Math.Abs(dist);
                if (pen < -Slop) return false;
                if (pen < depth - 1e-5f) { depth = pen; n = dist < 0f ? -L : L; }
            }
            return true;
        }

        // First hit along o + d * t (d unit) of a sphere of radius rad swept from o; false on a miss or when it starts inside.
        public bool Cast(Vector3 o, Vector3 d, float rad, out float t, out Vector3 n)
        {
            t = 0f;
            n = Vector3.zero;
            if (!box) return RayCapsule(o, d, a, b, r + rad, out t, out n);
            Vector3 lo = ToLocal(o), ld = new Vector3(Vector3.Dot(d, ax), Vector3.Dot(d, ay), Vector3.Dot(d, az));
            bool hit;
            if (rad <= 0f) hit = RayBox(lo, ld, h, out t, out n);
            else
            {
                Vector3 cp = ClosestOnBox(o, out bool inside);
                if (inside || (cp - o).magnitude <= rad) return false;
                hit = false;
                t = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    if (RayBox(lo, ld, h + Units[i] * rad, out float ti, out Vector3 ni) && ti < t) { t = ti; n = ni; hit = true; }
                    int j = (i + 1) % 3, k = (i + 2) % 3;
                    for (int s = 0; s < 4; s++)
                    {
                        Vector3 off = Units[j] * h[j] * ((s & 1) == 0 ? 1f : -1f) + Units[k] * h[k] * ((s & 2) == 0 ? 1f : -1f);
                        Vector3 e = Units[i] * h[i];
                        if (RayCapsule(lo, ld, off - e, off + e, rad, out ti, out ni) && ti < t) { t = ti; n = ni; hit = true; }
                    }
                }
            }
            n = ax * n.x + ay * n.y + az * n.z;
            return hit;
        }

        static bool RayBox(Vector3 o, Vector3 d, Vector3 h, out float t, out Vector3 n)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            t = 0f;
            n = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); axis = i; }
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (axis < 0 || tmin > tmax || tmin < 0f) return false;
            t = tmin;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            return true;
        }

        static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), h = b * b - (Vector3.Dot(oc, oc) - r * r);
            t = h < 0f ? -1f : -b - (float)Math.Sqrt(h);
            return t >= 0f;
        }

        static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 n)
        {
            t = float.MaxValue;
            n = Vector3.zero;
            if ((ClosestOnSegment(a, b, o) - o).magnitude <= r) return false;
            if (RaySphere(o, d, a, r, out float ta) && ta < t) t = ta;
            if (RaySphere(o, d, b, r, out float tb) && tb < t) t = tb;
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-6f)
            {
                Vector3 u = ab / len, oa = o - a;
                Vector3 dd = d - u * Vector3.Dot(d, u), oo = oa - u * Vector3.Dot(oa, u);
                float A = Vector3.Dot(dd, dd), B = 2f * Vector3.Dot(dd, oo), C = Vector3.Dot(oo, oo) - r * r;
                float disc = B * B - 4f * A * C;
                if (A > 1e-9f && disc >= 0f)
                {
                    float tc = (-B - (float)Math.Sqrt(disc)) / (2f * A);
                    float y = Vector3.Dot(oa + d * tc, u);
                    if (tc >= 0f && y >= 0f && y <= len && tc < t) t = tc;
                }
            }
            if (t == float.MaxValue) return false;
            Vector3 p = o + d * t;
            n = (p - ClosestOnSegment(a, b, p)).normalized;
            return true;
        }
    }
}
