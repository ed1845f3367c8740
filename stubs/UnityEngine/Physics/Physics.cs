// Engine stand-in: UnityEngine.Physics (queries, the fixed step, trigger and collision messages), RaycastHit, Collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Physics here comes down to shape tests. Queries test every live collider in turn. Each step
    /// integrates bodies, then pushes dynamic bodies out of solid colliders along the smallest
    /// overlap, with no bounce or friction, and then sends trigger and collision messages.
    /// RaycastHit and Collision carry only the fields set here, far fewer than Unity's.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
    }

    public class Collision
    {
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool autoSimulation = true;

        static readonly int[] s_LayerIgnore = new int[32];

        class Item
        {
            public Collider col;
            public Rigidbody body;
            public Shape shape;
            public int layer, index = -1;
            public bool dyn { get { return body != null && !body.isKinematic; } }
        }

        class Pair
        {
            public Item a, b;
            public bool trigger;
        }

        static Dictionary<long, Pair> s_Contacts = new Dictionary<long, Pair>();

        /// <summary>
        /// Unlike Unity's IgnoreLayerCollision, which takes a third argument to turn collisions
        /// back on, this can only ignore, and the mask stays until Internal_Reset.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            s_LayerIgnore[layer1] |= 1 << layer2;
            s_LayerIgnore[layer2] |= 1 << layer1;
        }

        public static void Simulate(float step) { Internal_Step(step); }

        internal static void Internal_Reset()
        {
            autoSimulation = true;
            Array.Clear(s_LayerIgnore, 0, 32);
            s_Contacts.Clear();
        }

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, out RaycastHit hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, Math.Max(radius, 0f), out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, Math.Max(radius, 0f), out hitInfo, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Overlap(Shape.Capsule(position, position, radius), layerMask);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            return Overlap(Shape.Box(center, halfExtents, orientation), layerMask);
        }

        // Triggers are hit too (Unity's default, queriesHitTriggers).
        static bool Queried(Collider c, int layerMask)
        {
            return c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        static Collider[] Overlap(Shape query, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (!Queried(c, layerMask)) continue;
                Shape s = c.World();
                if (s.BoundsTouch(query, 0f) && s.Contact(query, out Vector3 n, out float depth) && depth > Shape.Slop)
                    found.Add(c);
            }
            return found.ToArray();
        }

        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float len = direction.magnitude;
            if (len < 1e-9f || maxDistance < 0f) return false;
            Vector3 d = direction / len;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (!Queried(c, layerMask)) continue;
                Shape s = c.World();
                if (!s.RayBounds(origin, d, radius, best)) continue;
                if (!s.Cast(origin, d, radius, out float t, out Vector3 n) || t > best) continue;
                best = t;
                found = true;
                hitInfo.m_Collider = c;
                hitInfo.distance = t;
                hitInfo.normal = n;
                hitInfo.point = origin + d * t - n * radius;
            }
            return found;
        }

        // ---- the fixed step ----

        internal static void Internal_Step(float dt)
        {
            List<Rigidbody> bodies = Engine.Live<Rigidbody>();
            Dictionary<GameObject, Rigidbody> byObject = new Dictionary<GameObject, Rigidbody>();
            foreach (Rigidbody rb in bodies)
            {
                rb.Integrate(dt);
                if (!byObject.ContainsKey(rb.gameObject)) byObject.Add(rb.gameObject, rb);
            }

            List<Item> items = new List<Item>();
            List<Item> bodied = new List<Item>();
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (!c.enabled) continue;
                Item it = new Item { col = c, layer = c.gameObject.layer, shape = c.World() };
                for (Transform t = c.transform; t != null && it.body == null; t = t.parent)
                    byObject.TryGetValue(t.gameObject, out it.body);
                items.Add(it);
                if (it.body != null) { it.index = bodied.Count; bodied.Add(it); }
            }

            // Push dynamic bodies out of solid colliders along the smallest overlap.
            foreach (Item it in bodied)
            {
                if (!it.dyn || it.col.isTrigger) continue;
                foreach (Item o in items)
                {
                    if (!it.shape.BoundsTouch(o.shape, 0f) || o.col.isTrigger || !Interacts(it, o) || (o.dyn && o.index < it.index)) continue;
                    if (!it.shape.Contact(o.shape, out Vector3 n, out float depth) || depth <= Shape.Slop) continue;
                    float share = 1f;
                    if (o.dyn && (o.body.mass + it.body.mass) > 0f) share = o.body.mass / (o.body.mass + it.body.mass);
                    it.body.Push(n * depth * share, n);
                    if (o.dyn) o.body.Push(-n * depth * (1f - share), -n);
                    Refresh(items, it.body);
                    if (o.dyn) Refresh(items, o.body);
                }
            }

            // Contacts: triggers where one side has a body, collisions where one side is dynamic.
            Dictionary<long, Pair> now = new Dictionary<long, Pair>();
            foreach (Item it in bodied)
            {
                foreach (Item o in items)
                {
                    if (!it.shape.BoundsTouch(o.shape, Shape.Slop) || !Interacts(it, o) || (o.body != null && o.index < it.index)) continue;
                    bool trigger = it.col.isTrigger || o.col.isTrigger;
                    if (!trigger && !it.dyn && !o.dyn) continue;
                    if (!it.shape.Contact(o.shape, out Vector3 n, out float depth)) continue;
                    int ia = it.col.GetInstanceID(), ib = o.col.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    now[key] = new Pair { a = it, b = o, trigger = trigger };
                }
            }

            List<Action> messages = new List<Action>();
            foreach (KeyValuePair<long, Pair> kv in now)
            {
                Pair p = kv.Value;
                bool stay = s_Contacts.TryGetValue(kv.Key, out Pair old) && old.trigger == p.trigger;
                if (p.trigger)
                {
                    string m = stay ? "OnTriggerStay" : "OnTriggerEnter";
                    messages.Add(() => { Send(p.a, m, p.b.col); Send(p.b, m, p.a.col); });
                }
                else if (!stay)
                {
                    // Only OnCollisionEnter is sent. Unity also sends OnCollisionStay each step
                    // and OnCollisionExit when contact ends, and neither happens here.
                    messages.Add(() => { Send(p.a, "OnCollisionEnter", new Collision { m_Collider = p.b.col }); Send(p.b, "OnCollisionEnter", new Collision { m_Collider = p.a.col }); });
                }
            }
            foreach (KeyValuePair<long, Pair> kv in s_Contacts)
            {
                Pair p = kv.Value;
                // Like Unity, a collider disabled, deactivated or destroyed inside a trigger sends no exit.
                if (p.trigger && (!now.TryGetValue(kv.Key, out Pair cur) || !cur.trigger) && Present(p.a.col) && Present(p.b.col))
                    messages.Add(() => { Send(p.a, "OnTriggerExit", p.b.col); Send(p.b, "OnTriggerExit", p.a.col); });
            }
            s_Contacts = now;
            foreach (Action m in messages) m();
        }

        static bool Present(Collider c)
        {
            return c && c.enabled && c.gameObject.activeInHierarchy;
        }

        static bool Interacts(Item a, Item b)
        {
            if (a == b || (a.body != null && a.body == b.body)) return false;
            return (s_LayerIgnore[a.layer] & (1 << b.layer)) == 0;
        }

        static void Refresh(List<Item> items, Rigidbody body)
        {
            foreach (Item i in items)
                if (i.body == body) i.shape = i.col.World();
        }

        static void Send(Item self, string method, object arg)
        {
            if (self.col == null) return;
            GameObject go = self.col.gameObject;
            go.Internal_SendMessage(method, arg);
            if (self.body != null && self.body.gameObject != go && self.body.gameObject != null)
                self.body.gameObject.Internal_SendMessage(method, arg);
        }
    }
}
