using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The normal race (BattleScene) played by live messages through the server stand-in, and its rules.</summary>
public class BattleTests
{
    /// <summary>Signs in, picks the standard single race and starts theme 4 (four camps) from its preview.</summary>
    static Battle Open()
    {
        GameRun.Start();
        GameRun.Login();
        Assert.True(GameRun.Until(() => GameRun.Scene == "SelectScene"));
        var select = GameRun.Find<Select>();
        select.OnClickHorizontalButton();
        select.OnClickSingleModeButton();
        select.OnClickGameStartButton();
        Assert.True(GameRun.Until(() => GameRun.Scene == "ParpareScene"));
        var preview = GameRun.Find<Parpare>().CmpPreview;
        preview.OnOpen(3);
        preview.OnClickGameStart();
        Assert.True(GameRun.Until(() => GameRun.Scene == "BattleScene"));
        return GameRun.Find<Battle>();
    }

    static Battle Start()
    {
        var b = Open();
        b.OnGameStart();
        Assert.True(GameRun.Until(() => !b.GameStartBtn.activeSelf));
        return b;
    }

    /// <summary>One live message of one user, in the shape NetManager reads.</summary>
    static void Push(string evt, string id, string fields) => GameRun.Push(evt,
        $"{{\"Data\":{{\"List\":[{{\"UserId\":\"{id}\",\"Nickname\":\"{id}\",\"AvatarUrl\":\"\",\"Camp\":0,{fields}}}]}}}}");

    static void Join(Battle b, string id, int camp)
    {
        Push("live_comment", id, $"\"Content\":\"{camp + 1}\"");
        Assert.True(GameRun.Until(() => Avatars(b, camp).Contains(id)));
    }

    static void Gift(string id, int gift, int num) => Push("live_gift", id, $"\"GiftId\":{gift},\"GiftNum\":{num}");

    static string[] Avatars(Battle b, int camp) =>
        b.GetCampCmpByIndex(camp).AvararParent.GetComponentsInChildren<UserAvatar>().Select(a => a.GetUserId()).ToArray();

    static string Num(GameObject skill) => skill.transform.Find("Image/TextNum").GetComponent<Text>().text;

