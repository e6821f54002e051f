// Stand-in for the engine (UnityEngine): plain but real physics — Rigidbody integrated each fixed step (gravity,
// forces, drag), sphere and axis-aligned box colliders (scale applied, rotation ignored), sphere–box contacts raising
// OnTriggerEnter / OnCollisionEnter once per contact with solid boxes pushing the sphere out, Physics.Raycast, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag = 0f, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        internal Vector3 m_accel;

        public Vector3 position { get { return transform.position; } }

        /// <summary>A force, applied at the next fixed step as F·dt/m.</summary>
        public void AddForce(Vector3 force) { m_accel += force / mass; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal bool Usable { get { return enabled && !m_destroyed && m_go.activeInHierarchy; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal void World(out Vector3 min, out Vector3 max)
        {
            // Only position and scale are applied, so the box stays axis-aligned whatever the
            // transform's rotation, unlike Unity's BoxCollider, which turns with it.
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = c - s; max = c + s;
        }
    }

    /// <summary>
    /// Carries only otherCollider, while Unity's ContactPoint also gives the point, normal and
    /// separation.
    /// </summary>
    public struct ContactPoint { public Collider otherCollider { get; internal set; } }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly string[] s_names = new string[32];
        static LayerMask()
        {
            string[] fixedNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "ShootTarget", "Ball", "Player", "Keeper", "Field" };
            Array.Copy(fixedNames, s_names, fixedNames.Length);
        }
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_names, layerName); }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer;
        const float Skin = 0.01f;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();

        internal static void HostReset() { gravity = new Vector3(0, -9.81f, 0); s_contacts.Clear(); }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in EngineLoop.s_bodies.ToArray())
            {
                if (rb.m_destroyed || !rb.m_go.activeInHierarchy) continue;
                if (rb.isKinematic) { rb.m_accel = Vector3.zero; continue; }
                Vector3 v = rb.velocity + rb.m_accel * dt;
                if (rb.useGravity) v += gravity * dt;
                rb.velocity = v * (1f / (1f + rb.drag * dt));
                rb.m_accel = Vector3.zero;
                rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
                rb.transform.position += rb.velocity * dt;
                float w = rb.angularVelocity.magnitude;
                if (w > 1e-6f) rb.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity / w) * rb.transform.rotation;
            }
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<Action>();
            foreach (Collider a in EngineLoop.s_colliders.ToArray())
            {
                // Only sphere-against-box pairs are tested, so two spheres or two boxes never
                // touch here, while Unity handles every pair of collider shapes.
                if (!(a is SphereCollider s) || !s.Usable) continue;
                Rigidbody rs = s.attachedRigidbody;
                foreach (Collider b in EngineLoop.s_colliders.ToArray())
                {
                    if (!(b is BoxCollider box) || !box.Usable || box.m_go == s.m_go) continue;
                    Rigidbody rbx = box.attachedRigidbody;
                    if (rs == null && rbx == null) continue;
                    bool trigger = s.isTrigger || box.isTrigger;
                    if (!trigger && (rs == null || rs.isKinematic) && (rbx == null || rbx.isKinematic)) continue;
                    var key = (a, b);
                    bool had = s_contacts.Contains(key);
                    if (!Overlap(s, box, had ? Skin : 0f, out Vector3 normal, out float depth)) continue;
                    now.Add(key);
                    Vector3 rel = (rs == null ? Vector3.zero : rs.velocity) - (rbx == null ? Vector3.zero : rbx.velocity);
                    // The response only lifts the sphere out and removes its approaching normal
                    // speed: there is no bounce, friction or mass ratio, and a box's body is never
                    // moved, unlike Unity's solver.
                    if (!trigger && rs != null && !rs.isKinematic)
                    {
                        if (depth > 0) rs.transform.position += normal * depth;
                        float vn = Vector3.Dot(rel, normal);
                        if (vn < 0) rs.velocity -= normal * vn;
                    }
                    // Only Enter messages are raised here; Unity also sends Stay and Exit
                    // messages.
                    if (had) continue;
                    if (trigger) events.Add(() => { Notify(s, rs, "OnTriggerEnter", box); Notify(box, rbx, "OnTriggerEnter", s); });
                    else events.Add(() =>
                    {
                        Notify(s, rs, "OnCollisionEnter", MakeCollision(box));
                        Notify(box, rbx, "OnCollisionEnter", MakeCollision(s));
                    });
                }
            }
            s_contacts = now;
            foreach (Action e in events) e();
        }

        static Collision MakeCollision(Collider other)
        {
            return new Collision { collider = other, contacts = new[] { new ContactPoint { otherCollider = other } } };
        }

        // Sends to the collider's object and, when the body sits higher up, to the body's object (disabled scripts too).
        static void Notify(Collider c, Rigidbody rb, string message, object arg)
        {
            if (c.m_destroyed || !c.m_go.activeInHierarchy) return;
            EngineLoop.Send(c.m_go, message, arg);
            if (rb != null && rb.m_go != c.m_go) EngineLoop.Send(rb.m_go, message, arg);
        }

        /// <summary>Sphere against box; normal points from the box to the sphere, depth is how far to push the sphere out.</summary>
        static bool Overlap(SphereCollider s, BoxCollider b, float skin, out Vector3 normal, out float depth)
        {
            Vector3 c = s.WorldCenter; float r = s.WorldRadius;
            b.World(out Vector3 min, out Vector3 max);
            Vector3 q = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            Vector3 d = c - q;
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                normal = d / dist; depth = r - dist;
                return dist < r + skin;
            }
            // centre inside the box: leave through the nearest face
            float[] gaps = { c.x - min.x, max.x - c.x, c.y - min.y, max.y - c.y, c.z - min.z, max.z - c.z };
            int best = 0;
            for (int i = 1; i < 6; i++) if (gaps[i] < gaps[best]) best = i;
            Vector3[] dirs = { Vector3.left, Vector3.right, Vector3.down, Vector3.up, Vector3.back, Vector3.forward };
            normal = dirs[best]; depth = r + gaps[best];
            return true;
        }

        // ---- raycasts (triggers included; a collider the ray starts inside is not hit) ----
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            float len = direction.magnitude;
            if (len < 1e-9f) return false;
            Vector3 dir = direction / len;
            float bestT = maxDistance;
            bool found = false;
            foreach (Collider c in EngineLoop.s_colliders.ToArray())
            {
                if (!c.Usable || (layerMask & (1 << c.m_go.layer)) == 0) continue;
                float t;
                if (c is BoxCollider b ? RayBox(origin, dir, b, out t) : c is SphereCollider s && RaySphere(origin, dir, s, out t))
                {
                    if (t > bestT) continue;
                    bestT = t; found = true;
                    hitInfo = new RaycastHit { point = origin + dir * t, collider = c };
                }
            }
            return found;
        }

        static bool RayBox(Vector3 o, Vector3 d, BoxCollider b, out float t)
        {
            b.World(out Vector3 min, out Vector3 max);
            t = 0;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-12f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0 || axis < 0) return false;
            t = tmin;
            return true;
        }

        static bool RaySphere(Vector3 o, Vector3 d, SphereCollider s, out float t)
        {
            Vector3 c = s.WorldCenter; float r = s.WorldRadius;
            t = 0;
            Vector3 m = o - c;
            float bq = Vector3.Dot(m, d), cq = m.sqrMagnitude - r * r;
            if (cq <= 0) return false;
            float disc = bq * bq - cq;
            if (disc < 0 || bq > 0) return false;
            t = -bq - (float)Math.Sqrt(disc);
            return true;
        }
    }
}
