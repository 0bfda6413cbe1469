// Stand-in for the Unity engine's physics: Rigidbody moved by its velocity each frame, colliders with sizes, sphere queries; collisions are delivered by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second around each axis.</summary>
        public Vector3 angularVelocity;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        /// <summary>Force and Acceleration act over this frame's time; Impulse and VelocityChange at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                // The change is applied at once with this frame's deltaTime. Unity instead gathers
                // forces and applies them at the next physics step using the fixed timestep.
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>
        /// The body moves only by its velocity and angular velocity, with no gravity, drag or
        /// collision response, while a Unity Rigidbody falls under gravity by default.
        /// </summary>
        internal override void Tick(float deltaTime)
        {
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * deltaTime;
            Vector3 w = angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            if (w != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(w.magnitude * deltaTime * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The world box around the collider; a mesh collider stands for a unit mesh scaled with its object.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, LocalSize())); }
        }

        internal virtual Vector3 LocalSize() { return Vector3.one; }

        /// <summary>The distance from the point to the collider's surface, 0 inside.</summary>
        internal virtual float Distance(Vector3 point)
        {
            Bounds b = bounds;
            Vector3 d = point - b.center;
            d = new Vector3(Math.Max(0, Math.Abs(d.x) - b.extents.x), Math.Max(0, Math.Abs(d.y) - b.extents.y), Math.Max(0, Math.Abs(d.z) - b.extents.z));
            return d.magnitude;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 LocalSize() { return Vector3.one * radius * 2; }

        internal override float Distance(Vector3 point)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return Math.Max(0, (point - transform.position).magnitude - r);
        }
    }

    public class MeshCollider : Collider
    {
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collision(GameObject other, Vector3 point, Vector3 normal)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = point, normal = normal } };
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint[] contacts { get; private set; }
    }

    public struct RaycastHit
    {
        public Collider collider;

        /// <summary>
        /// Unity gives the transform of the attached Rigidbody when there is one, and its rigidbody
        /// is the collider's attachedRigidbody, which may sit on a parent. Here, both come from the
        /// collider's own object.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders()
        {
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled)
                            yield return c;
        }

        /// <summary>True when an enabled collider of the scene touches the sphere.</summary>
        public static bool CheckSphere(Vector3 position, float radius)
        {
            foreach (Collider c in Colliders())
                if (c.Distance(position) <= radius)
                    return true;
            return false;
        }

        /// <summary>Every enabled collider that the sphere touches as it moves along the direction.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                float along = Mathf.Clamp(Vector3.Dot(c.transform.position - origin, direction), 0, maxDistance);
                Vector3 closest = origin + direction * along;
                if (c.Distance(closest) <= radius)
                    hits.Add(new RaycastHit { collider = c });
            }
            return hits.ToArray();
        }
    }
}
