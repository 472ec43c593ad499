// Stand-in for Unity's UnityEngine.Material, Shader and MaterialPropertyBlock (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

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

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        private T Get<T>(string name, T def) => m_Props.TryGetValue(name, out var v) && v is T t ? t : def;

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
    }
}
