/*
 * Logs a player in and checks for client updates over HTTP through NetManager, sending JSON
 * objects built from build and device data. Enter posts the credentials to rs/enter, stores the
 * returned player data in DataCenter, copies server settings into GlobalConfig and NetManager,
 * then starts WebSocketService. Login success is only passed on from there. CheckVersionUpdate
 * posts GetBaseReqData to goc/clientinfo and reports whether an upgrade is required.
 */
using RaldeNix;
using RaldeNix.Extensions;
using GameEvent;
using LitJson;
using System.Net;
using UnityEngine;

public class AccountModel : Singleton<AccountModel>
{
    private AccountModel() { }
    public void Enter(string username, string password, System.Action suc, System.Action<string> fail)
    {
        var reqData = new JsonData();
        reqData.SetJsonType(JsonType.Object);
        reqData["Platform"] = (int)BuildData.Enum_Channel;
        // The device id goes out under the key Token here, while GetBaseReqData sends it as
        // DeviceId.
        reqData["Token"] = GlobalConfig.GetDeviceId();
        reqData["username"] = username;
        reqData["password"] = password;
        reqData["Version"] = BuildData.Str_BundleVersion;
        reqData["Channel"] = Singleton<NetManager>.Instance.GetCurUrl();


        NetManager.Instance.SendHttpRequest("rs", "enter", reqData, (res) => 
        {
            // On failure the server message goes straight to fail and no player data is stored.
            if (res.IsSucceed)
            {
                var data = res.Data;
                DataCenter.Instance.SetPlayerData(data);

                // 设置域名
                string websocketUrl = data.GetString("WebSocketUrl");
                // 设置投递用的参数
                var arg = data.GetString("CrawlerArg"); 
                // 积分池
                GlobalConfig.ScorePool = data.TryGetInt("ScorePool");
                // 设置多ws链接
                NetManager.Instance.list_WwsUrls = data.TryGetListString("WsList");
                // 是否支持ssl
                if (data.TryGetBool("IsTslCompatible")) { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12; }
                // suc is not called directly; it is handed to WebSocketService.Start. An empty
                // WebSocketUrl ends the login through fail even though player data has already
                // been stored above. The SecurityProtocol set just above is process-wide and stays
                // in force for later .NET HTTP requests.
                if (!websocketUrl.IsNullOrEmpty())
                {
                    // WASToken is read only after SetPlayerData has stored this response.
                    WebSocketService.Start(websocketUrl, DataCenter.Instance.WASToken, suc);
                }
                else
                {
                    MyDebug.LogError("没用可用的websocket链接");
                    fail("没用可用的websocket链接");
                }
            }
            else
            {
                fail(res.Msg);
            }
        }, true);
    }

    public void CheckVersionUpdate(System.Action<bool, string> suc)
    {
        var reqData = GetBaseReqData();

        NetManager.Instance.SendHttpRequest("goc", "clientinfo", reqData, (res) =>
        {
            // Only a successful response calls suc; on failure no callback runs, so the caller is
            // never told.
            if (res.IsSucceed)
            {
                var data = res.Data;
                DataCenter.Instance.SetPlayerData(data);
                var mustUpgrade = data.GetBool("MustUpgrade");
                var downloadUrl = data.GetString("DownloadUrl");

                suc(mustUpgrade, downloadUrl);
            }
        }, true);
    }

    /// <summary>
    /// Fields shared by plain requests: game id, channel as an int, device id and bundle version.
    /// Enter builds its own object instead.
    /// </summary>
    JsonData GetBaseReqData()
    {
        var reqData = new JsonData();
        reqData.SetJsonType(JsonType.Object);
        reqData["GameId"] = GlobalConfig.GameId;
        reqData["Platform"] = (int)BuildData.Enum_Channel;
        reqData["DeviceId"] = GlobalConfig.GetDeviceId();
        reqData["Version"] = BuildData.Str_BundleVersion;
        return reqData;
    }
}
