using Localization;
using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void GoodSignInReachesSelectAndIsRemembered()
    {
        GameRun.Start();
        GameRun.Login("tester.1", "pa ss!");   // only [A-Za-z0-9._] gets in
        Assert.Equal("pass", GameRun.Find<Login>().PasswordInput.text);
        Assert.True(GameRun.Until(() => GameRun.Scene == "SelectScene"));
        Assert.False(GlobalConfig.msgShowCmp.MaskGO.activeSelf);
        Assert.Equal("tester.1", PlayerPrefs.GetString(SaveKeyEnum.LoginAccount));
        Assert.Equal("", PlayerPrefs.GetString(SaveKeyEnum.LoginPassword));   // the remember-password tick is off
        // A successful sign-in leaves a token in DataCenter.
        Assert.NotEmpty(DataCenter.Instance.WASToken);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RefusedSignInShowsTheMessageAndDropsTheMask()
    {
        GameRun.Start();
        GameRun.Login("tester", "");
        // The mask is up straight after the click, before the reply, and must come down once the
        // tips show.
        Assert.True(GlobalConfig.msgShowCmp.MaskGO.activeSelf);
        Assert.True(GameRun.Until(() => GlobalConfig.msgShowCmp.TipsGO.activeSelf));
        Assert.False(GlobalConfig.msgShowCmp.MaskGO.activeSelf);
        Assert.Equal(LangMng.GetData("Error/Key12"), GlobalConfig.msgShowCmp.TextMsg.text);
        Assert.Equal(GameStart.FirstScene, GameRun.Scene);
    }
}
