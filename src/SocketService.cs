/*
 * Keeps one WebSocket connection to the game server alive and routes messages in both directions.
 * Start opens the socket, and OnOpen resets the Heartbeat and starts TickTack, which sends
 * heartbeats and checks for timeouts, and ClearContents, which prunes seen message IDs. Each
 * incoming message is acknowledged if asked, filtered by MsgId against duplicates, matched by
 * ReqId to a pending Callback, then handed to the listener for its event. A close, an error or a
 * heartbeat timeout starts ReconnectHandler, which reopens the socket, moves to backup URLs after
 * three attempts, and on reopening resends every pending request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BestHTTP.WebSocket;
using BestHTTP.SocketIO.Events;
using BestHTTP;
using RaldeNix;
using UnityEngine;
using LitJson;
using WebSocket = BestHTTP.WebSocket.WebSocket;

public class SocketMessageInfo
{
    public long MsgId;
    public int MsgTime;

    /// <summary>
    /// MsgTime is the arrival time from TimeTool.GetTimeStamp. ClearContents compares it against
    /// 120 to drop old IDs.
    /// </summary>
    public SocketMessageInfo(long msgId)
    {
        MsgId = msgId;
        MsgTime = TimeTool.GetTimeStamp();
    }
}

public class Callback
{
    /// <summary>
    /// Holds the full serialized request so OnOpen can resend it unchanged after a reconnect.
    /// </summary>
    public string Req;
    public Action<object> Succ;
    public Action<object> Fail;
    public Action<object> Final;


    public Callback(string req, Action<object> succ, Action<object> fail, Action<object> final)
    {
        this.Req = req;
        this.Succ = succ;
        this.Fail = fail;
        this.Final = final;
    }
}

/// <summary>
/// Tracks the last send and receive times from TimeTool.GetLocalTimeStamp. Reset must run before
/// the checks, because both times start at zero and would otherwise look long overdue.
/// </summary>
public class Heartbeat
{
    private int LastSendTime;
    private int LastReceiveTime;
    private int HeartbeatTimeout = 15;
    private int SendInterval = 5;

    public Heartbeat(int sendInterval, int timeout)
    {
        // Non-positive arguments fall back to a send interval of 5 and a timeout of 15.
        this.SendInterval = sendInterval > 0 ? sendInterval : 5;
        this.HeartbeatTimeout = timeout > 0 ? timeout : 15;
    }

    public void Reset()
    {
        var time = TimeTool.GetLocalTimeStamp();
        this.LastSendTime = time;
        this.LastReceiveTime = time;
    }

    public bool CheckSendHeartbeat()
    {
        var now = TimeTool.GetLocalTimeStamp();
        // Abs keeps the check working if the clock moves backwards. Example: with interval 5 and a
        // last send at 100, the gap of 4 at time 104 is too small, and at 105 a heartbeat is due.
        if (Math.Abs(LastSendTime - now) < SendInterval)
        {
            return false;
        }

        return true;
    }

    public bool CheckReconnect()
    {
        var now = TimeTool.GetLocalTimeStamp();
        // Returns true once nothing has reached Receive for HeartbeatTimeout, since Receive is
        // what moves LastReceiveTime forward.
        if (Math.Abs(LastReceiveTime - now) < HeartbeatTimeout)
        {
            return false;
        }

        return true;
    }

    public void Send()
    {
        LastSendTime = TimeTool.GetLocalTimeStamp();
    }

    public void Receive()
    {
        LastReceiveTime = TimeTool.GetLocalTimeStamp();
    }
}

public static class WebSocketService
{
    /// <summary>
    /// Replaced on every Start and TryConnect, and Send and SendCToSMsg write to whichever was set
    /// last.
    /// </summary>
    public static WebSocket WebSocket;


    private static Heartbeat Heartbeat;
    private static string Token;
    private static string Url;
    private static Action OpenCallBack;


    /// <summary>
    /// True while ReconnectHandler runs, until OnOpen clears it. While it is set, TickTack exits
    /// and OnClosed and OnError do not start another reconnect.
    /// </summary>
    private static bool IsConnecting = false;
    /// <summary>
    /// Set by ForceCloseSocket so the close that follows does not trigger a reconnect. OnOpen
    /// clears it.
    /// </summary>
    private static bool IsForceClose = false;
    /// <summary>
    /// Handles returned by CoroutineComp.DoStartCoroutine, kept so that Stop can end those
    /// coroutines.
    /// </summary>
    private static int TickTackId = 0;
    private static int ReconnectId = 0;
    private static int ClearMsgId = 0;
    /// <summary>
    /// Goes up by one with each SendCToSMsg call and is never reset in this class, so IDs stay
    /// distinct across reconnects.
    /// </summary>
    private static int ReqId = 0;

    /// <summary>
    /// 重连次数
    /// </summary>
    private static int RetryTimes = 5000;

    /// <summary>
    /// 本地消息备份队列，防止重复
    /// </summary>
    private static Dictionary<long, SocketMessageInfo> MesRecord = new Dictionary<long, SocketMessageInfo>();

    /// <summary>
    /// 回调队列，防重复发送
    /// </summary>
    private static Dictionary<long, Callback> callbackMap = new Dictionary<long, Callback>();

    /// <summary>
    /// 监听的事件
    /// </summary>
    private static Dictionary<string, Action<object>> dic_Event = new Dictionary<string, Action<object>>(32);

    /// <summary>
    /// 是否试第一次连接
    /// </summary>
    private static bool m_IsFirstTimesConnect = true;

    /// <summary>
    /// 开启
    /// </summary>
    /// <param name="url"></param>
    /// <param name="token"></param>
    /// <param name="openCallBack"></param>
    public static void Start(string url, string token, Action openCallBack)
    {
        // Url and Token are kept for reconnecting. OpenCallBack is replaced on every call, and
        // ReconnectHandler passes null, so it runs only after an open started from outside.
        Url = url;
        Token = token;
        OpenCallBack = openCallBack;
        // The query carries the token, protocol version 1 and the URL itself as Channel.
        string query = "?token=" + Token + "&ProtocolVersion=1" + "&Channel=" + url;
        WebSocket = new WebSocket(new Uri(url + query));
        WebSocket.StartPingThread = true;
        // BestHTTP sends ping frames every 3000 milliseconds on its own thread, apart from the
        // heartbeat events that TickTack sends.
        WebSocket.PingFrequency = 3000;
        WebSocket.OnOpen += OnOpen;
        WebSocket.OnMessage += OnMessageReceived;
        WebSocket.OnClosed += OnClosed;
        WebSocket.OnError += OnError;
        WebSocket.Open();
    }

    public static WebSocket TryConnect(string url, string token,
        OnWebSocketOpenDelegate onOpenCb = null,
        OnWebSocketClosedDelegate OnCloseedCb = null,
        OnWebSocketErrorDelegate OnErrorCb = null,
        OnWebSocketMessageDelegate OnMessageCb = null)
    {
        // A test connection: IsTest=1 in the query, an 8 second connect timeout, and the caller's
        // handlers instead of the service's own. It still replaces the static WebSocket, so later
        // sends go through it.
        string query = "?token=" + token + "&ProtocolVersion=1" + "&IsTest=1" + "&Channel=" + url;
        WebSocket = new WebSocket(new Uri(url + query));
        WebSocket.StartPingThread = true;
        WebSocket.PingFrequency = 3000;
        //测试连接一下8s
        WebSocket.InternalRequest.ConnectTimeout = TimeSpan.FromSeconds(8);
        WebSocket.OnOpen += onOpenCb;
        WebSocket.OnMessage += OnMessageCb;
        WebSocket.OnClosed += OnCloseedCb;
        WebSocket.OnError += OnErrorCb;
        WebSocket.Open();
        return WebSocket;
    }

    /// <summary>
    /// 强制关闭Socket
    /// </summary>
    public static void ForceCloseSocket()
    {
        // Set before Stop so that OnClosed, fired by the close, skips reconnecting.
        IsForceClose = true;
        Stop();
    }

    /// <summary>
    /// 关闭Socket
    /// </summary>
    private static void Stop()
    {
        //停止消息记录清理协程
        CoroutineComp.Instance.DoStopCoroutine(ClearMsgId);
        //停止心跳包发送线程
        CoroutineComp.Instance.DoStopCoroutine(TickTackId);
        if (WebSocket != null)
        {
            // Only OnError is unhooked. The old socket's close still reaches OnClosed, where
            // IsConnecting or IsForceClose prevents a new reconnect.
            WebSocket.OnError -= OnError;
            WebSocket.Close();
        }
    }

    public static void Reconnect()
    {
        // A reconnect that is already running is not started twice. The handle is cleared in
        // OnOpen or when the retries run out.
        if (m_ReconnectCoroutine != null)
        {
            return;
        }

        m_ReconnectCoroutine = CoroutineComp.Instance.StartCoroutine(ReconnectHandler());
    }

    private static Coroutine m_ReconnectCoroutine;

    #region IEnumerator

    /// <summary>
    /// 重连处理
    /// </summary>
    /// <returns></returns>
    private static IEnumerator ReconnectHandler()
    {
        // Each pass waits, closes the current socket and opens a new one. The loop ends only when
        // OnOpen stops this coroutine or the retry limit is passed.
        WaitForSeconds wait = new WaitForSeconds(6);
        IsConnecting = true;
        int ReconnectTimes = 0;
        while (true)
        {
            if (m_IsFirstTimesConnect)
            {
                //第一遍重连 如果网络抖动一下会立即连接，请求结束后也必须等一段时间才可以在连，此处处理的可能有一点点延迟
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield return wait;
            }

            m_IsFirstTimesConnect = false;
            ReconnectTimes += 1;
            if (ReconnectTimes > RetryTimes)
            {
                MyDebug.LogError(string.Format("断线重连超过{0}次", RetryTimes));
                if (m_ReconnectCoroutine != null)
                {
                    CoroutineComp.Instance.StopCoroutine(m_ReconnectCoroutine);
                    m_ReconnectCoroutine = null;
                }

                // The coroutine clears its own handle before handing over, so a later Reconnect
                // can start again.
                Singleton<NetManager>.Instance.SocketReconnect();
                yield break;
            }
            else if (ReconnectTimes > 3 && Singleton<NetManager>.Instance.list_WwsUrls != null &&
                     Singleton<NetManager>.Instance.list_WwsUrls.Count > 0)
            {
                //重连次数>3 立即还没发挥作用 需要换地址了：依次试备用地址，连上前一直留在本循环
                Stop();
                var urls = Singleton<NetManager>.Instance.list_WwsUrls;
                // Example with two backup URLs: attempts 1 to 3 use Url, attempt 4 uses urls[0],
                // attempt 5 uses urls[1] and attempt 6 goes back to urls[0].
                Start(urls[(ReconnectTimes - 4) % urls.Count], Token, null);
            }
            else
            {
                Stop();
                // Start is given null, so OpenCallBack is cleared and an open after a reconnect
                // runs no open callback.
                Start(Url, Token, null);
            }
        }
    }

    /// <summary>
    /// 心跳检测
    /// </summary>
    /// <returns></returns>
    private static IEnumerator TickTack()
    {
        // Checks once per second and ends when a reconnect begins. OnOpen starts a fresh one after
        // each open.
        WaitForSeconds wait = new WaitForSeconds(1);
        while (true)
        {
            yield return wait;
            if (IsConnecting)
            {
                yield break;
            }

            // A receive timeout takes priority over sending, and the coroutine ends because
            // Reconnect will replace the socket.
            if (Heartbeat.CheckReconnect())
            {
                KeyPointLog.Send(PointType.HeartReconnect, "心跳超时，进入重连");
                Reconnect();
                yield break;
            }

            if (Heartbeat.CheckSendHeartbeat())
            {
                // The payload is the current local timestamp. Heartbeat.Send records the send
                // time, so the next heartbeat waits a full interval.
                JsonData payload = new JsonData(TimeTool.GetLocalTimeStamp());
                Send("heartbeat", payload);
                Heartbeat.Send();
            }
        }
    }

    #endregion

    #region 内部函数处理

    private static bool RecordMessage(SocketMessageInfo data, JsonData msg)
    {
        // Returns true for an ID that was already seen, which makes the caller drop the message.
        // New IDs are stored with their arrival time.
        if (MesRecord.ContainsKey(data.MsgId))
        {
            MyDebug.LogWarning(string.Format("收到重复的网络消息ID:{0} Time:{1} Data:{2}", data.MsgId, data.MsgTime,
                msg.ToJson()));
            KeyPointLog.Send(PointType.ReceiveRepetitionMessage, string.Format("收到重复的网络消息ID:{0} Time:{1} Data:{2}", data.MsgId, data.MsgTime, msg.ToJson()));
            return true;
        }

        MesRecord.Add(data.MsgId, data);
        return false;
    }

    #endregion

    /// <summary>
    /// 清理包体
    /// </summary>
    /// <returns></returns>
    private static IEnumerator ClearContents()
    {
        // Every 300 seconds, IDs more than 120 TimeTool units old are removed. The keys are copied
        // first because removing from a Dictionary while enumerating it throws.
        WaitForSeconds wait = new WaitForSeconds(300);
        // The Open check runs only after each wait, so the coroutine ends at the first pass after
        // the socket leaves Open, unless Stop ends it sooner.
        while (WebSocket.State == WebSocketStates.Open)
        {
            yield return wait;
            int now = TimeTool.GetTimeStamp();
            List<long> keys = new List<long>(MesRecord.Keys);
            for (int i = 0; i < keys.Count; ++i)
            {
                if (now - MesRecord[keys[i]].MsgTime > 120)
                {
                    MesRecord.Remove(keys[i]);
                }
            }
        }
    }

    #region Monitor

    /// <summary>
    /// 连接Id
    /// </summary>
    /// <param name="ws"></param>
    private static void OnOpen(WebSocket ws)
    {
        WebSocketLog.Send("WebSocket OnOpen");
        // Each open builds a new Heartbeat from GlobalConfig and resets its times, clears the
        // duplicate record, and starts fresh TickTack and ClearContents coroutines.
        Heartbeat = new Heartbeat(GlobalConfig.SendInterval, GlobalConfig.HeartbeatTimeout);
        Heartbeat.Reset();
        MesRecord.Clear();
        TickTackId = CoroutineComp.Instance.DoStartCoroutine(TickTack());
        ClearMsgId = CoroutineComp.Instance.DoStartCoroutine(ClearContents());
        IsForceClose = false;
        IsConnecting = false;
        m_IsFirstTimesConnect = true;
        OpenCallBack?.Invoke();
        // A running reconnect coroutine means this open ended a reconnect. It is stopped, and
        // every request still waiting for a reply is sent again with its original ReqId so the
        // reply can still be matched.
        if (m_ReconnectCoroutine != null)
        {
            CoroutineComp.Instance.StopCoroutine(m_ReconnectCoroutine);
            m_ReconnectCoroutine = null;
            //需要重新发送ws网络请求
            foreach (var item in callbackMap)
            {
                WebSocket.Send(item.Value.Req);
            }
        }
    }

    /// <summary>
    /// 接收事件
    /// </summary>
    /// <param name="ws"></param>
    private static void OnMessageReceived(WebSocket ws, string message)
    {
        var msg = JsonMapper.ToObject(message);
        if (MyDebug.IsDebugLog)
        {
            MyDebug.Log("来自服务端消息：" + msg.ToJson());
        }

        // Messages with MsgId 0 or the heartbeat event skip acknowledgement and duplicate
        // filtering.
        var eventName = msg.GetString("Event");
        long msgID = msg.GetLong("MsgId");
        bool Ack = msg.TryGetBool("Ack", false);
        //ack
        if (msgID > 0 && eventName != "heartbeat")
        {
            // The ack goes out before the duplicate check, so a repeated message is acknowledged
            // again but not processed.
            if (Ack)
            {
                Send("ack", new JsonData(msgID));
            }

            //过滤重复网络消息
            if (RecordMessage(new SocketMessageInfo(msgID), msg))
            {
                return;
            }
        }

        try
        {
            // With no Payload, reqData is null: the message still counts for the heartbeat and
            // reaches its listener with a null payload.
            JsonData reqData = msg.TryGetObject("Payload", null);
            if (MyDebug.IsDebugLog)
            {
                MyDebug.Log(string.Format("{0}\n{1}\n{2}", eventName, reqData, reqData?.ToJson()));
            }

            //如果是req，进行回调
            long reqId = reqData.TryGetLong("ReqId", 0);
            Callback callback;
            // A reply is matched to its request through ReqId inside the payload. A non-zero Code
            // means failure, Final runs in both cases. The entry is removed first, so a callback
            // that throws does not leave its request to be resent on every reconnect.
            if (reqId > 0 && callbackMap.TryGetValue(reqId, out callback))
            {
                callbackMap.Remove(reqId);
                //失败回调处理
                if (reqData.TryGetInt("Code", 0) != 0)
                {
                    UnityEngine.Debug.Log("请求失败" + reqData.ToJson());
                    if (callback.Fail != null && callback != null)
                    {
                        callback.Fail(reqData);
                    }
                }
                else
                {
                    var data = reqData.TryGetObject("Data", null);
                    if (callback.Succ != null && callback != null)
                    {
                        callback.Succ(data);
                    }
                }

                if (callback.Final != null && callback != null)
                {
                    callback.Final(reqData);
                }
            }

            // Listeners get the payload as JSON text, or null, not as JsonData.
            Receive(eventName, reqData?.ToJson());
        }
        catch (Exception e)
        {
            // Exceptions inside this block, including those thrown by request callbacks, are only
            // logged, and the message is not processed further.
            MyDebug.LogWarning(string.Format("{0}\n{1}\n{2}", msgID, eventName, e.Data["StackTrace"]));
        }
    }

    #endregion

    #region SocketMessage

    /// <summary>
    /// Builds the event envelope in a pooled JsonData, sends its text and returns the object to the
    /// pool. It carries no ReqId, so no reply can be matched to these messages.
    /// </summary>
    static void Send(string eventName, JsonData data)
    {
        JsonData jsonData = Singleton<DHClassPoolManager>.Instance.GetJson();
        jsonData.Clear();
        jsonData["event"] = eventName;
        jsonData["payload"] = data;
        WebSocket.Send(jsonData.ToJson());
        Singleton<DHClassPoolManager>.Instance.RecycledJson(jsonData);
    }

    /// <summary>
    /// Client to Server
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="data"></param>
    /// <param name="Fail"></param>
    /// <param name="Final"></param>
    /// <param name="Succ"></param>
    public static int SendCToSMsg(string eventName, JsonData data, Action<object> succ = null,
        Action<object> fail = null, Action<object> final = null)
    {
        // Without a socket nothing is sent or stored, and -1 is returned.
        if (WebSocket == null)
        {
            return -1;
        }

        ReqId += 1;
        JsonData tmpJson = Singleton<DHClassPoolManager>.Instance.GetJson();
        tmpJson.Clear();
        tmpJson["ReqId"] = ReqId;
        tmpJson["event"] = eventName;
        tmpJson["payload"] = data;
        // The text is taken before the pooled object is recycled, and it is kept for resending.
        string req = tmpJson.ToJson();
        WebSocket.Send(req);
        Singleton<DHClassPoolManager>.Instance.RecycledJson(tmpJson);
        if (MyDebug.IsDebugLog)
        {
            MyDebug.Log("C2S发送消息：" + eventName + "-" + data.ToJson());
        }

        // Callbacks are stored only if at least one is given, otherwise the reply reaches only the
        // event listener. Example: the first call returns ReqId 1 and, with a succ callback,
        // stores entry 1.
        if (succ != null || fail != null || final != null)
        {
            callbackMap.Add(ReqId, new Callback(req, succ, fail, final));
        }

        WebSocketLog.Send("eventName:" + eventName + ",payload:" + data.ToJson());
        return ReqId;
    }

    /// <summary>
    /// 登陆成功后回掉服务端返回的消息
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="payload"></param>
    private static void Receive(string eventName, object payload)
    {
        // Every message that gets here refreshes the receive time, including events without a
        // listener. Heartbeat replies stop at this point.
        Heartbeat.Receive();
        if (eventName == "heartbeat")
        {
            return;
        }

        if (dic_Event.TryGetValue(eventName, out Action<object> action))
        {
            // A listener that throws is logged, and the connection and later messages are not
            // affected.
            try
            {
                if (action != null)
                {
                    action(payload);
                }
            }
            catch (Exception e)
            {
                MyDebug.LogError(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", eventName, payload, e.Data["StackTrace"],
                    e.Message, e.StackTrace));
            }
        }
    }

    #endregion

    /// <summary>
    /// 注册监听 不重复请求 防止重复监听
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="callback"></param>
    public static void RegisterMsg(string eventName, System.Action<object> callback)
    {
        // Remove followed by Add keeps one listener per event: a second registration replaces the
        // first and logs a warning.
        if (dic_Event.Remove(eventName))
        {
            MyDebug.LogWarning("Session RegisterMsg 添加重复的消息" + eventName);
        }

        dic_Event.Add(eventName, callback);
    }

    /// <summary>
    /// 取消监听的事件
    /// </summary>
    /// <param name="eventName"></param>
    public static void UnRegisterMsg(string eventName)
    {
        dic_Event.Remove(eventName);
    }

    /// <summary>
    /// 清除监听事件
    /// </summary>
    public static void ClearMsgEvent()
    {
        dic_Event.Clear();
    }

    #region callBack

    /// <summary>
    /// 关闭连接
    /// </summary>
    /// <param name="ws"></param>
    /// <param name="code"></param>
    /// <param name="message"></param>
    public static void OnClosed(WebSocket ws, UInt16 code, string message)
    {
        MyDebug.LogError(string.Format("OnClosed: code = {0} message ={1}", code, message));
        // Closes during a reconnect or after ForceCloseSocket are ignored, and any other close
        // starts reconnecting.
        if (!IsConnecting && !IsForceClose)
        {
            Reconnect();
        }
    }

    /// <summary>
    /// 错误事件
    /// </summary>
    /// <param name="ws"></param>
    /// <param name="error"></param>
    public static void OnError(WebSocket ws, string error)
    {
        string errorMsg = string.Empty;
        // The server's status code and message are logged when the internal request has a
        // response.
        if (ws.InternalRequest.Response != null)
        {
            try
            {
                errorMsg = string.Format("Status Code from Server: {0} and Message: {1}",
                    ws.InternalRequest.Response.StatusCode, ws.InternalRequest.Response.Message);
                MyDebug.LogError("errorMsg = " + errorMsg);
            }
            catch (Exception e)
            {
                MyDebug.LogError(string.Format("e = {0} {1} {2} StatusCode = {3} ws.InternalRequest.Response.Message = {4}", e.StackTrace, e.Data, e.Message, ws.InternalRequest.Response.StatusCode, ws.InternalRequest.Response.Message));
            }
        }

        MyDebug.LogError("WebSocketService OnError: " + error + "。InternalRequest");
        // IsForceClose is not checked here. Stop unhooks OnError before closing, so errors from a
        // forced close do not reach this handler.
        if (!IsConnecting)
        {
            Reconnect();
        }
    }

    #endregion
}
