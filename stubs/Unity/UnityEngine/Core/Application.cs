// Stand-in for Unity's UnityEngine.Application, Screen, Cursor, QualitySettings and SystemInfo (engine not available here).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18,
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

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
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string temporaryCachePath
        {
            get
            {
                string dir = Path.Combine(Path.GetTempPath(), "LiveRaceGame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string consoleLogPath => "";

        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static bool isMobilePlatform => false;
        public static bool isConsolePlatform => false;
        public static bool isBatchMode => false;
        public static bool runInBackground { get; set; } = true;
        public static string version { get; set; } = "1.0.0";
        public static string unityVersion => "2021.3.0f1";
        public static string productName => "LiveRaceGame";
        public static string companyName => "DefaultCompany";
        public static string identifier => "com.DefaultCompany.LiveRaceGame";
        public static string buildGUID => "";
        public static bool genuine => true;
        public static bool genuineCheckAvailable => false;
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event LowMemoryCallback lowMemory;
        public static event Action<bool> focusChanged;
        public static event Func<bool> wantsToQuit;
        public static event Action quitting;
        public static event Action unloading;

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

        public static bool CanStreamedLevelBeLoaded(string levelName) => EngineLoop.HasScene(levelName);
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => levelIndex >= 0 && levelIndex < EngineLoop.SceneNames().Count;
        public static void ExternalCall(string functionName, params object[] args) { }
        public static bool HasUserAuthorization(int mode) => true;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    /// <summary>A 1920x1080 screen (SetResolution changes the reported size).</summary>
    public static class Screen
    {
        private static int s_Width = 1920;
        private static int s_Height = 1080;

        public static int width => s_Width;
        public static int height => s_Height;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
        public static Rect safeArea => new Rect(0f, 0f, s_Width, s_Height);
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };

        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) => SetResolution(width, height, fullscreen);
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            if (width > 0) s_Width = width;
            if (height > 0) s_Height = height;
            fullScreenMode = fullscreenMode;
            fullScreen = fullscreenMode != FullScreenMode.Windowed;
        }
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate) => SetResolution(width, height, fullscreenMode);

        internal static void ResetState()
        {
            s_Width = 1920;
            s_Height = 1080;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static string[] names => new[] { "Low", "Medium", "High" };
        private static int s_Level = 2;
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => s_Level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = index;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "stand-in-device";
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "PC";
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static int systemMemorySize => 8192;
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
        public static string graphicsDeviceName => "None";
        public static int graphicsMemorySize => 0;
    }
}
