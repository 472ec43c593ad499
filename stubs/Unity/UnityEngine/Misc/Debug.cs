// Stand-in for Unity's UnityEngine.Debug (engine not available here).
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        void Log(object message);
        void Log(LogType logType, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
        void LogException(Exception exception);
    }

    internal sealed class StandInLogger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public void Log(object message) => Debug.Write(LogType.Log, message);
        public void Log(LogType logType, object message) => Debug.Write(logType, message);
        public void LogWarning(string tag, object message) => Debug.Write(LogType.Warning, tag + ": " + message);
        public void LogError(string tag, object message) => Debug.Write(LogType.Error, tag + ": " + message);
        public void LogException(Exception exception) => Debug.LogException(exception);
    }

    /// <summary>Each call writes one line to stderr: "[Log] …", "[Warning] …", "[Error] …" (exceptions: "[Error] " + the exception with its stack, line breaks shown as " | ").</summary>
    public static class Debug
    {
        private static readonly object s_Lock = new object();
        private static readonly ILogger s_Logger = new StandInLogger();

        public static ILogger unityLogger => s_Logger;
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        internal static void Write(LogType type, object message)
        {
            if (!s_Logger.logEnabled) return;
            string prefix = type switch
            {
                LogType.Warning => "[Warning] ",
                LogType.Error => "[Error] ",
                LogType.Assert => "[Error] ",
                LogType.Exception => "[Error] ",
                _ => "[Log] ",
            };
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock) Console.Error.WriteLine(prefix + OneLine(text));
            Application.RaiseLog(text, "", type);
        }

        /// <summary>Line breaks inside a message become " | " so each call is one line.</summary>
        private static string OneLine(string text) =>
            text.IndexOf('\n') < 0 ? text : text.Replace("\r\n", "\n").TrimEnd('\n').Replace("\n", " | ");

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogAssertion(object message) => Write(LogType.Assert, message);
        public static void LogAssertionFormat(string format, params object[] args) => Write(LogType.Assert, string.Format(format, args));

        public static void LogException(Exception exception)
        {
            if (!s_Logger.logEnabled) return;
            string text = exception == null ? "Null" : exception.ToString();
            lock (s_Lock) Console.Error.WriteLine("[Error] " + OneLine(text));
            Application.RaiseLog(exception?.GetType().Name + ": " + exception?.Message, exception?.StackTrace ?? "", LogType.Exception);
        }

        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args)); }

        public static void Break() { }
        public static void ClearDeveloperConsole() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
