/*
 * Holds one lazily created instance that owns a child process, a worker thread and a queue of
 * status messages that callers poll. Messages are added under a shared lock, each carrying a stack
 * trace, and GetMessage takes them out one at a time in arrival order. ForceDispose kills and
 * releases the process, aborts the thread, then empties the queue, returning true if either
 * teardown step threw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public class ExecuteExe
{
    private static readonly object locker = new object();

    private static ExecuteExe instance;
    public static ExecuteExe Instance {
        get {
            if (instance == null) {
                instance = new ExecuteExe();
            }
            return instance;
        }
    }

    // ログフィルタ
    private readonly string logFilter = "- INFO:";

    // タイムアウト時間(ミリ秒)
    private readonly int timeoutMs = 60000; // 1分

    /// <summary>
    /// 例外以外のサーバープロセス終了を通知する為のクラス
    /// </summary>
    public class Message
    {
        public State state;
        public string msg;
        public StackTrace stack;
    }

    // メッセージ
    private Queue<Message> message;

    // スレッド
    private Thread thread;

    // プロセス
    private Process process;

    /// <summary>
    /// 生成
    /// </summary>
    private ExecuteExe() 
    {
    }

    /// <summary>
    /// サーバーからのメッセージ受信
    /// </summary>
    /// <returns></returns>
    public Message GetMessage() 
    {
        // The same lock guards AddMessage and ForceDisposeMessage, so other threads cannot change
        // the queue mid-dequeue; the queue is null before the first message and after disposal,
        // which also yields null.
        lock (locker) {
            if (message == null || message.Count <= 0)
                return null;

            return message.Dequeue();
        }
    }

    /// <summary>
    /// 強制終了処理
    /// </summary>
    public bool ForceDispose() 
    {
        bool isExceptionOccurrence;

        isExceptionOccurrence = ForceDisposeProcess();
        // The non-short-circuit |= lets the thread abort run even when process disposal already
        // failed, and true from either step makes the result true.
        isExceptionOccurrence |= ForceDisposeThread();

        // Runs last, so error messages queued by the two steps above are discarded; the returned
        // flag is then the only sign of failure.
        ForceDisposeMessage();

        return isExceptionOccurrence;
    }

    /// <summary>
    /// メッセージ登録
    /// </summary>
    /// <param name="state"></param>
    /// <param name="msg"></param>
    private void AddMessage(State state, string msg)
    {
        lock (locker) {
            if (message == null) {
                message = new Queue<Message>();
            }

            // StackTrace(true) records the calling frames, with file and line details where
            // symbols allow, at the moment the message was queued.
            Message values = new Message { state = state, msg = msg, stack = new StackTrace(true) };
            message.Enqueue(values);
        }
    }

    /// <summary>
    /// スレッド強制破棄
    /// </summary>
    /// <returns></returns>
    private bool ForceDisposeThread()
    {
        bool isExceptionOccurrence = false;

        // With no thread or one that has already finished, there is nothing to abort and the
        // result is false.
        if (thread == null || thread.IsAlive == false)
            return isExceptionOccurrence;

        try {
            thread.Abort();
        }
        catch (System.Exception ex) {
            AddMessage(State.ThreadMessage, "Thread Abort Error:" + ex.Message);
            isExceptionOccurrence = true;
        }

        return isExceptionOccurrence;
    }


    /// <summary>
    /// プロセス強制破棄
    /// </summary>
    /// <returns></returns>
    private bool ForceDisposeProcess()
    {
        bool isExceptionOccurrence = false;

        if (process == null)
            return isExceptionOccurrence;

        try {
            // Close/Dispose only release the handle; the started process has to be killed itself.
            if (!process.HasExited)
                process.Kill();
            // Close frees the handle's resources before Dispose; any exception here or from Kill
            // becomes a ProcessMessage.
            process.Close();
            process.Dispose();
        }
        catch (System.Exception ex) {
            AddMessage(State.ProcessMessage, "Process Dispose Error:" + ex.Message);
            isExceptionOccurrence = true;
        }

        return isExceptionOccurrence;
    }

    /// <summary>
    /// サーバーメッセージ強制破棄
    /// </summary>
    private void ForceDisposeMessage()
    {
        lock (locker) {
            if (message != null)
                message.Clear();

            // Clearing to null means the next AddMessage starts a fresh queue.
            message = null;
        }

    }

    /// <summary>
    /// 戻り値種別
    /// </summary>
    public enum State
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 失敗
        /// </summary>
        Failure = 1,
        /// <summary>
        /// 致命的なエラー
        /// </summary>
        Error = 2,
        /// <summary>
        /// スレッドメッセージ
        /// </summary>
        ThreadMessage = 100,
        /// <summary>
        /// プロセスメッセージ
        /// </summary>
        ProcessMessage = 200,
    }
}
