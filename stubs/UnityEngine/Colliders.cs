// Stand-in of the game engine (Unity): colliders, as plain convex shapes in world space (sphere, box, capsule,
// mesh as its unit box scaled by the transform). The terrain collider is in Terrain.cs.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_bEnabled = true;
        public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        internal bool IsLive { get { return m_bEnabled && !m_bDestroyed && gameObject.activeInHierarchy; } }
        internal virtual Vector3 Center { get { return transform.position; } }
        /// <summary>The point of the shape nearest p (p itself when inside).</summary>
        internal virtual Vector3 Closest(Vector3 p) { return Center; }
        internal virtual void Aabb(out Vector3 lo, out Vector3 hi) { lo = hi = Center; }

        /// <summary>Where the ray (unit direction) enters the shape within max: sphere tracing from the box entry.</summary>
        internal virtual bool RayHit(Vector3 o, Vector3 d, float max, out float t, out Vector3 n)
        {
            t = 0f; n = -d;
            Vector3 lo, hi; float t0, t1;
            Aabb(out lo, out hi);
            if (!Slab(o, d, lo - Vector3.one * 0.01f, hi + Vector3.one * 0.01f, out t0, out t1) || t0 > max) return false;
            if ((Closest(o) - o).sqrMagnitude < 1e-10f) return false;
            t1 = Mathf.Min(t1, max);
            for (int i = 0; i < 256 && t0 <= t1; i++)
            {
                Vector3 p = o + d * (t = t0);
                float dist = (Closest(p) - p).magnitude;
                if (dist < 1e-4f)
                {
                    Vector3 b = p - d * 0.01f, nb = b - Closest(b);
                    if (nb.sqrMagnitude > 1e-12f) n = nb.normalized;
                    return true;
                }
                t0 += dist;
            }
            return false;
        }

        internal static bool Slab(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float t0, out float t1)
        {
            t0 = 0f; t1 = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                if (a > b) { float s = a; a = b; b = s; }
                t0 = Mathf.Max(t0, a); t1 = Mathf.Min(t1, b);
                if (t0 > t1) return false;
            }
            return true;
        }

        internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

        // Box shape shared by BoxCollider and MeshCollider: centre and size in local space, turned with the transform.
        internal Vector3 BoxClosest(Vector3 center, Vector3 size, Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center), half = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 l = Quaternion.Inverse(r) * (p - c);
            for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], -half[i], half[i]);
            return c + r * l;
        }
        internal void BoxAabb(Vector3 center, Vector3 size, out Vector3 lo, out Vector3 hi)
        {
            Vector3 c = transform.TransformPoint(center), half = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 e = Abs(r * new Vector3(half.x, 0, 0)) + Abs(r * new Vector3(0, half.y, 0)) + Abs(r * new Vector3(0, 0, half.z));
            lo = c - e; hi = c + e;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        float R { get { return radius * MaxAbs(transform.lossyScale); } }
        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = Center, v = p - c;
            return v.magnitude <= R ? p : c + v.normalized * R;
        }
        internal override void Aabb(out Vector3 lo, out Vector3 hi) { Vector3 c = Center, e = Vector3.one * R; lo = c - e; hi = c + e; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override Vector3 Closest(Vector3 p) { return BoxClosest(center, size, p); }
        internal override void Aabb(out Vector3 lo, out Vector3 hi) { BoxAabb(center, size, out lo, out hi); }
    }

    /// <summary>Taken as the box of its mesh: a unit box scaled and turned by the transform.</summary>
    public sealed class MeshCollider : Collider
    {
        /// <summary>
        /// Closest and Aabb use a unit box that the transform turns and scales, so the mesh's own
        /// shape and size play no part. Unity's MeshCollider collides with the shape of its
        /// sharedMesh.
        /// </summary>
        internal override Vector3 Closest(Vector3 p) { return BoxClosest(Vector3.zero, Vector3.one, p); }
        internal override void Aabb(out Vector3 lo, out Vector3 hi) { BoxAabb(Vector3.zero, Vector3.one, out lo, out hi); }
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>The axis of the height: 0 x, 1 y, 2 z.</summary>
        public int direction { get; set; } = 1;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = Abs(transform.lossyScale), axis = Vector3.zero;
            axis[direction] = 1f;
            r = radius * Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float half = Mathf.Max(0f, height * s[direction] * 0.5f - r);
            axis = transform.rotation * axis;
            a = Center - axis * half; b = Center + axis * half;
        }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 a, b; float r;
            Segment(out a, out b, out r);
            Vector3 ab = b - a;
            float k = ab.sqrMagnitude < 1e-12f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude);
            Vector3 s = a + ab * k, v = p - s;
            return v.magnitude <= r ? p : s + v.normalized * r;
        }
        internal override void Aabb(out Vector3 lo, out Vector3 hi)
        {
            Vector3 a, b; float r;
            Segment(out a, out b, out r);
            lo = new Vector3(Mathf.Min(a.x, b.x) - r, Mathf.Min(a.y, b.y) - r, Mathf.Min(a.z, b.z) - r);
            hi = new Vector3(Mathf.Max(a.x, b.x) + r, Mathf.Max(a.y, b.y) + r, Mathf.Max(a.z, b.z) + r);
        }
    }
}
