// Engine stand-in: UnityEngine.Rigidbody and its enums (integrated by Physics.Internal_Step).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Bodies move by simple explicit steps with no gravity: useGravity is kept but never read,
    /// unlike Unity. ForceMode also lacks Unity's VelocityChange.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete = 0, ContinuousDynamic = 2 }

    /// <summary>
    /// Unity's FreezePositionX (2), FreezePositionZ (8) and FreezePosition (14) are missing here,
    /// though FreezeAll sets their bits and Free honors them.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag = 0f;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;

        [NonSerialized] Vector3 m_Velocity, m_AngularVelocity, m_Accel, m_AngularAccel, m_MoveTarget;
        [NonSerialized] bool m_Moving;
        [NonSerialized] internal bool m_Pushed;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        /// <summary>
        /// Read-only here, while Unity lets angularVelocity be set.
        /// </summary>
        public Vector3 angularVelocity { get { return m_AngularVelocity; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void MovePosition(Vector3 position)
        {
            m_MoveTarget = position;
            m_Moving = true;
        }

        public bool IsSleeping()
        {
            return !m_Pushed && !m_Moving && m_Velocity.sqrMagnitude < 1e-4f && m_AngularVelocity.sqrMagnitude < 1e-4f;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            Add(ref m_Velocity, ref m_Accel, force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            Add(ref m_AngularVelocity, ref m_AngularAccel, torque, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            AddTorque(transform.TransformDirection(torque), mode);
        }

        // Torque uses a unit inertia per unit mass (no inertia tensor).
        void Add(ref Vector3 vel, ref Vector3 acc, Vector3 f, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: acc += f / m; break;
                case ForceMode.Acceleration: acc += f; break;
                case ForceMode.Impulse: vel += f / m; break;
            }
        }

        internal Vector3 Free(Vector3 v, int shift)
        {
            for (int i = 0; i < 3; i++)
                if (((int)constraints & (2 << (i + shift))) != 0) v[i] = 0f;
            return v;
        }

        internal void Integrate(float dt)
        {
            m_Pushed = false;
            Transform t = transform;
            if (isKinematic)
            {
                m_Velocity = m_AngularVelocity = m_Accel = m_AngularAccel = Vector3.zero;
                if (m_Moving) t.position = m_MoveTarget;
                m_Moving = false;
                return;
            }
            m_Velocity = Free((m_Velocity + m_Accel * dt) * (1f / (1f + drag * dt)), 0);
            m_AngularVelocity = Free(Vector3.ClampMagnitude((m_AngularVelocity + m_AngularAccel * dt) * (1f / (1f + angularDrag * dt)), maxAngularVelocity), 3);
            m_Accel = m_AngularAccel = Vector3.zero;
            Vector3 p = t.position;
            if (m_Moving) p += Free(m_MoveTarget - p, 0);
            m_Moving = false;
            t.position = p + m_Velocity * dt;
            float w = m_AngularVelocity.magnitude;
            if (w > 1e-6f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, m_AngularVelocity / w) * t.rotation;
        }

        internal void Push(Vector3 move, Vector3 n)
        {
            move = Free(move, 0);
            if (move.sqrMagnitude < 1e-10f) return;
            transform.position += move;
            m_Pushed = true;
            float into = Vector3.Dot(m_Velocity, n);
            if (into < 0f) m_Velocity = Free(m_Velocity - n * into, 0);
        }
    }
}
