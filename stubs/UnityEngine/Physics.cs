// Stand-in of the game engine (Unity): 3D physics, plain. Layers, raycasts, overlap queries, rigidbodies
// integrated each fixed step and stopped by the terrain, trigger and collision messages, 2D circles pushed apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Host side: the layer table and navigation areas the launcher fills (the project's settings).</summary>
    public static class PhysicsHost
    {
        /// <summary>Names layer <paramref name="index"/> (0..31). Default 0 and Ignore Raycast 2 are there from the start.</summary>
        public static void RegisterLayer(int index, string name) { PhysicsWorld.s_layers[index] = name ?? ""; }
        /// <summary>Names a navigation area (Walkable 0, Not Walkable 1, Jump 2 are built in).</summary>
        public static void RegisterNavMeshArea(int index, string name) { PhysicsWorld.s_areas[name] = index; }
    }

    /// <summary>The physics world's static state, cleared by EngineHost.Reset.</summary>
    static class PhysicsWorld
    {
        internal static readonly string[] s_layers = new string[32];
        internal static readonly Dictionary<string, int> s_areas = new Dictionary<string, int>();
        internal static Vector3 s_gravity;
        internal static Dictionary<long, Collider[]> s_contacts = new Dictionary<long, Collider[]>();

        static PhysicsWorld() { EngineHost.EngineReset += Reset; Reset(); }
        static void Reset()
        {
            for (int i = 0; i < s_layers.Length; i++) s_layers[i] = "";
            // Only Default and Ignore Raycast are named here. Unity also builds in TransparentFX
            // (1), Water (4) and UI (5), so in this stub NameToLayer gives -1 for those names
            // until the host registers them.
            s_layers[0] = "Default"; s_layers[2] = "Ignore Raycast";
            s_areas.Clear(); s_areas["Walkable"] = 0; s_areas["Not Walkable"] = 1; s_areas["Jump"] = 2;
            s_gravity = new Vector3(0f, -9.81f, 0f);
            s_contacts.Clear();
        }
    }

    [Serializable]
    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(PhysicsWorld.s_layers, layerName); }
        public static string LayerToName(int layer) { return layer < 0 || layer > 31 ? "" : PhysicsWorld.s_layers[layer]; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>The transform of the rigidbody hit, or of the collider when it has none.</summary>
        public Transform transform
        {
            get { if (collider == null) return null; Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; }
        }
    }

    public static partial class Physics
    {
        const int DefaultRaycastLayers = ~4, AllLayers = -1;
        public static Vector3 gravity { get { return PhysicsWorld.s_gravity; } set { PhysicsWorld.s_gravity = value; } }

        static List<Collider> Colliders() { return EngineHost.Live<Collider>().Where(c => c.enabled).ToList(); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        /// <summary>The nearest collider (triggers included) on a layer of the mask that the ray enters within maxDistance;
        /// a collider holding the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance; bool found = false;
            foreach (Collider c in Colliders())
            {
                float t; Vector3 n;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.RayHit(origin, d, best, out t, out n) || t > best) continue;
                best = t; found = true;
                hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
            }
            return found;
        }

        /// <summary>Every collider on a layer of the mask that touches the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.Closest(position) - position).magnitude <= radius).ToArray();
        }

        /// <summary>One fixed step: bodies move, touching pairs get their messages, 2D circles are pushed apart.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in EngineHost.Live<Rigidbody>()) if (!rb.m_bDestroyed) rb.Step(dt);
            Contacts();
            Circles2D();
        }

        static void Contacts()
        {
            List<Collider> all = Colliders();
            var bodies = all.Select(c => c.attachedRigidbody).ToList();
            var boxes = all.Select(c => { Vector3 lo, hi; c.Aabb(out lo, out hi); return new[] { lo, hi }; }).ToList();
            var now = new Dictionary<long, Collider[]>();
            var events = new List<KeyValuePair<Collider[], string>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    if (!BoxesTouch(boxes[i], boxes[j]) || !Overlap(all[i], all[j])) continue;
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    long key = ((long)all[i].GetInstanceID() << 32) | (uint)all[j].GetInstanceID();
                    var pair = new[] { all[i], all[j] };
                    now[key] = pair;
                    events.Add(new KeyValuePair<Collider[], string>(pair, PhysicsWorld.s_contacts.ContainsKey(key) ? "Stay" : "Enter"));
                }
            foreach (var old in PhysicsWorld.s_contacts)
                if (!now.ContainsKey(old.Key)) events.Add(new KeyValuePair<Collider[], string>(old.Value, "Exit"));
            PhysicsWorld.s_contacts = now;
            foreach (var e in events)
            {
                Collider a = e.Key[0], b = e.Key[1];
                if (!a.IsLive || !b.IsLive) continue;
                string msg = (a.isTrigger || b.isTrigger ? "OnTrigger" : "OnCollision") + e.Value;
                Send(a, b, msg); Send(b, a, msg);
            }
        }

        static void Send(Collider self, Collider other, string msg)
        {
            if (!self.IsLive) return;
            object arg = msg.StartsWith("OnTrigger") ? (object)other : new Collision(other);
            EngineHost.SendToObject(self.gameObject, msg, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) EngineHost.SendToObject(rb.gameObject, msg, arg);
        }

        static bool BoxesTouch(Vector3[] a, Vector3[] b)
        {
            const float e = 0.01f;
            return a[0].x <= b[1].x + e && b[0].x <= a[1].x + e && a[0].y <= b[1].y + e && b[0].y <= a[1].y + e && a[0].z <= b[1].z + e && b[0].z <= a[1].z + e;
        }

        /// <summary>Whether two convex shapes touch (within 0.01): alternating projections between them.</summary>
        static bool Overlap(Collider a, Collider b)
        {
            if (a is TerrainCollider) { Collider t = a; a = b; b = t; }
            Vector3 p = a.Center;
            for (int i = 0; i < 24; i++)
            {
                Vector3 q = b.Closest(p);
                if ((q - p).sqrMagnitude <= 1e-4f) return true;
                Vector3 p2 = a.Closest(q);
                if ((p2 - q).sqrMagnitude <= 1e-4f) return true;
                if ((p2 - p).sqrMagnitude < 1e-10f) break;
                p = p2;
            }
            return false;
        }

        /// <summary>
        /// Overlapping circles are only pushed apart here. No OnCollisionEnter2D,
        /// OnCollisionStay2D, OnCollisionExit2D or 2D trigger messages are sent, unlike Unity's 2D
        /// physics, and nothing checks for triggers.
        /// </summary>
        static void Circles2D()
        {
            List<CircleCollider2D> circles = EngineHost.Live<CircleCollider2D>().Where(c => c.enabled).ToList();
            var bodies = circles.Select(c => c.GetComponentInParent<Rigidbody2D>()).ToList();
            for (int i = 0; i < circles.Count; i++)
                for (int j = i + 1; j < circles.Count; j++)
                {
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    Vector2 pa = circles[i].transform.position, pb = circles[j].transform.position, d = pb - pa;
                    float dist = d.magnitude, overlap = circles[i].WorldRadius + circles[j].WorldRadius - dist;
                    if (overlap <= 0f) continue;
                    Vector3 n = dist > 1e-6f ? (Vector3)(d / dist) : Vector3.right;
                    float wa = ra == null ? 0f : rb == null ? 1f : rb.mass / (ra.mass + rb.mass);
                    if (ra != null) ra.transform.position -= n * overlap * wa;
                    if (rb != null) rb.transform.position += n * overlap * (1f - wa);
                }
        }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receives: the other collider and its object.</summary>
    public class Collision
    {
        /// <summary>
        /// Unlike Unity's Collision, this one carries no contact points, relative velocity or
        /// impulse. It holds only the other collider and what is reached through it.
        /// </summary>
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    /// <summary>A body moved each fixed step by its velocity, gravity and the forces added; it rests on the terrain.</summary>
    public sealed class Rigidbody : Component
    {
        Vector3 m_vAccel, m_vDeltaV;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = Mathf.Max(mass, 1e-7f);
            switch (mode)
            {
                case ForceMode.Force: m_vAccel += force / m; break;
                case ForceMode.Acceleration: m_vAccel += force; break;
                case ForceMode.Impulse: m_vDeltaV += force / m; break;
                default: m_vDeltaV += force; break;
            }
        }

        /// <summary>A force away from the explosion (moved down by upwardsModifier), falling off linearly to none at its radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            AddForce((transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized * f, mode);
        }

        /// <summary>
        /// Only terrain stops a body in this stub: bodies go through every other collider and only
        /// receive messages, whereas Unity's solver pushes non-trigger colliders apart. Drag and
        /// angular drag are not applied either.
        /// </summary>
        internal void Step(float dt)
        {
            Vector3 accel = m_vAccel, dv = m_vDeltaV;
            m_vAccel = m_vDeltaV = Vector3.zero;
            if (isKinematic) return;
            int c = (int)constraints;
            Vector3 v = velocity + dv + (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt, w = angularVelocity;
            for (int i = 0; i < 3; i++) { if ((c & ((int)RigidbodyConstraints.FreezePositionX << i)) != 0) v[i] = 0f; if ((c & ((int)RigidbodyConstraints.FreezeRotationX << i)) != 0) w[i] = 0f; }
            Vector3 pos = transform.position + v * dt;
            if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * Mathf.Rad2Deg * dt, w.normalized) * transform.rotation;
            // Resting on the terrain: the lowest solid collider of the body (or its pivot) stays on the ground.
            // A body whose colliders are all triggers or disabled goes through the ground, as does one
            // already far under it.
            float bottom = 0f; bool any = false, none = true;
            foreach (Collider col in GetComponentsInChildren<Collider>())
            {
                none &= col is TerrainCollider;
                if (!col.IsLive || col.isTrigger || col is TerrainCollider || col.attachedRigidbody != this) continue;
                Vector3 lo, hi; col.Aabb(out lo, out hi);
                bottom = any ? Mathf.Min(bottom, lo.y - transform.position.y) : lo.y - transform.position.y; any = true;
            }
            if ((c & (int)RigidbodyConstraints.FreezePositionY) == 0 && (any || none))
                foreach (TerrainCollider tc in EngineHost.Live<TerrainCollider>())
                {
                    float h;
                    if (!tc.enabled || !tc.Ground(pos.x, pos.z, out h) || pos.y + bottom > h + 0.01f) continue;
                    if (transform.position.y < h - 1f) continue;   // far under the ground: not held by it
                    pos.y = Mathf.Max(pos.y, h - bottom);
                    if (v.y < 0f) v.y = 0f;
                    Vector3 flat = new Vector3(v.x, 0f, v.z);
                    float slow = 0.6f * Physics.gravity.magnitude * dt, s = flat.magnitude;   // ground friction 0.6
                    v = s <= slow ? new Vector3(0f, v.y, 0f) : v - flat / s * slow;
                    break;
                }
            transform.position = pos;
            velocity = v;
        }
    }

    /// <summary>A 2D body in the x/y plane; touching circles are pushed apart by mass each fixed step.</summary>
    public sealed class Rigidbody2D : Component
    {
        /// <summary>
        /// This stub body has no velocity and no gravity. It moves only when the circle push-apart
        /// or a script moves its transform, whereas Unity's Rigidbody2D is driven by the 2D physics
        /// simulation.
        /// </summary>
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
        public float mass { get; set; } = 1f;
    }

    public sealed class CircleCollider2D : Behaviour
    {
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
