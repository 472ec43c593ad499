// Stand-in for Unity's UnityEngine.Debug (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Writes each message as one stderr line and passes it to Application.RaiseLog, whereas Unity
    /// writes to its console and player log, and its ILogger has many more members than logEnabled.
    /// </summary>
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    internal sealed class StandInLogger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    /// <summary>Each call writes one line to stderr: "[Log] …", "[Warning] …", "[Error] …" (exceptions: "[Error] " + the exception with its stack, line breaks shown as " | ").</summary>
    public static class Debug
    {
        private static readonly object s_Lock = new object();
        private static readonly ILogger s_Logger = new StandInLogger();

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
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogException(Exception exception)
        {
            if (!s_Logger.logEnabled) return;
            string text = exception == null ? "Null" : exception.ToString();
            lock (s_Lock) Console.Error.WriteLine("[Error] " + OneLine(text));
            Application.RaiseLog(exception?.GetType().Name + ": " + exception?.Message, exception?.StackTrace ?? "", LogType.Exception);
        }
    }
}
