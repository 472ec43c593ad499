using System.Net;
using System.Net.Sockets;
using BestHTTP.WebSocket;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Network rules: the socket session's reconnect and the avatar downloads.</summary>
public class NetTests
{
    [Fact]
    public void ASocketThatKeepsFailingMovesOnToTheOtherAddresses()
    {
        GameRun.Start();
        GameRun.Login();
        Assert.True(GameRun.Until(() => GameRun.Scene == "SelectScene"));
        NetManager.Instance.list_WwsUrls = new List<string> { "ws" + GameRun.Url.Substring(4) + "/ws" };   // the sign-in's WsList
        try
        {
            WebSocketService.ForceCloseSocket();
            WebSocketService.Start("ws://127.0.0.1:1/ws", DataCenter.Instance.WASToken, null);   // the first address is down
            GameRun.Until(() => false, 1);   // its error starts the reconnect loop
            EngineLoop.RunFor(20);   // three tries at the first address, the fourth at the other one
            Assert.True(GameRun.Until(() => WebSocketService.WebSocket.State == WebSocketStates.Open));
        }
        finally
        {
            NetManager.Instance.list_WwsUrls = null;
        }
    }

    [Fact]
    public void AnAvatarRetryLeavesTheOtherDownloadsRunning()
    {
        GameRun.Start();
        var slow = new TcpListener(IPAddress.Loopback, 0);   // takes the connection, never answers
        slow.Start();
        try
        {
            string down = "http://127.0.0.1:1/net-a.png", late = $"http://127.0.0.1:{((IPEndPoint)slow.LocalEndpoint).Port}/net-b.png";
            new GameObject("A").AddComponent<Image>().FnLoadHeadImg(down);
            new GameObject("B").AddComponent<Image>().FnLoadHeadImg(late);
            Assert.True(GameRun.Until(() => !MyTools.Dic_loadHead.ContainsKey(down)));   // refused, retried, given up
            EngineLoop.RunFor(85);   // the slow one's four tries time out, 20 s each
            Assert.False(MyTools.Dic_loadHead.ContainsKey(late));
        }
        finally
        {
            slow.Stop();
        }
    }
}
