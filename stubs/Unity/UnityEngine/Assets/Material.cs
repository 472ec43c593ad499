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

    /// <summary>No properties are kept; nothing is drawn.</summary>
    public class Material : Object
    {
        internal Material() { m_Name = ""; }

        public Material(Shader shader)
        {
            m_Name = "";
        }
    }

    public sealed class MaterialPropertyBlock
    {
    }
}
