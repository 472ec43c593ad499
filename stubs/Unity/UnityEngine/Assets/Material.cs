// Stand-in for Unity's UnityEngine.Material, Shader and MaterialPropertyBlock (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly List<string> s_IdNames = new List<string>();

        private Shader() { }

        /// <summary>Any name gives a (cached) shader object of that name.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out var s) || s.m_Destroyed)
                {
                    s = new Shader { m_Name = name };
                    s_Shaders[name] = s;
                }
                return s;
            }
        }
    }

    /// <summary>Properties kept by name; nothing is drawn.</summary>
    public class Material : Object
    {
        private Dictionary<string, object> m_Props = new Dictionary<string, object>();
        private HashSet<string> m_Keywords = new HashSet<string>();

        internal Material() { m_Name = ""; shader = Shader.Find("Standard"); }

        public Material(Shader shader)
        {
            this.shader = shader;
            m_Name = "";
        }

        public Material(Material source)
        {
            if (ReferenceEquals(source, null)) throw new ArgumentNullException(nameof(source));
            shader = source.shader;
            m_Name = source.m_Name;
            CopyPropertiesFromMaterial(source);
            renderQueue = source.renderQueue;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        private T Get<T>(string name, T def) => m_Props.TryGetValue(name, out var v) && v is T t ? t : def;

        public void SetColor(string name, Color value) => m_Props[name] = value;
        public Color GetColor(string name) => Get(name, name == "_Color" ? Color.white : Color.clear);

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Props = new Dictionary<string, object>(mat.m_Props);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
        }

        internal override Object CloneAsset()
        {
            var m = (Material)base.CloneAsset();
            m.m_Props = new Dictionary<string, object>(m_Props);
            m.m_Keywords = new HashSet<string>(m_Keywords);
            return m;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public void Clear() => m_Props.Clear();
        private T Get<T>(string name, T def) => m_Props.TryGetValue(name, out var v) && v is T t ? t : def;

        internal void CopyTo(MaterialPropertyBlock other)
        {
            other.m_Props.Clear();
            foreach (var kv in m_Props) other.m_Props[kv.Key] = kv.Value;
        }
    }
}
