// Stand-in of the game engine (Unity): renderers, materials, shaders, line renderers, particles, meshes,
// textures, fonts and sprites, as data only. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        /// <summary>The shader of that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; s_shaders[name] = s; }
            return s;
        }
    }

    public class Material : Object
    {
        internal Renderer m_owner;
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        /// <summary>A copy of another material, with its shader and properties.</summary>
        public Material(Material source)
        {
            name = source.name; shader = source.shader; mainTexture = source.mainTexture;
            foreach (var p in source.m_floats) m_floats[p.Key] = p.Value;
            foreach (var p in source.m_colors) m_colors[p.Key] = p.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { float f; return m_floats.TryGetValue(name, out f) ? f : 0f; }
    }

    public class Renderer : Component
    {
        Material m_material;
        public bool enabled = true;
        /// <summary>The material shared with other renderers (the renderer's own copy once material was read).</summary>
        public Material sharedMaterial { get { return m_material; } set { m_material = value; } }
        /// <summary>This renderer's own material: the first read copies the shared one (a Standard one when none).</summary>
        public Material material
        {
            get
            {
                if (m_material == null || m_material.m_owner != this)
                {
                    m_material = m_material == null ? new Material(Shader.Find("Standard")) : new Material(m_material);
                    m_material.m_owner = this;
                }
                return m_material;
            }
            set { m_material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public sealed class Mesh : Object { }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    /// <summary>A polyline through its positions, with widths and colours.</summary>
    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount { get { return m_positions.Length; } set { Array.Resize(ref m_positions, Math.Max(0, value)); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_positions.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else m_positions[index] = position;
        }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>Length of one emission cycle, in seconds.</summary>
        public float duration = 5f;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class Graphics
    {
        /// <summary>Copies source into dest (the screen when null); nothing is drawn here.</summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public sealed class Sprite : Object { }

    public sealed class Font : Object
    {
        public string[] fontNames = new string[0];
        public Font() { }
        public Font(string name) { this.name = name; fontNames = new[] { name }; }
    }
}
