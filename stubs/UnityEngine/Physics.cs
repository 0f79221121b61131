// Stand-in for the engine's physics, not the real thing: plain physics. Rigidbodies move by
// velocity, forces and gravity, with no collision response. Colliders are axis-aligned world boxes.
// Overlapping pairs get trigger or collision messages, and raycasts and overlap tests use the same boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        [NonSerialized] Vector3 force; // ForceMode.Force, applied at the next physics step

        public void AddForce(Vector3 force) { this.force += force; }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            float distance = Vector3.Distance(transform.position, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius) return;
            Vector3 dir = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(dir.normalized * explosionForce * falloff);
        }

        internal void Integrate(float dt)
        {
            Vector3 f = force;
            force = Vector3.zero;
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (mass > 0f) velocity += f / mass * dt;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// The rigidbody on this object or the nearest parent, else null.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// World axis-aligned bounds.
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        // World AABB of a local box (center, half size) under the transform: scaled by lossyScale, rotated, then boxed.
        internal Bounds BoxBounds(Vector3 localCenter, Vector3 halfSize)
        {
            Vector3 h = Vector3.Scale(halfSize, transform.lossyScale);
            Quaternion r = transform.rotation;
            Vector3 e = Abs(r * new Vector3(h.x, 0, 0)) + Abs(r * new Vector3(0, h.y, 0)) + Abs(r * new Vector3(0, 0, h.z));
            return new Bounds(transform.TransformPoint(localCenter), e * 2f);
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() { return BoxBounds(center, size * 0.5f); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    /// What a receiver is told about the other collider of a collision.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2); // everything except "Ignore Raycast"
        const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// Nearest enabled collider whose bounds the ray enters within maxDistance; a ray starting inside a box does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Candidates(layerMask))
            {
                Bounds b = c.bounds;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Get(origin, i), di = Get(d, i), lo = Get(b.min, i), hi = Get(b.max, i);
                    if (Mathf.Abs(di) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / di, t2 = (hi - o) / di;
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    if (t2 < tmax) tmax = t2;
                    miss = tmin > tmax;
                }
                if (miss || axis < 0 || tmin < 0f || tmin > maxDistance || (found && tmin >= hitInfo.distance)) continue;
                Vector3 n = Vector3.zero;
                Set(ref n, axis, Get(d, axis) > 0f ? -1f : 1f);
                hitInfo = new RaycastHit { collider = c, point = origin + d * tmin, normal = n, distance = tmin };
                found = true;
            }
            return found;
        }

        /// Enabled colliders whose bounds come within radius of position.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask))
            {
                Bounds b = c.bounds;
                Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
                if ((closest - position).sqrMagnitude <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }

        static IEnumerable<Collider> Candidates(int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0) yield return c;
        }

        static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static void Set(ref Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; }

        // Overlapping pairs of the last step, keyed by the ordered instance ids and whether it is a trigger pair.
        static Dictionary<(int, int, bool), (Collider, Collider)> pairs = new Dictionary<(int, int, bool), (Collider, Collider)>();

        /// Called by the host once per fixed step, after FixedUpdate: moves bodies, then sends
        /// Enter/Stay/Exit for overlapping pairs. A pair whose collider was destroyed, disabled or
        /// deactivated is dropped without Exit.
        internal static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(Time.fixedDeltaTime);

            var cols = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) cols.Add(c);
            var bounds = cols.ConvertAll(c => c.bounds);
            var now = new Dictionary<(int, int, bool), (Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (!Overlaps(bounds[i], bounds[j])) continue;
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ReferenceEquals(ra, rb)) continue; // two colliders of one body
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider x = a; a = b; b = x; }
                    now[(a.GetInstanceID(), b.GetInstanceID(), trigger)] = (a, b);
                }

            var last = pairs;
            pairs = now;
            foreach (var p in now)
                Send(p.Key.Item3, last.ContainsKey(p.Key) ? "Stay" : "Enter", p.Value.Item1, p.Value.Item2);
            foreach (var p in last)
                if (!now.ContainsKey(p.Key) && Live(p.Value.Item1) && Live(p.Value.Item2))
                    Send(p.Key.Item3, "Exit", p.Value.Item1, p.Value.Item2);
        }

        /// For the host's reset: forgets the last step's pairs and restores gravity.
        internal static void Reset() { pairs.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }
        static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static bool Overlaps(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        static void Send(bool trigger, string phase, Collider a, Collider b)
        {
            if (trigger)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
                return;
            }
            Deliver(a, "OnCollision" + phase, MakeCollision(a, b, phase == "Exit"));
            Deliver(b, "OnCollision" + phase, MakeCollision(b, a, phase == "Exit"));
        }

        // Collision as seen by self: the other collider, one contact at the middle of the overlap,
        // normal along the axis of least penetration pointing from other toward self.
        static Collision MakeCollision(Collider self, Collider other, bool exit)
        {
            var col = new Collision { collider = other, rigidbody = other.attachedRigidbody, contacts = new ContactPoint[0] };
            if (exit) return col;
            Bounds s = self.bounds, o = other.bounds;
            Vector3 lo = Vector3.Max(s.min, o.min), hi = Vector3.Min(s.max, o.max);
            int axis = 0;
            for (int i = 1; i < 3; i++) if (Get(hi, i) - Get(lo, i) < Get(hi, axis) - Get(lo, axis)) axis = i;
            Vector3 n = Vector3.zero;
            Set(ref n, axis, Get(s.center, axis) >= Get(o.center, axis) ? 1f : -1f);
            col.contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = n } };
            return col;
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void Deliver(Collider self, string message, object arg)
        {
            Rigidbody rb = self.attachedRigidbody;
            GameObject go = self.gameObject;
            Message(go, message, arg);
            if (rb != null && !ReferenceEquals(rb.gameObject, go)) Message(rb.gameObject, message, arg);
        }

        // An exception in a handler is logged and the other messages still go out, as in the engine.
        static void Message(GameObject go, string message, object arg)
        {
            if (go == null) return;
            try { go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver); }
            catch (Exception e) { Debug.LogError(e.InnerException ?? e); }
        }
    }
}
