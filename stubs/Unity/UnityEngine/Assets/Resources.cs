// Stand-in for Unity's UnityEngine.Resources and ResourceRequest (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Video;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Func<Object> m_Load;
        internal Object m_Asset;
        internal bool m_Loaded;

        /// <summary>Reading it before the request is done loads it at once (as Unity stalls).</summary>
        public Object asset
        {
            get
            {
                if (!m_Loaded)
                {
                    m_Loaded = true;
                    m_Asset = m_Load?.Invoke();
                }
                return m_Asset;
            }
        }
    }

    /// <summary>Blank assets standing in for missing art and prefabs.</summary>
    internal static class Assets
    {
        /// <summary>
        /// A blank asset of <paramref name="type"/> named <paramref name="name"/>: ScriptableObject via CreateInstance;
        /// GameObject an inactive-template (asset) object; a Component type such a template carrying it
        /// (the component is returned); Sprite/Texture2D/AudioClip/Material/… a blank one. Null for types
        /// that can't be made.
        /// </summary>
        internal static Object CreateBlank(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject)) return Template(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!SceneFill.CanAutoAdd(type) && !typeof(Transform).IsAssignableFrom(type)) return null;
                var go = Template(name);
                return typeof(Transform).IsAssignableFrom(type) ? go.m_Transform : go.AddComponentInternal(type, true, true);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var so = ScriptableObject.CreateInstance(type);
                if (so != null) so.m_Name = name;
                return so;
            }
            Object o;
            if (type == typeof(Sprite)) o = Sprite.Blank(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(100, 100);
            else if (type == typeof(RenderTexture)) o = new RenderTexture(256, 256, 0);
            else if (type == typeof(AudioClip)) o = new AudioClip();
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(Shader)) o = Shader.Find(name);
            else if (type == typeof(TextAsset)) o = new TextAsset("");
            else if (type == typeof(Font)) o = new Font(name);
            else if (type == typeof(VideoClip)) o = new VideoClip();
            else if (type.IsAbstract || type.IsInterface) return null;
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (Exception) { return null; }
            }
            o.m_Name = name;
            return o;
        }

        internal static GameObject Template(string name)
        {
            var go = new GameObject(name);
            Lifecycle.MakeAsset(go);
            return go;
        }

        internal static string LastPart(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            path = path.Replace('\\', '/').TrimEnd('/');
            int i = path.LastIndexOf('/');
            return i >= 0 ? path.Substring(i + 1) : path;
        }
    }

    /// <summary>
    /// No Resources folder here: Load gives a blank asset named after the path's last part (cached per
    /// path and type, as Unity returns the same asset); GameObject a new inactive-template object;
    /// ScriptableObject types via CreateInstance.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            if (systemTypeInstance == null) throw new ArgumentNullException("systemTypeInstance");
            var key = (path, systemTypeInstance);
            if (s_Cache.TryGetValue(key, out var o) && !o.m_Destroyed) return o;
            o = Assets.CreateBlank(systemTypeInstance, Assets.LastPart(path));
            if (o != null) s_Cache[key] = o;
            return o;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        /// <summary>Done in the queued-callbacks stage of the current frame.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            req.m_Load = () => Load(path, type);
            EngineLoop.PostFor(EngineLoop.Generation, () =>
            {
                var _ = req.asset;
                req.SetDone();
            });
            return req;
        }

        /// <summary>GameObjects, components and bundles are refused (as Unity); other assets are dropped from the cache.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (ReferenceEquals(assetToUnload, null)) return;
            if (assetToUnload is GameObject || assetToUnload is Component || assetToUnload is AssetBundle)
            {
                Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components / AssetBundles or GameManagers");
                return;
            }
            foreach (var kv in new List<KeyValuePair<(string, Type), Object>>(s_Cache))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_Cache.Remove(kv.Key);
        }

        internal static void ResetState() => s_Cache.Clear();
    }
}
