// Stand-in of the game engine (Unity): the terrain, a real heightmap. Its collider is what rigidbodies rest on
// and raycasts hit; its area is the navigation mesh (Navigation.cs).
using System;

namespace UnityEngine
{
    /// <summary>A square heightmap of normalised heights (0..1, indexed [y, x]) spread over size (size.y the top height).</summary>
    public sealed class TerrainData : Object
    {
        float[,] m_heights = new float[33, 33];
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);

        /// <summary>Samples per side (33..4097); setting it clears the heights.</summary>
        public int heightmapResolution
        {
            get { return m_heights.GetLength(1); }
            set { int n = Mathf.Clamp(value, 33, 4097); m_heights = new float[n, n]; }
        }
        public int heightmapWidth { get { return m_heights.GetLength(1); } }
        public int heightmapHeight { get { return m_heights.GetLength(0); } }

        /// <summary>The height in world units (above the terrain's base) of sample (x, y), clamped to the map.</summary>
        public float GetHeight(int x, int y)
        {
            return m_heights[Mathf.Clamp(y, 0, heightmapHeight - 1), Mathf.Clamp(x, 0, heightmapWidth - 1)] * size.y;
        }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            if (xBase < 0 || yBase < 0 || width < 0 || height < 0 || xBase + width > heightmapWidth || yBase + height > heightmapHeight)
                throw new ArgumentException("Trying to access out-of-bounds terrain height information.");
            var r = new float[height, width];
            for (int y = 0; y < height; y++) for (int x = 0; x < width; x++) r[y, x] = m_heights[yBase + y, xBase + x];
            return r;
        }

        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            int h = heights.GetLength(0), w = heights.GetLength(1);
            if (xBase < 0 || yBase < 0 || xBase + w > heightmapWidth || yBase + h > heightmapHeight)
                throw new ArgumentException("X or Y base out of bounds. Setting up to " + (xBase + w) + "x" + (yBase + h) + " while map size is " + heightmapWidth + "x" + heightmapHeight);
            for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) m_heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
        }

        /// <summary>The ground height in world space at (x, z) for a terrain based at origin, interpolated between samples;
        /// false outside the terrain.</summary>
        internal bool Ground(Vector3 origin, float x, float z, out float h)
        {
            h = 0f;
            float u = (x - origin.x) / size.x * (heightmapWidth - 1), v = (z - origin.z) / size.z * (heightmapHeight - 1);
            if (!(u >= 0f && v >= 0f && u <= heightmapWidth - 1 && v <= heightmapHeight - 1)) return false;
            int i = Math.Min((int)u, heightmapWidth - 2), j = Math.Min((int)v, heightmapHeight - 2);
            float fu = u - i, fv = v - j;
            float a = m_heights[j, i] + (m_heights[j, i + 1] - m_heights[j, i]) * fu;
            float b = m_heights[j + 1, i] + (m_heights[j + 1, i + 1] - m_heights[j + 1, i]) * fu;
            h = origin.y + (a + (b - a) * fv) * size.y;
            return true;
        }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }

        /// <summary>The first active terrain whose area holds (x, z): the navigation mesh there.</summary>
        internal static Terrain At(Vector3 p, out float h)
        {
            h = 0f;
            foreach (Terrain t in EngineHost.Live<Terrain>())
                if (t.enabled && t.terrainData != null && t.terrainData.Ground(t.transform.position, p.x, p.z, out h)) return t;
            return null;
        }
        /// <summary>The point of the terrain's area nearest p, on the ground.</summary>
        internal Vector3 Clamp(Vector3 p)
        {
            Vector3 o = transform.position, s = terrainData.size;
            p.x = Mathf.Clamp(p.x, o.x, o.x + s.x); p.z = Mathf.Clamp(p.z, o.z, o.z + s.z);
            float h; terrainData.Ground(o, p.x, p.z, out h);
            p.y = h;
            return p;
        }
    }

    /// <summary>The solid below the terrain's surface. Uses its own terrainData, or the Terrain's on the same object.</summary>
    public sealed class TerrainCollider : Collider
    {
        public TerrainData terrainData { get; set; }
        TerrainData Data { get { if (terrainData != null) return terrainData; Terrain t = GetComponent<Terrain>(); return t == null ? null : t.terrainData; } }

        internal bool Ground(float x, float z, out float h)
        {
            h = 0f;
            return Data != null && Data.Ground(transform.position, x, z, out h);
        }
        internal override Vector3 Center { get { Vector3 s = Data == null ? Vector3.zero : Data.size; return transform.position + new Vector3(s.x, 0f, s.z) * 0.5f; } }
        /// <summary>Below the surface a point is inside; above, the nearest ground point is taken straight down.</summary>
        internal override Vector3 Closest(Vector3 p)
        {
            if (Data == null) return Center;
            Vector3 o = transform.position, s = Data.size, q = p;
            q.x = Mathf.Clamp(p.x, o.x, o.x + s.x); q.z = Mathf.Clamp(p.z, o.z, o.z + s.z);
            float h; Ground(q.x, q.z, out h);
            if (q.x == p.x && q.z == p.z && p.y <= h) return p;
            q.y = Mathf.Min(p.y, h);
            return q;
        }
        internal override void Aabb(out Vector3 lo, out Vector3 hi)
        {
            lo = transform.position;
            hi = lo + (Data == null ? Vector3.zero : Data.size);
        }

        /// <summary>Marches the ray over the heightmap and refines where it goes below the surface.</summary>
        internal override bool RayHit(Vector3 o, Vector3 d, float max, out float t, out Vector3 n)
        {
            t = 0f; n = Vector3.up;
            TerrainData td = Data;
            Vector3 lo, hi; float t0, t1;
            Aabb(out lo, out hi);
            lo.y -= 1f;     // a ground at the bottom face is crossed, not left at a rounding's width above
            if (td == null || !Slab(o, d, lo, hi, out t0, out t1) || t0 > max) return false;
            t1 = Mathf.Min(t1, max);
            float cell = Mathf.Min(td.size.x / (td.heightmapWidth - 1), td.size.z / (td.heightmapHeight - 1));
            float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z), step = flat < 1e-6f ? Mathf.Max(t1 - t0, 1e-3f) : cell * 0.5f / flat;
            for (float a = t0; a < t1 + 1e-6f; a += step)
            {
                float b = Mathf.Min(a + step, t1);
                if (Above(o + d * a) > 0f && Above(o + d * b) <= 0f)
                {
                    for (int i = 0; i < 30; i++) { float m = (a + b) * 0.5f; if (Above(o + d * m) > 0f) a = m; else b = m; }
                    t = b;
                    Vector3 p = o + d * t;
                    float e = cell;
                    n = new Vector3(H(p.x - e, p.z) - H(p.x + e, p.z), 2f * e, H(p.x, p.z - e) - H(p.x, p.z + e)).normalized;
                    return true;
                }
                if (b >= t1) break;
            }
            return false;
        }
        float H(float x, float z) { return Closest(new Vector3(x, float.MaxValue, z)).y; }
        float Above(Vector3 p) { float h; return Ground(p.x, p.z, out h) ? p.y - h : 1f; }
    }
}
