// Stand-in for Unity's UnityEngine.Material, Shader and MaterialPropertyBlock (engine not available here).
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
    }
}
