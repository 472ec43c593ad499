using System;
using UnityEngine;

/// <summary>
/// 日志输出
/// Log is written only while IsDebugLog is on; warnings and errors are always written.
/// LogWarning is a delegate field, so callers may call it directly or through Invoke.
/// </summary>
public static class MyDebug
{
    /// <summary>
    /// 是否输出调试日志
    /// </summary>
    public static bool IsDebugLog = false;

    public static void Log(string msg)
    {
        if (IsDebugLog)
        {
            Debug.Log(msg);
        }
    }

    public static readonly Action<string> LogWarning = msg => Debug.LogWarning(msg);

    public static void LogError(string msg)
    {
        Debug.LogError(msg);
    }
}
