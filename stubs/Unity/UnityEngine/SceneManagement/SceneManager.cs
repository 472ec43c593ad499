// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        public string name => SceneManager.NameOf(m_Handle);

        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
        public override string ToString() => name;
    }

    /// <summary>
    /// LoadScene applies at the end of the frame: the old scene's objects (not DontDestroyOnLoad) are
    /// destroyed, the builder registered with EngineLoop.RegisterScene runs, then sceneLoaded is raised.
    /// Before any load the active scene is an unnamed one.
    /// </summary>
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        private static readonly HashSet<int> s_Loaded = new HashSet<int>();
        private static int s_NextHandle = 1;
        internal static int s_ActiveHandle = NewScene("");

        private sealed class PendingLoad
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Op;
        }

        private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        private static int NewScene(string name)
        {
            int h = s_NextHandle++;
            s_Names[h] = name;
            s_Loaded.Add(h);
            return h;
        }

        static SceneManager()
        {
            s_Names[DontDestroyOnLoadHandle] = "DontDestroyOnLoad";
            s_Loaded.Add(DontDestroyOnLoadHandle);
        }

        internal static string NameOf(int handle) => s_Names.TryGetValue(handle, out var n) ? n : "";

        public static Scene GetActiveScene() => new Scene(s_ActiveHandle);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);

        /// <summary>
        /// LoadScene, the only caller here, drops the operation this returns, and this stub has no
        /// LoadSceneAsync; Unity's LoadSceneAsync hands the operation back to the caller.
        /// </summary>
        private static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            if (!EngineLoop.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\n"
                    + "To add a scene to the build settings use the menu File->Build Settings...");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add(new PendingLoad { Name = sceneName, Mode = mode, Op = op });
            return op;
        }

        internal static bool HasPending => s_Pending.Count > 0;

        /// <summary>Last stage of a frame.</summary>
        internal static void ApplyPendingLoad()
        {
            if (s_Pending.Count == 0) return;
            var loads = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var p in loads)
            {
                var old = GetActiveScene();
                if (p.Mode == LoadSceneMode.Single)
                {
                    Lifecycle.DestroySceneRoots();
                    foreach (var h in new List<int>(s_Loaded))
                    {
                        if (h == DontDestroyOnLoadHandle) continue;
                        s_Loaded.Remove(h);
                        try { sceneUnloaded?.Invoke(new Scene(h)); }
                        catch (Exception e) { Lifecycle.Report(e); }
                    }
                }
                int handle = NewScene(p.Name);
                var scene = new Scene(handle);
                if (p.Mode == LoadSceneMode.Single)
                {
                    s_ActiveHandle = handle;
                }
                int prevActive = s_ActiveHandle;
                s_ActiveHandle = handle; // objects the builder creates belong to the new scene
                try { EngineLoop.SceneBuilder(p.Name)?.Invoke(); }
                catch (Exception e) { Lifecycle.Report(e); }
                if (p.Mode == LoadSceneMode.Additive) s_ActiveHandle = prevActive;
                if (p.Mode == LoadSceneMode.Single)
                {
                    try { activeSceneChanged?.Invoke(old, scene); }
                    catch (Exception e) { Lifecycle.Report(e); }
                }
                var loaded = sceneLoaded;
                if (loaded != null)
                {
                    foreach (UnityAction<Scene, LoadSceneMode> a in loaded.GetInvocationList())
                    {
                        try { a(scene, p.Mode); }
                        catch (Exception e) { Lifecycle.Report(e); }
                    }
                }
                p.Op.SetDone();
            }
        }

        internal static void ResetState()
        {
            s_Pending.Clear();
            s_Names.Clear();
            s_Loaded.Clear();
            s_Names[DontDestroyOnLoadHandle] = "DontDestroyOnLoad";
            s_Loaded.Add(DontDestroyOnLoadHandle);
            s_ActiveHandle = NewScene("");
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
