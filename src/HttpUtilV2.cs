/*
 * Sends JSON POST requests through Best.HTTP and turns each reply into an HttpResult. RequestWrap
 * builds the URL from base, module and action and wraps the caller's data in an envelope with
 * game, platform, device and version fields. It logs the request, sends it, and its completion
 * handler logs the outcome and passes an HttpResult to the result callback. HttpResult reads the
 * reply body as a JSON object with Code, Msg and Data, and counts as succeeded only when the HTTP
 * response succeeded and Code is 0.
 */
using System;
using System.Text;
using Best.HTTP;
using RaldeNix;
using RaldeNix.Extensions;
using LitJson;
using UnityEngine;

public class HttpResult
{
    public JsonData Res;
    public int Code;
    public string Msg;
    public JsonData Data;
    public bool IsSucceed;

    /// <summary>
    /// A null response gives Code -1, a fixed message and IsSucceed false.
    /// </summary>
    public HttpResult(HTTPResponse resp)
    {
        if (resp == null)
        {
            this.Msg = "respone error";
            this.Code = -1;
            return;
        }

        if (resp.IsSuccess)
        {
            // The body is parsed as UTF-8 JSON. A body that is not valid JSON makes JsonMapper
            // throw out of the constructor.
            Res = JsonMapper.ToObject(Encoding.UTF8.GetString(resp.Data));
            Data = Res.GetObject("Data");
            Code = Res.GetInt("Code");
            Msg = Res.GetString("Msg");
            // Example: HTTP 200 with Code 3 gives IsSucceed false, while Msg and Data still hold
            // the server's values.
            IsSucceed = Code == 0;
        }
        else
        {
            // For an HTTP failure the raw body text becomes Msg, and Res and Data stay null.
            Msg = resp.DataAsText;
            Code = -1;
        }
    }
}

public class RequestWrap
{
    private static TimeSpan DefTimeout = TimeSpan.FromSeconds(5);

    protected string str_Url;
    protected string str_Module;
    protected string str_Action;
    protected HTTPRequest req;
    protected JsonData cls_ReqData;
    protected Action<HttpResult> action_ResultCb;
    protected JsonData reqJson;
    private int HttpConnectTimeout = 3;
    private int HttpRequestTimeout = 2;

    /// <summary>
    /// 同一个消息最多允许重发的次数
    /// </summary>
    protected int RequestReTryCount
    {
        get { return 1; }
    }

    /// <summary>
    /// Module and action are lowercased here, so a null module or action throws
    /// NullReferenceException.
    /// </summary>
    public RequestWrap(string url, string module, string action, JsonData reqData, Action<HttpResult> resultCb)
    {
        str_Url = url;
        str_Module = module.ToLower();
        str_Action = action.ToLower();
        cls_ReqData = reqData;
        action_ResultCb = resultCb;
    }

    public void DoSend()
    {
        Uri uri = GetUri();

        req = new HTTPRequest(uri, HTTPMethods.Post, OnRequestFinished());
        string reqBody = GetReqBody();
        string debugStr = string.Format("请求：<color=#1FFF00>{0}-->{1}</color>", uri, reqBody);
        KeyPointLog.Send(PointType.HTTPRequest, debugStr);
        MyDebug.Log(debugStr);
        byte[] bodyRaw = Encoding.UTF8.GetBytes(reqBody);
        // The body is sent as an upload stream over the UTF-8 bytes, with a JSON content type.
        req.UploadSettings.UploadStream = new System.IO.MemoryStream(bodyRaw);
        req.AddHeader("Content-Type", "application/json");
        req.Send();
    }

    private Uri GetUri()
    {
        return new Uri(str_Url + "/" + str_Module + "/" + str_Action);
    }

    private string GetReqBody()
    {
        JsonData jsonData = new JsonData();
        jsonData.SetJsonType(JsonType.Object);
        // The caller's data is nested under Data next to the game, platform, device and version
        // fields, so every call sends the same envelope shape.
        jsonData["GameId"] = GlobalConfig.GameId;
        jsonData["Platform"] = (int)BuildData.Enum_Channel;
        jsonData["DeviceId"] = GlobalConfig.GetDeviceId();
        jsonData["Data"] = cls_ReqData;
        jsonData["Version"] = BuildData.Str_BundleVersion;
        return jsonData.ToJson();
    }

    private OnRequestFinishedDelegate OnRequestFinished()
    {
        return new OnRequestFinishedDelegate((req, resp) =>
        {
            // The switch only logs. Whatever the state, an HttpResult is built and the callback
            // runs once.
            switch (req.State)
            {
                // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    break;

                case HTTPRequestStates.Error:
                    MyDebug.LogError("网络报错");
                    break;
                case HTTPRequestStates.Aborted:
                    MyDebug.LogError("链接中断");
                    break;
                case HTTPRequestStates.ConnectionTimedOut:
                    MyDebug.LogError("链接超时");
                    break;
                case HTTPRequestStates.TimedOut:
                    MyDebug.LogError("请求超时");
                    break;
            }

            var httpRespone = new HttpResult(resp);
            if (httpRespone.IsSucceed)
            {
                string debugStr = string.Format("返回成功：{0}_{1}", req.Uri, httpRespone.Res.ToJson());
                KeyPointLog.Send(PointType.HttpResponse, debugStr);
                MyDebug.Log(debugStr);
            }
            else
            {
                string debugStr = string.Format("返回失败：{0}_{1}", req.Uri, httpRespone.Msg);
                KeyPointLog.Send(PointType.HttpResponse, debugStr);
                MyDebug.Log(debugStr);
            }

            action_ResultCb?.Invoke(httpRespone);
        });
    }
}
