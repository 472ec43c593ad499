// Stand-in for Unity's UnityEngine.Application and Screen (engine not available here).
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static int s_TargetFrameRate = -1;
        internal static bool s_QuitRequested;
        internal static int s_ExitCode;

        /// <summary>-1 until set (Unity's default); the loop uses 30 frames a second for any value &lt;= 0.</summary>
        public static int targetFrameRate
        {
            get => s_TargetFrameRate;
            set => s_TargetFrameRate = value;
        }

        /// <summary>Environment variable GAME_DATA_DIR if set (read on each call), else &lt;LocalApplicationData&gt;/LiveRaceGame; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "LiveRaceGame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Func<bool> wantsToQuit;
        public static event Action quitting;

        /// <summary>Recorded in EngineLoop.OpenedUrls (nothing is opened).</summary>
        public static void OpenURL(string url)
        {
            lock (EngineLoop.OpenedUrls) EngineLoop.OpenedUrls.Add(url);
        }

        public static void Quit() => Quit(0);

        /// <summary>
        /// Recorded (EngineLoop.QuitRequested / QuitExitCode) and OnApplicationQuit is sent to every awake
        /// behaviour; the process is not ended here (the host decides).
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null)
                foreach (Func<bool> f in wantsToQuit.GetInvocationList())
                    if (!f()) return;
            if (s_QuitRequested) return;
            s_QuitRequested = true;
            s_ExitCode = exitCode;
            Lifecycle.RunApplicationQuit();
            try { quitting?.Invoke(); } catch (Exception e) { Lifecycle.Report(e); }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var main = logMessageReceived;
            var threaded = logMessageReceivedThreaded;
            if (main == null && threaded == null) return;
            try
            {
                main?.Invoke(condition, stackTrace, type);
                threaded?.Invoke(condition, stackTrace, type);
            }
            catch (Exception)
            {
                // a failing log listener must not recurse into logging
            }
        }

        internal static void ResetState()
        {
            s_TargetFrameRate = -1;
            s_QuitRequested = false;
            s_ExitCode = 0;
        }
    }

    /// <summary>A 1920x1080 screen.</summary>
    public static class Screen
    {
        private static int s_Width = 1920;
        private static int s_Height = 1080;

        public static int width => s_Width;
        public static int height => s_Height;
        public static Rect safeArea => new Rect(0f, 0f, s_Width, s_Height);

        internal static void ResetState()
        {
            s_Width = 1920;
            s_Height = 1080;
        }
    }
}
