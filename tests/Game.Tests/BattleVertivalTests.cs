using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class BattleVertivalTests
{
    /// <summary>Signs in, opens the vertical race on a theme (as the vertical preview's start does) and starts the round.</summary>
    static BattleVertival Open(ThemeCfg theme)
    {
        GameRun.Start();
        GameRun.Login("vertical");   // its own account: the pool an earlier settle left is this class's
        Assert.True(GameRun.Until(() => GameRun.Scene == "SelectScene"));
        GlobalConfig.ChoiceThemeCfg = theme;
        SceneManager.LoadScene("BattleSceneVertival");
        Assert.True(GameRun.Until(() => GameRun.Scene == "BattleSceneVertival"));
        var b = GameRun.Find<BattleVertival>();
        b.OnGameStart();
        Assert.True(GameRun.Until(() => !b.GameStartBtn.activeSelf));
        return b;
    }

    static void Live(string evt, string user, string fields) =>
        GameRun.Push(evt, "{\"Data\":{\"List\":[{\"UserId\":\"" + user + "\",\"Nickname\":\"" + user + "\",\"AvatarUrl\":\"\"," + fields + "}]}}");

    static void Say(string user, string text) => Live("live_comment", user, "\"Content\":\"" + text + "\"");

    static void Gift(string user, int gift) => Live("live_gift", user, "\"GiftId\":" + gift + ",\"GiftNum\":1");

    static float Speed(BattleItemVertival lane) => float.TryParse(lane.TextSuDu.text, out var v) ? v : 0;   // the speed shown

    static int Avatars(BattleVertival b, int camps) => Enumerable.Range(0, camps).Sum(i => b.GetCampCmpByIndex(i).AvararParent.transform.childCount);

    [Fact]
    public void RoundJoinsByCommentGivesTheGiftsSkillAndShowsTheServersRankingThenTheNextRound()
    {
        var b = Open(AllThemeConfig.ThemeCfgList[3]);   // 4 camps
        var lane = b.GetCampCmpByIndex(1);
        Say("ann", "2");
        Assert.True(GameRun.Until(() => lane.AvararParent.transform.childCount == 1));
        Gift("ann", 107);   // Skill_6: +80 a frame for the sender's camp, 37500 to the pool
        Assert.True(GameRun.Until(() => Speed(lane) > 80));
        Assert.Equal("4", b.TextJiangBei.text);

        EngineLoop.RunFor(GlobalConfig.BattleSeconed);
        Assert.True(GameRun.Until(() => GameRun.Find<CmpRankBattle>() != null));
        var top = GameRun.Find<CmpRankBattle>().Top3GO[0].GetComponent<CmpTop3>();
        Assert.Equal("ann", top.TextNickname.text);
        Assert.Equal("4", top.TextJiangBei.text);   // the whole pool goes to the winning camp
        Assert.False(GameRun.Find<CmpRankBattle>().Top3GO[1].activeSelf);

        GameRun.Find<CmpRankBattle>().OnClickContinue();
        EngineLoop.Step();
        Assert.True(b.GameStartBtn.activeSelf);
        Assert.Equal(0, Avatars(b, 4));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GiftSkillsLastTheirFramesAndMissilesArcAboveTheirStart()
    {
        var b = Open(AllThemeConfig.ThemeCfgList[3]);
        var lane = b.GetCampCmpByIndex(0);
        Say("ann", "1");
        Gift("ann", 101);   // Skill_1: +0.33 a frame for 300 frames
        Assert.True(GameRun.Until(() => Speed(lane) > 0.6f));
        EngineLoop.RunFor(8);   // 240 frames (the background's read of the leader's speed must not tick it too)
        Assert.True(Speed(lane) > 0.6f);
        EngineLoop.RunFor(3);
        Assert.True(Speed(lane) < 0.6f);

        Gift("ann", 102);   // three missiles from the leader at x -340 to the camps after it
        Shoot[] shots = null;
        Assert.True(GameRun.Until(() => (shots = Object.FindObjectsOfType<Shoot>(true).Where(s => s.EndPos.transform.localPosition != Vector3.zero).ToArray()).Length == 3));
        foreach (var s in shots)
        {
            Vector3 start = s.StartPos.transform.localPosition, end = s.EndPos.transform.localPosition;
            float arc = Mathf.Min(600 + Mathf.Abs(start.x - end.x), 900);   // over the start's y; ±80 for the jitter
            Assert.InRange(s.ControlPos.transform.localPosition.y - start.y, arc - 80, arc + 80);
        }

        GameRun.Crowd(1);   // 17 equal scores for the lane's avatar sort, 17 likes
        EngineLoop.RunFor(2);
        Assert.Equal(0, GameRun.CompleteHandlers(b.GetCampCmpByIndex(1).Skill_DianZan));   // each like's hide handler goes once the effect has played
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void JoinsReachOnlyTheCampsBuilt()
    {
        // A theme file's blank option ends the camps built, so "3" names index 2, the count of camps.
        var b = Open(new ThemeCfg { Name = "T", GameDesc = "D", IsLocal = true, OptList = new List<string> { "A", "B", "" } });
        Say("ann", "3");
        Gift("ann", 101);   // not joined: the gift joins ann to a random camp built and fills the pool
        Assert.True(GameRun.Until(() => b.TextJiangBei.text == "1"));
        Assert.Equal(1, Avatars(b, 2));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EachRoundEndsInOneRankingWhenRepliesAreLateOrNeverCome()
    {
        int wait = GlobalConfig.SettleWait, seconds = GlobalConfig.BattleSeconed;
        GlobalConfig.SettleWait = 0;   // a retry each frame: one goes out before the first reply comes
        GlobalConfig.BattleSeconed = 1;
        try
        {
            var b = Open(AllThemeConfig.ThemeCfgList[3]);
            Assert.True(GameRun.Until(() => GameRun.Find<CmpRankBattle>() != null));
            GameRun.Until(() => false, 1);   // the retries' replies
            Assert.Single(Object.FindObjectsOfType<CmpRankBattle>());

            GameRun.Find<CmpRankBattle>().OnClickContinue();
            b.OnGameStart();
            Assert.True(GameRun.Until(() => !b.GameStartBtn.activeSelf));
            WebSocketService.ForceCloseSocket();   // the settle is never answered: the retries give up on an empty ranking
            Assert.True(GameRun.Until(() => GameRun.Find<CmpRankBattle>() != null));
            Assert.False(GameRun.Find<CmpRankBattle>().Top3GO[0].activeSelf);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            GlobalConfig.SettleWait = wait;
            GlobalConfig.BattleSeconed = seconds;
        }
    }
}