    [Fact]
    public void RoundPlayedByLiveMessagesEndsInTheServersRankingAndContinues()
    {
        var b = Start();
        float started = Time.time;
        Push("live_comment", "ann", "\"Content\":\"2\"");                                   // camp number
        Push("live_comment", "bob", $"\"Content\":\"加入{GlobalConfig.ChoiceThemeCfg.GetCampName(2)}\"");   // join keyword + name
        Assert.True(GameRun.Until(() => Avatars(b, 1).Contains("ann") && Avatars(b, 2).Contains("bob")));
        Assert.True(GameRun.Until(() => b.joinItem.PlayName.Any(t => t.text.Contains("ann"))));
        var lane = b.GetCampCmpByIndex(1);
        float speed = lane.GetSuDu(false);
        Gift("ann", 101, 2);
        Assert.True(GameRun.Until(() => lane.GetSuDu(false) > speed));
        Assert.Equal(speed + 2 * 0.33f, lane.GetSuDu(false), 3);
        Assert.Equal("156", b.TextScorePoll.text);                   // ann's comment counts as 2 likes (6) + 2 x 75
        Assert.True(GameRun.Until(() => b.GiftTipsMgrCmp.GetComponentInChildren<GiftTips>()?.TextNickname.text == "ann"));
        Assert.Equal("AllGift", GlobalConfig.AllGiftAudioPlayer.audioSource.clip.name);
        PlayerPrefs.SetInt(SaveKeyEnum.SetDianZanJoin, 1);             // likes join a random camp
        Push("live_like", "dan", "\"RealNum\":9");
        Assert.True(GameRun.Until(() => b.TextScorePoll.text == "174"));   // at most 6 likes a message, 3 each

        EngineLoop.RunFor(GlobalConfig.BattleSeconed - 61 - (Time.time - started));
        Assert.False(b.Double.activeSelf);
        EngineLoop.RunFor(2);                                          // the last minute scores double
        Assert.True(b.Double.activeSelf && GlobalConfig.CountDownDouble);
        float score = lane.GetScore();
        EngineLoop.Step();
        Assert.Equal(2 * lane.GetSuDu(false), lane.GetScore() - score, 3);
        EngineLoop.RunFor(59);
        Assert.Equal("ann", b.GameEndTipsCmp.NameText.text);
        Assert.True(GameRun.Until(() => GameRun.Find<CmpRankBattle>() != null));
        var rank = GameRun.Find<CmpRankBattle>();
        Assert.Equal(new[] { "ann", "dan", "bob" }, rank.Top3GO.Select(t => t.GetComponent<CmpTop3>().TextNickname.text));
        Assert.Equal("156", rank.Top3GO[0].GetComponent<CmpTop3>().TextScore.text);
        Assert.Equal("1", rank.Top3GO[0].GetComponent<CmpTop3>().TextJiangBei.text);   // the pool's trophy goes to the winner

        rank.OnClickContinue();
        EngineLoop.Step();
        Assert.True(b.GameStartBtn.activeSelf);
        Assert.Empty(Avatars(b, 1));
        Assert.Null(GameRun.Find<CmpRankBattle>());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void GiftSkillsHitTheRightCampsLanesReSortAndTestKeysSendGifts()
    {
        var b = Start();
        var lanes = Enumerable.Range(0, 4).Select(b.GetCampCmpByIndex).ToArray();
        Join(b, "a", 0);
        Join(b, "c", 2);
        Gift("c", 103, 1);                                             // camp 3 speeds up and takes the top row
        Assert.True(GameRun.Until(() => lanes[2].GetSuDu(false) > 6));
        EngineLoop.RunFor(4);                                          // and the joins' like boosts are over
        Assert.Equal(new[] { 2, 0, 1, 3 }, lanes.OrderByDescending(l => l.transform.localPosition.y).Select(l => l.Index));

        var before = lanes.Select(l => l.GetSuDu(false)).ToArray();
        Gift("a", 102, 1);                                             // three missiles at the top camps but the sender's
        Assert.True(GameRun.Until(() => lanes.Any(l => l.GetSuDu(false) < before[l.Index])));
        Assert.Equal(before[0], lanes[0].GetSuDu(false));
        Assert.Equal(-2.7f, lanes.Sum(l => l.GetSuDu(false)) - before.Sum(), 3);
        Assert.True(GameRun.Until(() => b.DaoDanPool.GetComponentsInChildren<Shoot>().Length > 0));
        EngineLoop.RunFor(4);
        Assert.Empty(b.DaoDanPool.GetComponentsInChildren<Shoot>());  // all flown back to the pool

        Gift("c", 105, 3);
        Gift("a", 104, 20);                                            // hits the leading other camp; each unit cancels a Skill_5 or adds a Skill_4
        Assert.True(GameRun.Until(() => lanes[2].Skill_4_Obj.activeSelf));
        EngineLoop.RunFor(1.6f);
        int cut = 3 - int.Parse(Num(lanes[2].Skill_5_Obj).Substring(1));
        Assert.Equal($"x{20 - cut}", Num(lanes[2].Skill_4_Obj));
        Assert.Equal(cut, lanes[2].GetComponentsInChildren<Transform>().Count(t => t.name == "Skill_5_Obj(Clone)"));   // one copy flies off per cut
        Assert.False(lanes[0].Skill_4_Obj.activeSelf);

        int joined = lanes.Sum(l => Avatars(b, l.Index).Length);
        EngineLoop.PressKey(KeyCode.Q);                                // test keys are off
        EngineLoop.Step();
        GlobalConfig.SupportKeyCode = true;
        EngineLoop.PressKey(KeyCode.Q);                                // a Skill_1 gift from the first mock user
        EngineLoop.RunFor(1);
        GlobalConfig.SupportKeyCode = false;
        Assert.Equal(joined + 1, lanes.Sum(l => Avatars(b, l.Index).Length));
        Assert.Contains(lanes, l => l.Skill_1_Obj.activeSelf && Avatars(b, l.Index).Contains(GlobalConfig.MockUser[0].userId));

        GameRun.Crowd(3);                                              // 17 equal scores for the lane's avatar sort, 17 likes
        EngineLoop.RunFor(2);
        Assert.Equal(0, GameRun.CompleteHandlers(lanes[3].Skill_DianZan));   // each like's hide handler goes once the effect has played
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SettleShowsOneRankingForALateReplyAndAnEmptyOneWhenNoneComes()
    {
        var b = Start();
        Join(b, "a", 0);
        PlayerPrefs.SetInt(SaveKeyEnum.SetAuto, 1);                    // the ranking continues and the round starts by themselves
        EngineLoop.RunFor(GlobalConfig.BattleSeconed + 4);            // the end tips wait 5 s before the settle
        GlobalConfig.SettleWait = 0;                                   // replies come slower than the retries
        Assert.True(GameRun.Until(() => b.GetComponentInChildren<CmpRankBattle>() != null));
        GameRun.Until(() => false, 0.5f);
        GlobalConfig.SettleWait = 5;
        Assert.Single(b.GetComponentsInChildren<CmpRankBattle>());
        EngineLoop.RunFor(10);
        Assert.Null(b.GetComponentInChildren<CmpRankBattle>());
        Assert.True(b.GameStartBtn.activeSelf);
        EngineLoop.RunFor(10);
        Assert.True(GameRun.Until(() => !b.GameStartBtn.activeSelf));

        WebSocketService.ForceCloseSocket();                           // the settle and its retries get no reply
        EngineLoop.RunFor(GlobalConfig.BattleSeconed + GlobalConfig.SettleWait * (GlobalConfig.SettleTimes + 1) + 1);
        var rank = b.GetComponentInChildren<CmpRankBattle>();
        Assert.All(rank.Top3GO, t => Assert.False(t.activeSelf));
        Assert.Empty(rank.GetComponentsInChildren<CmpRankBattleItem>());
        EngineLoop.RunFor(10);
        Assert.True(b.GameStartBtn.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SkillSpeedsLastTheirFramesAndSkill4CutsSkill5()
    {
        var m = new GameSkillMgr();
        m.AddSkill(SkillEnum.Skill_1, "a", 0, 2);
        Assert.Equal(2 * 0.33f, m.GetSuDuAdd(0, false), 4);
        for (int i = 0; i < 10 * 30; i++) m.GetSuDuAdd(i);             // Skill_1 lasts 10 s of frames
        Assert.Equal(0f, m.GetSuDuAdd(0, false));
        m.AddSkill(SkillEnum.Skill_5, "b", 1, 3);
        m.AddSkill(SkillEnum.Skill_4, "c", 2, 20);
        int cut = m.GetSkillDeduct(SkillEnum.Skill_5);
        Assert.InRange(cut, 1, 3);
        Assert.Equal(3, m.SkillGetTotalNum(SkillEnum.Skill_5) + cut);
        Assert.Equal(20, m.SkillGetTotalNum(SkillEnum.Skill_4) + cut);
        Assert.Equal(0, m.GetSkillDeduct(SkillEnum.Skill_5));          // each cut is handed out once
        Assert.Equal((3 - cut) * 3f - (20 - cut) * 18f, m.GetSuDuAdd(3, false), 2);

        var pk = new GameSkillMgr();                                   // PK: the server's cut count is spent first
        pk.AddSkill(SkillEnum.Skill_5, "b", 1, 3);
        pk.AddSkill(SkillEnum.Skill_4, "c", 2, 3, true, 0, 2);
        Assert.Equal(1, pk.SkillGetTotalNum(SkillEnum.Skill_5));
        Assert.Equal(1, pk.SkillGetTotalNum(SkillEnum.Skill_4));
        Assert.Equal(2, pk.GetSkillDeduct(SkillEnum.Skill_5));
    }

    [Fact]
    public void JoinKeywordsKeepTheCampTextAndNamesAreShortened()
    {
        Assert.Equal((true, "红队"), GlobalConfig.HasJoinJey("加入红队"));
        Assert.Equal((true, "Blue"), GlobalConfig.HasJoinJey("JOIN Blue"));
        Assert.Equal((true, "2"), GlobalConfig.HasJoinJey("加 2"));
        Assert.Equal((false, ""), GlobalConfig.HasJoinJey("666"));
        Assert.Equal("Ann", MyTools.GetNameAcronym("Ann", 8, 4));
        Assert.Equal("ABCD...", MyTools.GetNameAcronym("ABCDEFGHI", 8, 4));
        Assert.Equal("一二三四五六...", MyTools.GetNameAcronym("一二三四五六七"));
        Assert.Equal("👍🏽👍🏽...", MyTools.GetNameAcronym("👍🏽👍🏽👍🏽", 2));
        Assert.Equal("", MyTools.GetNameAcronym(null));
    }
}
