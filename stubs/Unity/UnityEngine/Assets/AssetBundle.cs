// Stand-in for Unity's UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleManifest (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AssetBundleRequest : ResourceRequest
    {
    }

    /// <summary>A stand-in manifest: no bundle has dependencies.</summary>
    public sealed class AssetBundleManifest : Object
    {
        internal AssetBundleManifest() { }
        public string[] GetDirectDependencies(string assetBundleName) => new string[0];
    }

    /// <summary>
    /// A stand-in bundle file is a JSON object: asset name -> the asset's fields. LoadAsset&lt;T&gt; builds a
    /// ScriptableObject T with CreateInstance + JsonUtility.Populate (a string where an object
    /// reference is expected names another asset of the same bundle; a nested object makes a new
    /// ScriptableObject); TextAsset gets the entry's JSON (or string) as text; other types a blank asset.
    /// Names match exactly, then ignoring case, then by file name without extension.
    /// </summary>
    public class AssetBundle : Object
    {
        private static readonly Dictionary<string, AssetBundle> s_Loaded = new Dictionary<string, AssetBundle>(StringComparer.OrdinalIgnoreCase);

        private JObject m_Data;
        private string m_Path;
        private readonly Dictionary<(string, Type), Object> m_Assets = new Dictionary<(string, Type), Object>();

        private AssetBundle() { }

        public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0u, 0ul);

        /// <summary>
        /// crc and offset are ignored here, unlike Unity, which rejects an archive whose checksum
        /// fails a nonzero crc and starts reading the file at offset.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string full = Path.GetFullPath(path);
            if (s_Loaded.TryGetValue(full, out var existing) && !existing.m_Destroyed)
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            if (!File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(File.ReadAllBytes(full), full);
        }

        private static AssetBundle FromBytes(byte[] bytes, string path)
        {
            JObject data;
            try
            {
                data = JObject.Parse(Encoding.UTF8.GetString(bytes ?? new byte[0]));
            }
            catch (Exception)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + (path ?? "<memory>") + "'.");
                return null;
            }
            var b = new AssetBundle { m_Data = data, m_Path = path, m_Name = path != null ? Path.GetFileName(path) : "" };
            if (path != null) s_Loaded[path] = b;
            return b;
        }

        internal static void ResetState()
        {
            foreach (var b in s_Loaded.Values) b.m_Destroyed = true;
            s_Loaded.Clear();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Destroyed) return;
            if (unloadAllLoadedObjects)
                foreach (var a in m_Assets.Values)
                    if (!ReferenceEquals(a, null) && !a.m_Destroyed) Lifecycle.DestroyNow(a);
            m_Assets.Clear();
            if (m_Path != null && s_Loaded.TryGetValue(m_Path, out var b) && ReferenceEquals(b, this)) s_Loaded.Remove(m_Path);
            m_Destroyed = true;
        }

        internal override void OnDestroyAsset() => Unload(false);

        private string FindKey(string name)
        {
            if (name == null) return null;
            if (m_Data.ContainsKey(name)) return name;
            foreach (var p in m_Data.Properties())
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p.Name;
            string bare = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
            foreach (var p in m_Data.Properties())
                if (string.Equals(Path.GetFileNameWithoutExtension(p.Name.Replace('\\', '/')), bare, StringComparison.OrdinalIgnoreCase)) return p.Name;
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed) throw new MissingReferenceException("The AssetBundle has been unloaded.");
            // A null name or type throws ArgumentNullException here, while Unity throws
            // NullReferenceException; Unity also throws ArgumentException for an empty name, which
            // this stub passes on to the key lookup.
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (type == null) throw new ArgumentNullException(nameof(type));
            string key = FindKey(name);
            if (key == null) return null;
            if (m_Assets.TryGetValue((key, type), out var cached) && !cached.m_Destroyed) return cached;
            var asset = Build(key, m_Data[key], type);
            if (asset != null) m_Assets[(key, type)] = asset;
            return asset;
        }

        private Object Build(string key, JToken token, Type type)
        {
            // Asked for plain Object, this stub guesses the type from the entry's JSON shape, so
            // string and object entries come back as TextAsset, whereas Unity returns the asset as
            // the type it was stored with.
            if (type == typeof(Object)) type = token.Type == JTokenType.String || token.Type == JTokenType.Object ? typeof(TextAsset) : typeof(Object);
            if (type == typeof(TextAsset))
                return new TextAsset(token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.Indented)) { name = key };
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                if (so == null) return null;
                so.m_Name = key;
                if (token is JObject) JsonUtility.Populate(token, so, Serializer());
                return so;
            }
            var blank = Assets.CreateBlank(type, key);
            if (blank is Component comp && token is JObject)
            {
                try { JsonUtility.Populate(token, comp, Serializer()); }
                catch (Exception e) { Debug.LogWarning("AssetBundle: " + key + ": " + e.Message); }
            }
            return blank;
        }

        private JsonSerializer Serializer()
        {
            var s = JsonUtility.Serializer();
            s.Converters.Add(new BundleReferenceConverter(this));
            return s;
        }

        /// <summary>Reads object references: a string names an asset of this bundle (or a blank asset of that name); an object makes a ScriptableObject.</summary>
        private sealed class BundleReferenceConverter : JsonConverter
        {
            private readonly AssetBundle m_Bundle;
            public BundleReferenceConverter(AssetBundle bundle) { m_Bundle = bundle; }

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                switch (token.Type)
                {
                    case JTokenType.Null:
                        return null;
                    case JTokenType.String:
                    {
                        string n = (string)token;
                        if (string.IsNullOrEmpty(n)) return null;
                        return m_Bundle.LoadAsset(n, objectType) ?? Assets.CreateBlank(objectType, n);
                    }
                    case JTokenType.Object when typeof(ScriptableObject).IsAssignableFrom(objectType) && !objectType.IsAbstract:
                    {
                        var so = existingValue as ScriptableObject ?? ScriptableObject.CreateInstance(objectType);
                        if (so == null) return null;
                        using (var r = token.CreateReader()) serializer.Populate(r, so);
                        return so;
                    }
                    default:
                        return existingValue;
                }
            }
        }

        // ---- async ----

        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));

        /// <summary>Done in the queued-callbacks stage of the current frame; asset read earlier loads at once.</summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var req = new AssetBundleRequest();
            req.m_Load = () => LoadAsset(name, type);
            EngineLoop.PostFor(EngineLoop.Generation, () =>
            {
                var _ = req.asset;
                req.SetDone();
            });
            return req;
        }
    }
}
