/*
 * Report builds one line from the local time to the millisecond, the store name in brackets and
 * the content, then writes or queues it under a single lock that guards both the writer and the
 * queue. Each StartTask call opens a new file named after the current time, and EndTask closes it
 * so later lines queue again. KeyPointLog and WebSocketLog pass text or JSON to Report, with
 * LogUtil supplying the common fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using RaldeNix;
using UnityEngine;

/// <summary>
/// 日志上报
/// There is no log server: while the task runs, every reported line is appended to a log file
/// under Application.persistentDataPath/Log. Lines reported before StartTask or after EndTask are
/// kept (at most MaxPending of them) and written when a task starts.
/// </summary>
public class SLSReportedTool : Singleton<SLSReportedTool>
{
    private SLSReportedTool() { }

    /// <summary>
    /// When the queue is full the oldest line is dropped: with 1000 queued, the 1001st evicts the
    /// first.
    /// </summary>
    private const int MaxPending = 1000;

    private readonly object Lock = new object();

    private readonly Queue<string> PendingLogs = new Queue<string>();

    private StreamWriter Writer;

    /// <summary>
    /// 开始上报任务：打开本次运行的日志文件
    /// </summary>
    public void StartTask()
    {
        lock (Lock)
        {
            // A second StartTask while a file is open does nothing.
            if (Writer != null)
            {
                return;
            }
            try
            {
                string dir = Path.Combine(Application.persistentDataPath, "Log");
                Directory.CreateDirectory(dir);
                string path = Path.Combine(dir, $"sls_{DateTime.Now:yyyyMMdd_HHmmss}.log");
                // Opened for append with UTF-8 without a byte order mark; AutoFlush puts each line
                // on disk as it is written.
                Writer = new StreamWriter(path, true, new UTF8Encoding(false));
                Writer.AutoFlush = true;
                while (PendingLogs.Count > 0)
                {
                    Writer.WriteLine(PendingLogs.Dequeue());
                }
            }
            catch (Exception e)
            {
                // With the writer null, Report keeps queueing and a later StartTask can try again.
                Writer = null;
                Debug.LogWarning("SLSReportedTool StartTask: " + e.Message);
            }
        }
    }

    /// <summary>
    /// 结束上报任务：关闭日志文件
    /// </summary>
    public void EndTask()
    {
        lock (Lock)
        {
            if (Writer == null)
            {
                return;
            }
            // Dispose flushes and closes the file; a later Report then queues.
            Writer.Dispose();
            Writer = null;
        }
    }

    /// <summary>
    /// 记录一条日志
    /// </summary>
    public void Report(string logStore, string content)
    {
        // The line is formatted outside the lock so that little work is done while holding it.
        string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{logStore}] {content}";
        lock (Lock)
        {
            if (Writer != null)
            {
                try
                {
                    Writer.WriteLine(line);
                    return;
                }
                catch (Exception e)
                {
                    // A failed write falls through to the queue below, so the line is kept for the
                    // next file.
                    Debug.LogWarning("SLSReportedTool Report: " + e.Message);
                }
            }
            if (PendingLogs.Count >= MaxPending)
            {
                PendingLogs.Dequeue();
            }
            PendingLogs.Enqueue(line);
        }
    }
}

/// <summary>
/// 关键点日志
/// </summary>
public static class KeyPointLog
{
    public static void Send(PointType pointType, string msg)
    {
        JsonData jd = LogUtil.GetBaseInfoJD();
        // A null msg becomes an empty string.
        jd["Msg"] = msg ?? string.Empty;
        Send(pointType, jd);
    }

    public static void Send(PointType pointType, JsonData jd)
    {
        // A null jd is replaced with fresh base info, so the point fields still have an object to
        // go into.
        if (jd == null)
        {
            jd = LogUtil.GetBaseInfoJD();
        }
        // Stores both the enum's number and its name.
        jd["PointType"] = (int)pointType;
        jd["PointName"] = pointType.ToString();
        // The whole object is serialized to one line under the KeyPoint store.
        Singleton<SLSReportedTool>.Instance.Report("KeyPoint", jd.ToJson());
    }
}

/// <summary>
/// WebSocket 日志
/// </summary>
public static class WebSocketLog
{
    public static void Send(string msg)
    {
        Singleton<SLSReportedTool>.Instance.Report("WebSocket", msg);
    }
}

/// <summary>
/// 日志公共信息
/// </summary>
public static class LogUtil
{
    /// <summary>
    /// 每条上报日志都带的基础信息
    /// </summary>
    public static JsonData GetBaseInfoJD()
    {
        JsonData jd = new JsonData();
        // Typed as an object before any key is set.
        jd.SetJsonType(JsonType.Object);
        jd["GameId"] = GlobalConfig.GameId;
        jd["Platform"] = (int)BuildData.Enum_Channel;
        jd["Version"] = BuildData.Str_BundleVersion;
        jd["DeviceId"] = GlobalConfig.GetDeviceId();
        jd["Time"] = TimeTool.GetLocalTimeStampMill();
        return jd;
    }
}
