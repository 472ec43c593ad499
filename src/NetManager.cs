/*
 * Turns live-stream socket messages into typed event payloads and wraps HTTP calls to the game
 * service. The constructor sets the default host from the first configured URL and registers one
 * handler per socket message name. Each handler parses the JSON string, builds a data object and
 * posts it through EventCenter. TryGetUrl probes a candidate host with four health requests and
 * adopts the first host to reach three successes. SendHttpRequest then sends module/action calls
 * to whichever host is current.
 */
using BestHTTP.SocketIO;
using BestHTTP.WebSocket;
using RaldeNix;
using Best.HTTP;
using Best.HTTP.Request.Settings;
using Best.HTTP.Request.Upload;
using DG.Tweening;
using GameEvent;
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UIElements;

public class BestPostInfo
{
    public string URL;
    public bool IsSuccess;
    public List<int> List_RequestTime;
    public List<int> List_ResponseTime;

    public BestPostInfo(string url)
    {
        URL = url;
        List_RequestTime = new List<int>();
        List_ResponseTime = new List<int>();
    }
}

public class NetManager : Singleton<NetManager>
{
    private NetManager()
    {
        // This host is the default until TryGetUrl adopts a probed one.
        SetGameUrl(BuildData.Str_PostUrl[0]);
        WebSocketService.RegisterMsg("live_like", OnLiveLike);
        WebSocketService.RegisterMsg("live_comment", OnLiveComment);
        WebSocketService.RegisterMsg("live_gift", OnLiveGift);
        WebSocketService.RegisterMsg("pk_frame", OnLiveRoom);
        WebSocketService.RegisterMsg("pk_end", OnLiveEnd);
        WebSocketService.RegisterMsg("pvp_room", OnChangeRoom);
    }

    /// <summary>
    /// Handles "pk_frame". Camp Score and Speed arrive as integers scaled by 1000, so a Score of
    /// 12500 becomes 12.5f.
    /// </summary>
    private void OnLiveRoom(object obj)
    {
        JsonData root = JsonMapper.ToObject((string)obj)["Data"];

        JsonData camps = root.GetObject("List");
        List<CampInfo> campInfos = new List<CampInfo>();
        for (int i = 0; i < camps.Count; i++)
        {
            var camp = camps[i];
            CampInfo campinfo = new CampInfo
            {
                Camp = camp.GetInt("Camp"),
                Score = camp.GetLong("Score") / 1000f,
                Speed = camp.GetLong("Speed") / 1000f
            };
            campInfos.Add(campinfo);
        }

        RoomInfo roomInfo = new RoomInfo
        {
            CountDown = root.GetInt("Countdown"),
            ScorePool = root.GetLong("ScorePool") / 1000f,
            AuthorNum = root.GetInt("AuthorNum"),
            UserNum = root.GetInt("UserNum"),
            Camps = campInfos,
            IsWinningMoment = root.GetBool("IsWinningMoment")
        };

        EventCenter.Send(EventIdType.OnRoomMsg, roomInfo);

    }

    /// <summary>
    /// Handles "pk_end". If List is absent and TryGetObject yields null, `list?.Count` is null and
    /// `i &lt; null` is false, so the loop runs zero times and List stays empty. Unlike the frame
    /// handler, ScorePool here stays the raw long and is not divided by 1000. baseData keeps each
    /// user's raw JSON.
    /// </summary>
    private void OnLiveEnd(object obj)
    {
        JsonData root = JsonMapper.ToObject((string)obj)["Data"];

        JsonData list = root.TryGetObject("List");
        List<SettleUserReq> settleUserReqs = new List<SettleUserReq>();
        for (int i = 0; i < list?.Count; i++)
        {
            var user = list[i];
            SettleUserReq settleUserReq = new SettleUserReq
            {
                baseData = user,
                UserId = user.GetString("UserId"),
                Nickname = user.GetString("Nickname"),
                AvatarUrl = user.GetString("AvatarUrl"),
                Camp = user.GetInt("Camp"),
                Score = user.GetInt("Score"),
            };
            settleUserReqs.Add(settleUserReq);
        }

        SettleReq res = new SettleReq
        {
            Id = root.GetInt("Id"),
            WinCamp = root.GetInt("WinCamp"),
            ScorePool = root.GetLong("ScorePool"),
            PkId = root.GetString("PkId"),
            List = settleUserReqs
        };
        EventCenter.Send(EventIdType.OnEndMsg, res);
    }

