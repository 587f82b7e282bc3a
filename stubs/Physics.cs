// Stand-in for Unity's physics (UnityEngine): plain axis-aligned boxes, gravity, landing on solid
// boxes, contacts, triggers and raycasts. Not Unity's code and not a physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector3 Size => Vector3.one;

        // The box: the object's position, and its absolute lossy scale times the size.
        internal Vector3 Min => transform.position - Extents;
        internal Vector3 Max => transform.position + Extents;
        /// <summary>
        /// Rotation is ignored: the box stays axis-aligned however the object turns, whereas
        /// Unity's colliders turn with their object.
        /// </summary>
        Vector3 Extents
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, Size);
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a = Min, b = Max, c = other.Min, d = other.Max;
            return a.x < d.x && b.x > c.x && a.y < d.y && b.y > c.y && a.z < d.z && b.z > c.z;
        }
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// There is no center offset, so the box is always centred on the object's position, unlike
        /// Unity's BoxCollider, which has a center.
        /// </summary>
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    /// <summary>A unit box.</summary>
    public class MeshCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float maxAngularVelocity = 7f;
        internal Vector3 torque;
        internal HashSet<Collider> contacts = new HashSet<Collider>();
        internal HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => this.torque += transform.rotation * torque;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>Each user layer name gets its own number from 8 on.</summary>
        public static int NameToLayer(string layerName)
        {
            // A name not seen before gets the next number from 8, whereas Unity returns -1 for a
            // name that no layer has.
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = 8 + layers.Count - 5;
            return layer;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static List<Collider> Colliders() =>
            Host.Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = RaycastAll(origin, direction, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        /// <summary>Boxes the ray enters within maxDistance; a ray starting inside a box misses it.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = ~4)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 min = c.Min, max = c.Max;
                bool miss = false;
                foreach ((float o, float v, float lo, float hi) in new[] { (origin.x, d.x, min.x, max.x), (origin.y, d.y, min.y, max.y), (origin.z, d.z, min.z, max.z) })
                {
                    if (Math.Abs(v) < 1e-7f)
                    {
                        miss |= o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!miss && near <= far && near >= 0 && near <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = near });
            }
            return hits.ToArray();
        }

        /// <summary>
        /// One fixed step: each body turns by its torque, falls and moves by its velocity (unless
        /// kinematic), comes to rest on a solid box it comes down onto, and gets contact and trigger
        /// messages as they begin.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider> all = Colliders();
            foreach (Rigidbody body in Host.Live().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                if (body.destroyed) continue;
                List<Collider> own = all.Where(c => IsUnder(c.transform, body.transform)).ToList();
                List<Collider> others = all.Except(own).ToList();
                List<Collider> solid = own.Where(c => !c.isTrigger).ToList();

                body.angularVelocity += body.torque * dt;
                body.torque = Vector3.zero;
                if (body.angularVelocity.magnitude > body.maxAngularVelocity)
                    body.angularVelocity = body.angularVelocity.normalized * body.maxAngularVelocity;

                var touching = new HashSet<Collider>();
                // A body with no solid collider of its own neither falls nor moves here, whereas
                // Unity still moves such a body by gravity and velocity.
                if (!body.isKinematic && solid.Count > 0)
                {
                    if (body.useGravity)
                        body.velocity += gravity * dt;
                    float bottom = solid.Min(c => c.Min.y);
                    body.transform.position += body.velocity * dt;
                    List<Collider> under = others.Where(c => !c.isTrigger && bottom >= c.Max.y - 0.01f && solid.Any(s => s.Overlaps(c))).ToList();
                    if (under.Count > 0 && body.velocity.y <= 0)
                    {
                        body.transform.position += Vector3.up * (under.Max(c => c.Max.y) - solid.Min(c => c.Min.y));
                        body.velocity.y = 0;
                        touching.UnionWith(under);
                    }
                }
                foreach (Collider c in touching.Except(body.contacts).ToList())
                    Contact("OnCollisionEnter", body, c);
                foreach (Collider c in body.contacts.Except(touching).ToList())
                    Contact("OnCollisionExit", body, c);
                body.contacts = touching;

                var pairs = new HashSet<(Collider, Collider)>();
                foreach (Collider a in own)
                    foreach (Collider b in others)
                        if ((a.isTrigger || b.isTrigger) && a.Overlaps(b))
                            pairs.Add((a, b));
                // Only OnTriggerEnter is sent: a pair that stops overlapping just drops out of the
                // set, with no OnTriggerExit as Unity would send.
                foreach ((Collider a, Collider b) in pairs.Except(body.overlaps).ToList())
                {
                    Host.Send(a.gameObject, "OnTriggerEnter", b);
                    Host.Send(b.gameObject, "OnTriggerEnter", a);
                }
                body.overlaps = pairs;
            }
        }

        static bool IsUnder(Transform t, Transform root) => t == root || (t.parent != null && IsUnder(t.parent, root));

        static void Contact(string message, Rigidbody body, Collider c)
        {
            Host.Send(body.gameObject, message, new Collision { gameObject = c.gameObject, collider = c });
            // The Collision sent to the other object has no collider set, so its collider is null
            // there, whereas Unity fills it in.
            Host.Send(c.gameObject, message, new Collision { gameObject = body.gameObject });
        }
    }
}
