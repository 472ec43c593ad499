using GameEvent;
using UnityEngine;
using Xunit;

public class BattleBaseTests
{
    static string Gift(string user, int gift, int camp, string more = "") =>
        $"{{\"UserId\":\"{user}\",\"Nickname\":\"{user}\",\"AvatarUrl\":\"\",\"GiftId\":{gift},\"GiftNum\":2,\"Camp\":{camp},\"RemainFrame\":300{more}}}";

    static string Frame(string pkId, int countdown, int score0, int score1) =>
        $"{{\"Data\":{{\"PkId\":\"{pkId}\",\"Countdown\":{countdown},\"ScorePool\":5000000,\"IsWinningMoment\":true,\"List\":"
        + $"[{{\"Camp\":0,\"Score\":{score0}}},{{\"Camp\":1,\"Score\":{score1}}}]}}}}";

    /// <summary>Login, Select (vertical, PK), lobby, theme 4 (four camps), create room: the scene runs on BattleBase.
    /// A gift sent in the lobby is recorded with the room; pushed gifts, frames and the end then drive the round.</summary>
    [Fact]
    public void VerticalPkRoundFromTheLobbyToTheRanking()
    {
        GameRun.Start();
        EventCenter.UnRegister(EventIdType.OnGiftMsg, null);   // a handler or queued gifts left by an earlier test
        EventCenter.Clear(EventIdType.OnGiftMsg);
        GameRun.Login("vpk.tester");
        Assert.True(GameRun.Until(() => GameRun.Scene == "SelectScene"));
        var select = GameRun.Find<Select>();
        select.OnClickVertivalButton();
        select.OnClickMultModeButton();
        select.OnClickGameStartButton();
        Assert.True(GameRun.Until(() => GameRun.Scene == "ParpareScenePK"));
        GameRun.Push("live_gift", "{\"Data\":{\"List\":[" + Gift("u9", 103, 3) + "]}}");
        bool listed = false;   // this reply comes after the pushed gift on the same socket
        RoomMgr.Instance.GetRooms(() => listed = true);
        Assert.True(GameRun.Until(() => listed));
        var lobby = GameRun.Find<CmpPKParpare>();
        lobby.OnCreate();
        lobby.ThemeBg.transform.GetChild(3).GetComponent<ThemeItem>().OnClick();
        GameRun.Find<CmpThemePreviewVertivalPK>().OnClickGameStart();
        Assert.True(GameRun.Until(() => GameRun.Scene == "BattleSceneVertivalPK"));
        EngineLoop.RunFor(1.5f);

        var b = GameRun.Find<BattleBase>();
        Assert.True(b.BGV.activeSelf && !b.BGH.activeSelf);
        Assert.True(b.CouldAndLineParent.activeSelf);           // still running before the first room message
        Assert.Equal("04:59", b.RemainTimeTextV.text);          // the room's 300 seconds
        Assert.False(b.DoubleV.activeSelf);
        Assert.Single(GlobalConfig.PKRoom.Gifts);
        var col3 = b.GetCampCmpByIndexV(3);
        Assert.True(col3.Skill_3_Obj.activeSelf);
        Assert.Equal(1, col3.AvararParent.transform.childCount);

        // 102 from camp 0 fires at the server's target camp 2; 101 speeds camp 0 for its 300 frames.
        GameRun.Push("live_gift", "{\"Data\":{\"List\":[" + Gift("u2", 102, 0, ",\"TargetCamps\":[{\"Camp\":2,\"Num\":1}]")
            + "," + Gift("u2", 101, 0) + "]}}");
        var col0 = b.GetCampCmpByIndexV(0);
        Assert.True(GameRun.Until(() => b.GetCampCmpByIndexV(2).Skill_2_Obj.activeSelf && col0.Skill_1_Obj.activeSelf));
        EngineLoop.RunFor(6);
        Assert.True(col0.Skill_1_Obj.activeSelf);               // the skill timers tick once a frame
        EngineLoop.RunFor(5);
        Assert.False(col0.Skill_1_Obj.activeSelf);
        GameRun.Crowd(1);                                        // 17 equal scores for the column's avatar sort, 17 likes
        EngineLoop.RunFor(2);
        Assert.Equal(0, GameRun.CompleteHandlers(b.GetCampCmpByIndexV(1).Skill_DianZan));

        string pk = GlobalConfig.PKRoom.PkId;
        GameRun.Push("pk_frame", Frame(pk, 100, 12000, 30000));
        Assert.True(GameRun.Until(() => b.GetCampCmpByIndexV(1).TextScore.text == "30"));
        Assert.Equal("12", col0.TextScore.text);
        Assert.Equal("01:40", b.RemainTimeTextV.text);
        Assert.True(b.DoubleV.activeSelf);                      // the server's IsWinningMoment

        GameRun.Push("pk_frame", Frame(pk, 0, 52000, 30000));
        Assert.True(GameRun.Until(() => !b.CouldAndLineParent.activeSelf));
        GameRun.Push("pk_end", $"{{\"Data\":{{\"PkId\":\"{pk}\",\"WinCamp\":0,\"ScorePool\":5000,\"List\":["
            + "{\"UserId\":\"u2\",\"Nickname\":\"Bob\",\"AvatarUrl\":\"\",\"Camp\":0,\"Score\":900},"
            + "{\"UserId\":\"u9\",\"Nickname\":\"Cyd\",\"AvatarUrl\":\"\",\"Camp\":3,\"Score\":50}]}}");
        Assert.True(GameRun.Until(() => GameRun.Find<CmpRankBattle>() != null));
        var rank = GameRun.Find<CmpRankBattle>();
        Assert.Equal("Bob", rank.Top3GO[0].GetComponent<CmpTop3>().TextNickname.text);
        Assert.Equal("Cyd", rank.Top3GO[1].GetComponent<CmpTop3>().TextNickname.text);

        b.OnBack();
        Assert.True(GameRun.Until(() => GameRun.Scene == "ParpareScenePK"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