    /// <summary>
    /// Handles "pvp_room". Unlike the other handlers, it reads fields from the message root rather
    /// than from a "Data" child. A missing Authors array gives an empty author list through the
    /// same null-count pattern.
    /// </summary>
    private void OnChangeRoom(object obj)
    {
        JsonData root = JsonMapper.ToObject((string)obj);

        JsonData authors = root.TryGetObject("Authors");
        List<Author> authorList = new List<Author>();
        for (int i = 0; i < authors?.Count; i++)
        {
            var author = authors[i];
            Author authorInfo = new Author
            {
                AuthorId = author.GetString("AuthorId"),
                RoomId = author.GetString("RoomId"),
                Nickname = author.GetString("Nickname"),
                Avatar = author.GetString("Avatar"),
                Seat = author.GetInt("Seat"),
                IsNew = author.GetBool("IsNew"),
            };
            authorList.Add(authorInfo);
        }

        ChangeMsg changeMsg = new ChangeMsg
        {
            PkId = root.GetString("PkId"),
            Authors = authorList,
        };

        EventCenter.Send(EventIdType.OnChangeMsg, changeMsg);
    }

    /// <summary>
    /// Each list entry is sent as its own OnLikeMsg event, so one socket message can raise several
    /// events. A null list raises none.
    /// </summary>
    private void OnLiveLike(object obj)
    {
        JsonData root = JsonMapper.ToObject((string)obj)["Data"]?["List"];
        for (int i = 0; i < root?.Count; i++)
        {
            var data = root[i];
            LikeMsg info = new LikeMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = data.GetString("UserId"),
                    nickname = data.GetString("Nickname"),
                    avatarUrl = data.GetString("AvatarUrl")
                },
                num = data.GetInt("RealNum"),
                camp = data.GetInt("Camp"),
            };
            EventCenter.Send(EventIdType.OnLikeMsg, info);
        }
    }

    private void OnLiveComment(object obj)
    {
        JsonData root = JsonMapper.ToObject((string)obj)["Data"]?["List"];
        for (int i = 0; i < root?.Count; i++)
        {
            var data = root[i];
            ChatMsg info = new ChatMsg
            {
                userInfo = new UserInfoBase()
                {
                    userId = data.GetString("UserId"),
                    nickname = data.GetString("Nickname"),
                    avatarUrl = data.GetString("AvatarUrl"),
                },
                content = data.GetString("Content"),
                camp = data.GetInt("Camp")
            };
            EventCenter.Send(EventIdType.OnChatMsg, info);
        }
    }
    /// <summary>
    /// GiftId and GiftNum are read with plain getters. Camp, TargetCamps, Skill5Cut and RemainFrame
    /// use Try getters, so those fields may be missing from an entry.
    /// </summary>
    private void OnLiveGift(object obj)
    {
        JsonData root = JsonMapper.ToObject((string)obj)["Data"]?["List"];

        for (int i = 0; i < root?.Count; i++)
        {
            var data = root[i];
            GiftMsg info = new GiftMsg
            {
                baseData = data,
                userInfo = new UserInfoBase()
                {
                    userId = data.GetString("UserId"),
                    nickname = data.GetString("Nickname"),
                    avatarUrl = data.GetString("AvatarUrl"),
                },
                giftId = data.GetInt("GiftId"),
                giftNum = data.GetInt("GiftNum"),
                camp = data.TryGetInt("Camp"),
                targetCamps = data.TryGetObjectArr("TargetCamps"),
                skill5CutCount = data.TryGetInt("Skill5Cut"),
                remainFrame = data.TryGetInt("RemainFrame")
            };
            // Unlike the other handlers, this call passes a third argument, true, to
            // EventCenter.Send.
            EventCenter.Send(EventIdType.OnGiftMsg, info, true);
        }
    }

    /// <summary>
    /// service的host
    /// </summary>
    private string URL = "";
    private readonly List<WebSocket> mWws = new List<WebSocket>();

    public void SetGameUrl(string url)
    {
        URL = url;
    }

    public string GetCurUrl()
    {
        return URL;
    }
    
    /// <summary>
    /// isChoise is set by the first host to reach three successful health checks, and its setter is
    /// private. Nothing shown resets it, so once it is set, later probes only log.
    /// </summary>
    public bool isChoise { get; private set; }
    public bool isSelected = false;

    public List<string> list_WwsUrls;
    /// <summary>
    /// The four health requests are sent back to back, and each success adds the time since the
    /// single startMs taken before the loop. So totalMs sums durations all measured from the same
    /// start. The check runs in every callback once successTimes reaches 3 (tryTimes - 1). If
    /// requests 1, 2 and 4 succeed, it logs once, at the fourth callback. If all four succeed, it
    /// logs at both the third and fourth callbacks.
    /// </summary>
    public void TryGetUrl(string url)
    {
        var payloadJD = new JsonData();
        payloadJD.SetJsonType(JsonType.Object);

        var startMs = TimeTool.GetLocalTimeStampMill();
        long totalMs = 0;
        int tryTimes = 4;
        int successTimes = 0;
        // This local shadows the public isSelected field. Only the local is set here and reported
        // in the log.
        bool isSelected = false;

        for (int i = 0; i < tryTimes; i++)
        {
            RequestWrap httpWrap = new RequestWrap(url, "health", "health", payloadJD, httpResult =>
            {
                if (httpResult.IsSucceed)
                {
                    var stopMs = TimeTool.GetLocalTimeStampMill();
                    totalMs += (stopMs - startMs);
                    successTimes++;
                }

                if (successTimes >= tryTimes - 1)
                {
                    if (!isChoise)
                    {
                        isSelected = true;
                        SetGameUrl(url);
                        isChoise = true;
                    }
                    var jd = LogUtil.GetBaseInfoJD();
                    jd["Url"] = url;
                    jd["SuccessTimes"] = successTimes;
                    jd["totalMs"] = totalMs;
                    jd["isSelected"] = isSelected;
                    KeyPointLog.Send(PointType.SelectedUrl, jd);
                }
            });
            httpWrap.DoSend();
        }
    }
    
    protected HTTPRequest req;
    protected JsonData reqData;

    /// <summary>
    /// When isMask is true, the mask is shown before sending and hidden in the callback before
    /// resultCb runs, so it covers the whole request. The host is whatever URL holds at call time.
    /// </summary>
    public void SendHttpRequest(string module, string action, JsonData payload, Action<HttpResult> resultCb, bool isMask = false)
    {
        RequestWrap httpWrap = new RequestWrap(URL, module, action, payload, httpResult =>
        {
            if (isMask)
            {
                GlobalConfig.msgShowCmp.ShowMask(false);
            }
            resultCb?.Invoke(httpResult);
        });
        if (isMask)
        {
            GlobalConfig.msgShowCmp.ShowMask(true);
        }

        httpWrap.DoSend();
    }

    public void SocketReconnect()
    {
        WebSocketService.Reconnect();
    }
    
    /// <summary>
    /// Posts the fixed body {"Data":{"Platform":101,"Num":2}} straight to URL with a JSON content
    /// type. The response is only logged through RequestFinishedHandler.
    /// </summary>
    public void Send()
    {
        req = new HTTPRequest(new Uri(URL), HTTPMethods.Post, OnRequestFinished());

        var payload = new JsonData();
        payload.SetJsonType(JsonType.Object);

        payload["Platform"] = 101;
        payload["Num"] = 2;

        JsonData param = new JsonData();
        param.SetJsonType(JsonType.Object);

        Test test = new Test(101, 2);
        param["Data"] = payload;
        req.UploadSettings.UploadStream =
            new MemoryStream(Encoding.UTF8.GetBytes(param.ToJson()));
        req.AddHeader("Content-Type", "application/json");
        req.Send();
    }

    private OnRequestFinishedDelegate OnRequestFinished()
    {
        return (req, resp) => { RequestFinishedHandler(resp); };
    }

    /// <summary>
    /// A missing Code defaults to -1. Parse failures are caught and logged, so a bad response never
    /// throws out of the callback.
    /// </summary>
    protected void RequestFinishedHandler(HTTPResponse response)
    {
        try
        {
            JsonData resJson = JsonMapper.ToObject(response.DataAsText);

            int code = resJson.TryGetInt("Code", -1);
            string msg = resJson.TryGetString("Msg");
            MyDebug.LogWarning($"resJson = {resJson.ToJson()}");
        }
        catch (Exception e)
        {
            var error = $"解析失败: {e.Message}, \n错误堆栈：{e.Data["StackTrace"]}";
            MyDebug.LogError(error);
        }
    }
}
