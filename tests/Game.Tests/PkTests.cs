/*
 * Plays PK rooms from start to finish against the game's server. Rival is a second streamer with
 * its own ClientWebSocket, while the game under test is driven through its scenes and GameRun.Push
 * delivers server messages to the game's socket. Lobby signs in and reaches the PK lobby, Cell
 * finds a room's lobby cell, Create starts a room from a theme preview, Gift pushes a live gift,
 * and Lane and BarWidth read one camp's battle lane. The tests cover joining a listed room through
 * its frames to the ranking, creating a room with gifts cached in the lobby, settling a round
 * whose pk_end was missed, and joining a room whose PK is already over.
 */
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using GameEvent;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PkTests
{
    /// <summary>
    /// Three camps of two words each. The battle lane of camp 2 shows "3.Green".
    /// </summary>
    const string Camps = "[{\"Camp\":0,\"Words\":[\"1\",\"Red\"]},{\"Camp\":1,\"Words\":[\"2\",\"Blue\"]},{\"Camp\":2,\"Words\":[\"3\",\"Green\"]}]";

    /// <summary>Signs in as `account` and goes from the select screen to the PK lobby, horizontal layout.</summary>
    static CmpPKParpare Lobby(string account)
    {
        GameRun.Start();
        GameRun.Login(account);
        Assert.True(GameRun.Until(() => GameRun.Scene == "SelectScene"));
        GlobalConfig.ExitRoomTick = 0;   // the process keeps the last test's join time, gift handler and queued gifts
        EventCenter.UnRegister(EventIdType.OnGiftMsg, null);
        EventCenter.Clear(EventIdType.OnGiftMsg);
        var select = GameRun.Find<Select>();
        // Horizontal layout plus multiplayer mode is the path to the PK lobby scene.
        select.OnClickHorizontalButton();
        select.OnClickMultModeButton();
        select.OnClickGameStartButton();
        Assert.True(GameRun.Until(() => GameRun.Scene == "ParpareScenePK"));
        return GameRun.Find<CmpPKParpare>();
    }

    /// <summary>The lobby cell showing the room titled `title`, once the room list has it.</summary>
    static CmpPkRoomInfo Cell(string title)
    {
        CmpPkRoomInfo cell = null;
        // Until keeps polling and the lambda stores the match, so the cell is returned once found.
        // If the room never appears, the result is null.
        GameRun.Until(() => (cell = Object.FindObjectsOfType<CmpPkRoomInfo>().FirstOrDefault(c => c.TextTheme.text == title)) != null);
        return cell;
    }

    /// <summary>
    /// Single throws if no lane, or more than one lane, has this camp index.
    /// </summary>
    static BattleItemPK Lane(int camp) => Object.FindObjectsOfType<BattleItemPK>().Single(l => l.Index == camp);

    /// <summary>
    /// The progress bar's RectTransform width is how a camp's score is shown.
    /// </summary>
    static float BarWidth(int camp) => Lane(camp).ProgerssBar.GetComponent<RectTransform>().rect.width;

    [Fact]
    public void JoinAListedRoomRaceFramesAndEndWithTheRanking()
    {
        var lobby = Lobby("pk.joiner");
        using var rival = new Rival("pk.rival");
        // a gift the rival had cached: gift 101 aims at no camp, so it carries no TargetCamps
        var room = rival.Ask("rs_room_create", "{\"Theme\":1,\"Seconds\":300,\"Config\":{\"Title\":\"Rival room\",\"Layout\":1,\"Camps\":" + Camps +
            "},\"List\":[{\"UserId\":\"u1\",\"Nickname\":\"Ann\",\"AvatarUrl\":\"\",\"GiftId\":101,\"GiftNum\":1,\"Camp\":2}]}")["Data"];
        // The lobby only learns of the new room when it refreshes.
        lobby.OnRefresh();
        var cell = Cell("Rival room");
        // With only the rival in the room, the cell's author count reads "1/4".
        Assert.Equal(LangMng.GetData(Lang.Prepare_Key18, "1/4"), cell.TextAuthorNum.text);

        cell.OnClickJoin();
        Assert.True(GameRun.Until(() => GameRun.Scene == "BattleScenePK"));
        // One Step runs the battle scene's Start, which builds one lane per camp.
        EngineLoop.Step();
        Assert.Equal(3, Object.FindObjectsOfType<BattleItemPK>().Length);
        Assert.Equal("3.Green", Lane(2).TMPCampName.text);
        Assert.Single(Lane(2).AvararParent.GetComponentsInChildren<UserAvatar>());   // the recorded gift's user
        // The room's creator is listed first, then the streamer who joined.
        Assert.Equal(new[] { "pk.rival", "pk.joiner" }, GameRun.Find<CmpAuthorList>().ItemParent.GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Equal("bg_animal", GameRun.Find<BattlePK>().ImageBg.sprite.name);   // the room's theme's background

        EngineLoop.RunFor(2);   // no frame yet: every score 0, every bar at its minimum
        Assert.All(new[] { 0, 1, 2 }, c => Assert.Equal(BattleItemPK.MinBar, BarWidth(c)));

        // Bob sends 3 likes for camp 1.
        GameRun.Push("live_like", "{\"Data\":{\"List\":[{\"UserId\":\"u2\",\"Nickname\":\"Bob\",\"AvatarUrl\":\"\",\"RealNum\":3,\"Camp\":1}]}}");
        Assert.True(GameRun.Until(() => Lane(1).AvararDianZanParent.transform.childCount == 1));   // Bob joins lane 1, his like flies
        string pk = room["PkId"].ToString();
        // Camp scores of 1000, 4000 and 2000, with the winning-moment flag on.
        GameRun.Push("pk_frame", "{\"Data\":{\"PkId\":\"" + pk + "\",\"Countdown\":30,\"ScorePool\":25000000,\"AuthorNum\":2,\"UserNum\":3,\"IsWinningMoment\":true," +
            "\"List\":[{\"Camp\":0,\"Score\":1000,\"Speed\":0},{\"Camp\":1,\"Score\":4000,\"Speed\":0},{\"Camp\":2,\"Score\":2000,\"Speed\":0}]}}");
        // A score of 4000 in the frame shows as 4 on the lane.
        Assert.True(GameRun.Until(() => Lane(1).GetScore() == 4));
        // Three seconds let the countdown text, the lane moves and the bar growth settle.
        EngineLoop.RunFor(3);
        var battle = GameRun.Find<BattlePK>();
        Assert.Equal("00:30", battle.RemainTimeText.text);
        // A pool of 25000000 is shown as "25K".
        Assert.Equal("25K", battle.TextScorePoll.text);
        Assert.True(battle.Double.activeSelf);   // the winning-moment banner
        // Ranges allow for float drift. Lane 1 (4000) sits at y≈550 and lane 0 (1000) at y≈430.
        Assert.InRange(Lane(1).transform.localPosition.y, 549, 551);   // the leader moves to the top row
        Assert.InRange(Lane(0).transform.localPosition.y, 429, 431);
        // Bar widths follow the scores 4000 > 2000 > 1000.
        Assert.True(BarWidth(1) > BarWidth(2) && BarWidth(2) > BarWidth(0));
        Assert.Equal(0, GameRun.CompleteHandlers(Lane(1).Skill_DianZan));   // the like's hide handler goes once the effect has played

        // A final frame with the countdown at 0 and no scores, followed by the end message naming
        // camp 1 the winner.
        GameRun.Push("pk_frame", "{\"Data\":{\"PkId\":\"" + pk + "\",\"Countdown\":0,\"ScorePool\":25000000,\"AuthorNum\":2,\"UserNum\":3,\"IsWinningMoment\":false,\"List\":[]}}");
        GameRun.Push("pk_end", "{\"Data\":{\"PkId\":\"" + pk + "\",\"Id\":1,\"WinCamp\":1,\"ScorePool\":25000000,\"List\":[" +
            "{\"UserId\":\"u2\",\"Nickname\":\"Bob\",\"AvatarUrl\":\"\",\"Camp\":1,\"Score\":4},{\"UserId\":\"u1\",\"Nickname\":\"Ann\",\"AvatarUrl\":\"\",\"Camp\":2,\"Score\":2}]}}");
        Assert.True(GameRun.Until(() => battle.GameEndTipsCmp.gameObject.activeSelf));
        Assert.Equal("Bob", battle.GameEndTipsCmp.NameText.text);
        // The rank panel follows the end tips after a few seconds, listing Bob then Ann in the
        // order pk_end gave.
        EngineLoop.RunFor(6);
        var rank = GameRun.Find<CmpRankBattle>();
        Assert.Equal(new[] { "Bob", "Ann" }, rank.GetComponentsInChildren<CmpRankBattleItem>().Select(r => r.TextNickname.text));
        Assert.Empty(EngineLoop.Exceptions);

        // Leaving after the end returns to the PK lobby.
        battle.OnBack();
        Assert.True(GameRun.Until(() => GameRun.Scene == "ParpareScenePK"));
    }

    /// <summary>Pushes a live gift and gives the socket a moment to hand it on.</summary>
    static void Gift(string user, int gift, int camp, string targets = "")
    {
        // targets is a raw JSON fragment placed after Camp, starting with a comma. Left empty, the
        // gift carries no TargetCamps.
        GameRun.Push("live_gift", "{\"Data\":{\"List\":[{\"UserId\":\"" + user + "\",\"Nickname\":\"" + user + "\",\"AvatarUrl\":\"\",\"GiftId\":" + gift +
            ",\"GiftNum\":1,\"Camp\":" + camp + targets + "}]}}");
        // The condition never holds, so this just runs the game for about one second while the
        // socket passes the gift on.
        GameRun.Until(() => false, 1);
    }

    /// <summary>Opens the theme tab's PK preview of `theme` and starts: the room is created with the lobby's cached gifts.</summary>
    static void Create(CmpPKParpare lobby, int theme)
    {
        lobby.OnClickTheme();
        // Single finds the theme card whose title is the theme's localized name, and fails if none
        // or several match.
        Object.FindObjectsOfType<ThemeItem>().Single(t => t.TitleText.text == AllThemeConfig.ThemeCfgList[theme].GetName()).OnClick();
        lobby.CmpPreview.OnClickGameStart();
        Assert.True(GameRun.Until(() => GameRun.Scene == "BattleScenePK"));
        // One Step runs the battle scene's Start.
        EngineLoop.Step();
    }

    [Fact]
    public void CreateWithCachedGiftsAnotherJoinsMissilesFlyAndLeaving()
    {
        var lobby = Lobby("pk.host");
        Gift("u7", 101, 0);   // a gift in the lobby waits for the next room
        Create(lobby, 1);
        // Theme 1 has 12 camps, so 12 lanes are built.
        Assert.Equal(12, Object.FindObjectsOfType<BattleItemPK>().Length);
        // The lobby gift from u7 for camp 0 was carried into the new room.
        Assert.Single(Lane(0).AvararParent.GetComponentsInChildren<UserAvatar>());

        using var rival = new Rival("pk.guest");
        // The rival reads the room list from the server and finds the game's room by Id.
        var rooms = rival.Ask("rs_room_list", "{}")["Data"]["List"].AsArray();
        var mine = rooms.Single(r => r["Id"].ToString() == GlobalConfig.PKRoom.Id);
        Assert.Equal(1, (int)mine["AuthorNum"]);
        // Code 0 means the join was accepted.
        Assert.Equal(0, (int)rival.Ask("rs_room_join", "{\"Id\":\"" + GlobalConfig.PKRoom.Id + "\",\"List\":[]}")["Code"]);
        Assert.True(GameRun.Until(() => GameRun.Find<CmpAuthorList>().ItemParent.childCount == 2));
        Assert.Equal("pk.guest", GameRun.Find<BattlePK>().AuthorParent.GetComponentInChildren<Text>().text);   // the newcomer pops in

        // Gift 102 from camp 1, aimed at camp 0 with Num 2.
        Gift("u8", 102, 1, ",\"TargetCamps\":[{\"Camp\":0,\"Num\":2}]");
        EngineLoop.RunFor(0.3f);
        Assert.NotEmpty(Object.FindObjectsOfType<Shoot>());   // missiles fly from lane 1 to lane 0
        EngineLoop.RunFor(2);
        Assert.Empty(EngineLoop.Exceptions);

        GameRun.Find<BattlePK>().OnBack();   // mid-round
        Assert.True(GameRun.Until(() => GameRun.Scene == "ParpareScenePK"));
        // Back in the lobby, a new gift is cached for the next room.
        Gift("u9", 101, 2);
        Create(GameRun.Find<CmpPKParpare>(), 1);
        // The new room shows only u9 in lane 2, so nothing is left over from the room that was
        // abandoned.
        Assert.Single(Lane(2).AvararParent.GetComponentsInChildren<UserAvatar>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RoundEndedWithoutPkEndIsSettledByThePoll()
    {
        Create(Lobby("pk.poller"), 1);
        string pk = GlobalConfig.PKRoom.PkId;
        // Camp 3 scores 9000 with the countdown at 0, which ends the round on the client.
        GameRun.Push("pk_frame", "{\"Data\":{\"PkId\":\"" + pk + "\",\"Countdown\":0,\"ScorePool\":0,\"AuthorNum\":1,\"UserNum\":1,\"IsWinningMoment\":false,\"List\":[{\"Camp\":3,\"Score\":9000,\"Speed\":0}]}}");
        // Builds a delegate to NetManager's OnLiveEnd by name through reflection, so the handler
        // can be registered again afterwards.
        var onEnd = (Action<object>)Delegate.CreateDelegate(typeof(Action<object>), RaldeNix.Singleton<NetManager>.Instance, "OnLiveEnd");
        WebSocketService.UnRegisterMsg("pk_end");   // this client misses the end message
        try
        {
            // Sent while nothing listens, so the client never gets the result this way.
            GameRun.Push("pk_end", "{\"Data\":{\"PkId\":\"" + pk + "\",\"Id\":7,\"WinCamp\":3,\"ScorePool\":0,\"List\":[{\"UserId\":\"u5\",\"Nickname\":\"Eve\",\"AvatarUrl\":\"\",\"Camp\":3,\"Score\":9}]}}");
            GameRun.Until(() => false, 1);
        }
        finally { WebSocketService.RegisterMsg("pk_end", onEnd); }
        var battle = GameRun.Find<BattlePK>();
        Assert.Equal("00:00", battle.RemainTimeText.text);
        EngineLoop.RunFor(5.1f);   // the first rs_end_frame goes out 5 s after the round ends
        Assert.True(GameRun.Until(() => battle.GameEndTipsCmp.gameObject.activeSelf));
        EngineLoop.RunFor(6);
        // Eve's result arrives through the poll, not through the pk_end message that was missed.
        Assert.Equal("Eve", GameRun.Find<CmpRankBattle>().GetComponentInChildren<CmpRankBattleItem>().TextNickname.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void JoiningARoomWhosePkIsOverShowsTheRefusalAndRefreshes()
    {
        var lobby = Lobby("pk.late");
        using var rival = new Rival("pk.over");
        // A 60-second room on theme 2 with no cached gifts. Only its PkId is kept.
        var pk = rival.Ask("rs_room_create", "{\"Theme\":2,\"Seconds\":60,\"Config\":{\"Title\":\"Over room\",\"Camps\":" + Camps + "},\"List\":[]}")["Data"]["PkId"];
        lobby.OnRefresh();
        var cell = Cell("Over room");
        // The PK ends before this client clicks join.
        GameRun.Push("pk_end", "{\"Data\":{\"PkId\":\"" + pk + "\",\"WinCamp\":0,\"List\":[]}}");
        cell.OnClickJoin();
        Assert.True(GameRun.Until(() => GlobalConfig.msgShowCmp.TipsGO.activeSelf));
        // The refusal text is shown, the lobby drops the ended room, and the game stays in the
        // lobby scene.
        Assert.Equal(LangMng.GetData(Lang.Prepare_Key16), GlobalConfig.msgShowCmp.TextMsg.text);
        Assert.True(GameRun.Until(() => !Object.FindObjectsOfType<CmpPkRoomInfo>().Any(c => c.TextTheme.text == "Over room")));
        Assert.Equal("ParpareScenePK", GameRun.Scene);
    }

    /// <summary>A second streamer talking to the server stand-in directly (the game here is one client).</summary>
    sealed class Rival : IDisposable
    {
        /// <summary>
        /// Each rival owns one socket, which is released in Dispose.
        /// </summary>
        readonly ClientWebSocket ws = new ClientWebSocket();
        /// <summary>
        /// A counter so each reply can be matched to the request that caused it.
        /// </summary>
        int reqId;

        public Rival(string account)
        {
            using var http = new HttpClient();
            // Signs in over HTTP and takes the token from the reply's Data.Token. The calls block
            // on .Result.
            var reply = http.PostAsync(GameRun.Url + "/rs/enter", new StringContent("{\"Data\":{\"username\":\"" + account + "\",\"password\":\"x\"}}")).Result;
            var token = JsonNode.Parse(reply.Content.ReadAsStringAsync().Result)["Data"]["Token"].ToString();
            // Replacing "http" with "ws" turns http into ws and https into wss.
            ws.ConnectAsync(new Uri(GameRun.Url.Replace("http", "ws") + "/ws?token=" + token), default).Wait();
        }

        /// <summary>Sends a request and returns its reply's payload {ReqId, Code, Msg, Data}, skipping pushed messages.</summary>
        public JsonNode Ask(string evt, string payload)
        {
            // Incremented before use, so the first request carries ReqId 1.
            int id = ++reqId;
            ws.SendAsync(Encoding.UTF8.GetBytes("{\"ReqId\":" + id + ",\"event\":\"" + evt + "\",\"payload\":" + payload + "}"), WebSocketMessageType.Text, true, default).Wait();
            var buf = new byte[4096];
            while (true)
            {
                var text = new MemoryStream();
                WebSocketReceiveResult r;
                // Messages longer than the 4096-byte buffer arrive in pieces, which are gathered
                // until EndOfMessage.
                do { r = ws.ReceiveAsync(buf, default).Result; text.Write(buf, 0, r.Count); } while (!r.EndOfMessage);
                // Pushed messages may have no Payload or no ReqId. The null-conditional access and
                // the int? cast make them null, so they are skipped.
                var p = JsonNode.Parse(text.ToArray())["Payload"];
                if ((int?)p?["ReqId"] == id) return p;
            }
        }

        public void Dispose() => ws.Dispose();
    }
}
