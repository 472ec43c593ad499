// Stand-in-only player loop (no Unity counterpart): drives frames, time, scenes and queued callbacks (engine not available here).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// One frame (Step): time advances; Start for components not yet started; Update; coroutines;
    /// Invoke/InvokeRepeating; TweenUpdate; LateUpdate; WaitForEndOfFrame coroutines; queued callbacks
    /// (Post); destroys; pending scene load (old scene's non-DontDestroyOnLoad roots destroyed, the
    /// registered builder run, SceneManager.sceneLoaded raised). Awake/OnEnable run when a component is
    /// added or its object becomes active.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly List<string> s_SceneOrder = new List<string>();
        private static int s_Generation;
        private static bool s_InStep;

        /// <summary>Exceptions thrown by game code run from the loop (messages, coroutines, invokes, tweens, callbacks).</summary>
        public static List<Exception> Exceptions = new List<Exception>();

        /// <summary>Every Application.OpenURL call, in order.</summary>
        public static List<string> OpenedUrls = new List<string>();

        /// <summary>Raised once a frame in the tween stage (after Invoke, before LateUpdate).</summary>
        public static event Action TweenUpdate;

        /// <summary>Raised by Reset() before objects are destroyed.</summary>
        public static event Action OnReset;

        /// <summary>True once Application.Quit was called (since the last Reset).</summary>
        public static bool QuitRequested => Application.s_QuitRequested;

        /// <summary>The exit code passed to Application.Quit.</summary>
        public static int QuitExitCode => Application.s_ExitCode;

        /// <summary>Bumped by Reset(); background work started before a Reset drops its result.</summary>
        public static int Generation => Volatile.Read(ref s_Generation);

        // ------------------------------------------------------------------ frames

        public static void Step()
        {
            if (s_InStep) throw new InvalidOperationException("EngineLoop.Step called from inside a frame.");
            s_InStep = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                Lifecycle.RunStart();
                Lifecycle.RunUpdate(Lifecycle.Msg.Update);
                CoroutineRunner.Tick(false);
                InvokeRunner.Tick();
                RaiseTweenUpdate();
                Lifecycle.RunUpdate(Lifecycle.Msg.LateUpdate);
                CoroutineRunner.Tick(true);
                RunPosted();
                Lifecycle.ProcessDestroys();
                if (SceneManager.HasPending)
                {
                    SceneManager.ApplyPendingLoad();
                    // objects destroyed while the new scene woke go before the next frame, as in Unity
                    if (Lifecycle.HasPendingDestroys) Lifecycle.ProcessDestroys();
                }
            }
            finally
            {
                s_InStep = false;
            }
        }

        /// <summary>Frames at full speed until game time has advanced by <paramref name="seconds"/> (unscaled time when timeScale is 0).</summary>
        public static void RunFor(float seconds)
        {
            if (Time.timeScale > 0f)
            {
                double end = Time.s_Time + seconds - 1e-6;
                while (Time.s_Time < end) Step();
            }
            else
            {
                double end = Time.s_UnscaledTime + seconds - 1e-6;
                while (Time.s_UnscaledTime < end) Step();
            }
        }

        /// <summary>Frames paced to the wall clock until done() or maxRealSeconds elapsed; returns done().</summary>
        public static bool RunUntil(Func<bool> done, float maxRealSeconds = 10f)
        {
            var sw = Stopwatch.StartNew();
            var pacer = new Pacer();
            while (!done())
            {
                if (sw.Elapsed.TotalSeconds >= maxRealSeconds) return done();
                Step();
                pacer.Wait();
            }
            return true;
        }

        /// <summary>Frames paced to the wall clock while keepGoing().</summary>
        public static void RunPaced(Func<bool> keepGoing)
        {
            var pacer = new Pacer();
            while (keepGoing())
            {
                Step();
                pacer.Wait();
            }
        }

        private sealed class Pacer
        {
            private readonly Stopwatch m_Clock = Stopwatch.StartNew();
            private double m_Next;

            public void Wait()
            {
                m_Next += Time.FrameSeconds;
                double now = m_Clock.Elapsed.TotalSeconds;
                if (m_Next < now - 0.25) m_Next = now; // fell far behind: don't try to catch up
                double wait = m_Next - now;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        // ------------------------------------------------------------------ callbacks

        /// <summary>Thread-safe; runs on the loop in the queued-callbacks stage.</summary>
        public static void Post(Action a)
        {
            if (a != null) s_Posted.Enqueue(a);
        }

        /// <summary>Posts only if no Reset happened since <paramref name="generation"/> was read.</summary>
        public static void PostFor(int generation, Action a)
        {
            if (a == null) return;
            s_Posted.Enqueue(() => { if (generation == Generation) a(); });
        }

        private static void RunPosted()
        {
            int n = s_Posted.Count;
            for (int i = 0; i < n && s_Posted.TryDequeue(out var a); i++)
            {
                try { a(); }
                catch (Exception e) { Lifecycle.Report(e); }
            }
        }

        private static void RaiseTweenUpdate()
        {
            var h = TweenUpdate;
            if (h == null) return;
            foreach (Action a in h.GetInvocationList())
            {
                try { a(); }
                catch (Exception e) { Lifecycle.Report(e); }
            }
        }

        // ------------------------------------------------------------------ scenes

        /// <summary>Scene table: <paramref name="build"/> creates the scene's root objects.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (!s_Scenes.ContainsKey(name)) s_SceneOrder.Add(name);
            s_Scenes[name] = build;
        }

        internal static bool HasScene(string name) => name != null && s_Scenes.ContainsKey(name);
        internal static Action SceneBuilder(string name) => s_Scenes.TryGetValue(name, out var b) ? b : null;

        /// <summary>Root objects alive: scene roots, then DontDestroyOnLoad ones.</summary>
        public static List<GameObject> Roots()
        {
            var list = new List<GameObject>();
            foreach (var r in Lifecycle.s_Roots)
                if (!r.m_Destroyed && r.m_SceneHandle != SceneManager.DontDestroyOnLoadHandle) list.Add(r);
            foreach (var r in Lifecycle.s_Roots)
                if (!r.m_Destroyed && r.m_SceneHandle == SceneManager.DontDestroyOnLoadHandle) list.Add(r);
            return list;
        }

        // ------------------------------------------------------------------ input

        /// <summary>Input.GetKeyDown(key) is true for exactly the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        // ------------------------------------------------------------------ reset

        /// <summary>
        /// For tests: OnReset, then every object destroyed (no OnApplicationQuit: the game's
        /// AudioBgPlayer ends every process of its name there)
        /// (DontDestroyOnLoad too); queues, coroutines, invokes, pressed keys, Exceptions, OpenedUrls,
        /// scene table, SceneManager events, Resources/AssetBundle caches cleared; Time back to 0,
        /// Application.targetFrameRate back to -1, Screen back to 1920x1080; PlayerPrefs reloaded
        /// from the (possibly new) persistentDataPath.
        /// </summary>
        public static void Reset()
        {
            Interlocked.Increment(ref s_Generation);
            var h = OnReset;
            if (h != null)
            {
                foreach (Action a in h.GetInvocationList())
                {
                    try { a(); }
                    catch (Exception e) { Lifecycle.Report(e); }
                }
            }
            CoroutineRunner.Clear();
            InvokeRunner.Clear();
            Lifecycle.DestroyAll();
            CoroutineRunner.Clear();
            InvokeRunner.Clear();
            while (s_Posted.TryDequeue(out _)) { }
            s_Scenes.Clear();
            s_SceneOrder.Clear();
            SceneManager.ResetState();
            Resources.ResetState();
            AssetBundle.ResetState();
            Input.ResetState();
            Application.ResetState();
            Screen.ResetState();
            Time.ResetClock();
            lock (Exceptions) Exceptions.Clear();
            lock (OpenedUrls) OpenedUrls.Clear();
            PlayerPrefs.Reload();
        }
    }
}
