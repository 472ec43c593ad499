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

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out int id))
                {
                    id = s_IdNames.Count + 1;
                    s_Ids[name] = id;
                    s_IdNames.Add(name);
                }
                return id;
            }
        }

        internal static string NameOfId(int id)
        {
            lock (s_Ids) return id >= 1 && id <= s_IdNames.Count ? s_IdNames[id - 1] : "#" + id;
        }

        public bool isSupported => true;
        public int renderQueue => 2000;
        public int maximumLOD { get; set; } = -1;
        public static int globalMaximumLOD { get; set; } = -1;
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
        public static void SetGlobalVector(string name, Vector4 value) { }
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
        public static void WarmupAllShaders() { }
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

        [Obsolete("Creating materials from shader source string is no longer supported. Use Shader assets instead.")]
        public Material(string contents) : this(Shader.Find(contents)) { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public bool enableInstancing { get; set; }
        public int passCount => 1;
        public string[] shaderKeywords
        {
            get => new List<string>(m_Keywords).ToArray();
            set => m_Keywords = new HashSet<string>(value ?? new string[0]);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        private T Get<T>(string name, T def) => m_Props.TryGetValue(name, out var v) && v is T t ? t : def;

        public bool HasProperty(string name) => m_Props.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        public bool HasProperty(int nameID) => HasProperty(Shader.NameOfId(nameID));
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.NameOfId(nameID), value);
        public float GetFloat(string name) => Get(name, 0f);
        public float GetFloat(int nameID) => GetFloat(Shader.NameOfId(nameID));
        public void SetInt(string name, int value) => m_Props[name] = (float)value;
        public void SetInt(int nameID, int value) => SetInt(Shader.NameOfId(nameID), value);
        public int GetInt(string name) => (int)Get(name, 0f);
        public int GetInt(int nameID) => GetInt(Shader.NameOfId(nameID));
        public void SetInteger(string name, int value) => SetInt(name, value);
        public int GetInteger(string name) => GetInt(name);
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public void SetColor(int nameID, Color value) => SetColor(Shader.NameOfId(nameID), value);
        public Color GetColor(string name) => Get(name, name == "_Color" ? Color.white : Color.clear);
        public Color GetColor(int nameID) => GetColor(Shader.NameOfId(nameID));
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public void SetVector(int nameID, Vector4 value) => SetVector(Shader.NameOfId(nameID), value);
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public Vector4 GetVector(int nameID) => GetVector(Shader.NameOfId(nameID));
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public void SetTexture(int nameID, Texture value) => SetTexture(Shader.NameOfId(nameID), value);
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public Texture GetTexture(int nameID) => GetTexture(Shader.NameOfId(nameID));
        public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "_ST_Offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST_Offset", Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) => m_Props[name + "_ST_Scale"] = value;
        public Vector2 GetTextureScale(string name) => Get(name + "_ST_Scale", Vector2.one);
        public void SetFloatArray(string name, float[] values) => m_Props[name] = values;
        public void SetColorArray(string name, Color[] values) => m_Props[name] = values;
        public void SetVectorArray(string name, Vector4[] values) => m_Props[name] = values;
        public void SetMatrix(string name, object value) => m_Props[name] = value;
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
        public void SetPass(int pass) { }
        public void SetOverrideTag(string tag, string val) => m_Props["tag:" + tag] = val;
        public string GetTag(string tag, bool searchFallbacks) => Get("tag:" + tag, "");

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Props = new Dictionary<string, object>(mat.m_Props);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
        }

        public void Lerp(Material start, Material end, float t)
        {
            color = Color.Lerp(start.color, end.color, t);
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

        public bool isEmpty => m_Props.Count == 0;
        public void Clear() => m_Props.Clear();
        private T Get<T>(string name, T def) => m_Props.TryGetValue(name, out var v) && v is T t ? t : def;

        public void SetFloat(string name, float value) => m_Props[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.NameOfId(nameID), value);
        public float GetFloat(string name) => Get(name, 0f);
        public float GetFloat(int nameID) => GetFloat(Shader.NameOfId(nameID));
        public void SetInt(string name, int value) => m_Props[name] = (float)value;
        public void SetInt(int nameID, int value) => SetInt(Shader.NameOfId(nameID), value);
        public int GetInt(string name) => (int)Get(name, 0f);
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public void SetColor(int nameID, Color value) => SetColor(Shader.NameOfId(nameID), value);
        public Color GetColor(string name) => Get(name, Color.clear);
        public Color GetColor(int nameID) => GetColor(Shader.NameOfId(nameID));
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public void SetVector(int nameID, Vector4 value) => SetVector(Shader.NameOfId(nameID), value);
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public void SetTexture(int nameID, Texture value) => SetTexture(Shader.NameOfId(nameID), value);
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public bool HasProperty(string name) => m_Props.ContainsKey(name);
        public bool HasFloat(string name) => m_Props.TryGetValue(name, out var v) && v is float;
        public bool HasColor(string name) => m_Props.TryGetValue(name, out var v) && v is Color;

        internal void CopyTo(MaterialPropertyBlock other)
        {
            other.m_Props.Clear();
            foreach (var kv in m_Props) other.m_Props[kv.Key] = kv.Value;
        }
    }
}
