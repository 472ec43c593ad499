/*
 * Checks what the login start builds and keeps across restarts: the version-check message box, the
 * music and sound players, the folder video overlay and the localized text and image components.
 * Each test starts the game with GameRun.Start. Settings that are only read at boot are written to
 * PlayerPrefs first, and Restart then boots the game again so it reads them back. Most tests end
 * with Settle, so the start's version reply never reaches a later test's game. The update test
 * swaps the game URL and the video test swaps the working directory, and each puts them back in a
 * finally block.
 */
using System.Reflection;
using GameServer;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>What the login scene makes and keeps across scenes: message box, music and sounds, video overlay, localized texts.</summary>
public class PersistentTests
{
    /// <summary>Waits for the start's version check to come back (its mask drops), so no reply outlives the game that asked.</summary>
    static void Settle() => Assert.True(GameRun.Until(() => !GlobalConfig.msgShowCmp.MaskGO.activeSelf));

    /// <summary>The game started again on the data the last start saved, as when a player reopens it.</summary>
    static void Restart()
    {
        // Waiting first lets the old game's pending version reply land before that game is torn
        // down.
        Settle();
        // Writes the values set so far, so the new boot reads them as a reopened game would.
        PlayerPrefs.Save();
        // A cold start in order: clear the loop, boot, register scenes, load the first scene. The
        // single Step runs the login scene's first frame.
        EngineLoop.Reset(); GameStart.Boot(); GameStart.RegisterScenes(); GameStart.LoadFirstScene(); EngineLoop.Step();
    }

    [Fact]
    public void AnOldVersionGetsTheUpdateBoxWhoseCloseOpensTheDownload()
    {
        // The first start's version check is settled before the game URL changes, so its reply
        // cannot be mistaken for the newer server's.
        GameRun.Start();
        Settle();
        // A second server on a free port that reports version "9.0", which the game treats as
        // newer than its own.
        var newer = ServerHost.Start("http://127.0.0.1:0", "9.0");
        // Kept so the finally block can point the game back at the regular server.
        string url = NetManager.Instance.GetCurUrl();
        try
        {
            // The trailing slash matters: the download address checked below is this base followed
            // by "download".
            NetManager.Instance.SetGameUrl(newer.Urls.First() + "/");
            GameRun.Start();
            var box = GlobalConfig.msgShowCmp;
            Assert.True(box.MaskGO.activeSelf);   // up while the version check is out
            Assert.True(GameRun.Until(() => box.TipsGO.activeSelf));
            Assert.False(box.MaskGO.activeSelf);
            Assert.Equal(LangMng.GetData(Lang.SkillData_renew1002), box.TextMsg.text);
            // After one second of running, the version line also carries the FPS reading.
            EngineLoop.RunFor(1);
            Assert.Equal("V" + BuildData.Str_BundleVersion + "    FPS: 30", box.TextVersion.text);
            box.OnCloseTips();
            // Closing the tips opens exactly one URL, and it is the newer server's download page.
            Assert.Equal(newer.Urls.First() + "/download", Assert.Single(EngineLoop.OpenedUrls));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            // Restored even when an assertion fails, so later tests talk to the regular server.
            NetManager.Instance.SetGameUrl(url);
            newer.StopAsync().Wait();
        }
    }

    [Fact]
    public void MusicAndSoundsPlayAtTheSavedVolumes()
    {
        GameRun.Start();
        // Saved before Restart because the players take their volumes at boot.
        PlayerPrefs.SetFloat(SaveKeyEnum.SetBgm, .2f);
        PlayerPrefs.SetFloat(SaveKeyEnum.SetMusic, .3f);
        Restart();
        var bgm = GlobalConfig.bgPlayer.audioSource;
        Assert.True(bgm.isPlaying);
        Assert.Equal(.2f, bgm.volume);
        // The sound is picked by clip name, and the playing clip's name ends with it.
        GlobalConfig.PlayAudio("Skill_4");
        var sound = GlobalConfig.SkillAudioPlayer.audioSource;
        Assert.True(sound.isPlaying);
        Assert.EndsWith("Skill_4", sound.clip.name);
        Assert.Equal(.3f, sound.volume);
        // The gift sound player uses the same saved SetMusic volume as the skill sounds.
        Assert.Equal(.3f, GlobalConfig.AllGiftAudioPlayer.audioSource.volume);
        Settle();
    }

    [Fact]
    public void VideosOfTheFolderPlayOneAfterAnotherAtTheSavedIntervalAndTransparency()
    {
        // A fresh GUID folder per run, so repeated or parallel runs never see each other's files.
        string cwd = Directory.GetCurrentDirectory(), dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Media", "Video"));
        // Empty files are enough here, because the checks look only at the URL the player is
        // given.
        File.WriteAllText(Path.Combine(dir, "Media", "Video", "a.mp4"), "");
        File.WriteAllText(Path.Combine(dir, "Media", "Video", "b.mp4"), "");
        try
        {
            Directory.SetCurrentDirectory(dir);   // the folder is read relative to the game's working directory
            GameRun.Start();
            // A 3-second gap and 0.7 transparency, both read at boot through Restart.
            PlayerPrefs.SetInt(SaveKeyEnum.SetGap, 3);
            PlayerPrefs.SetFloat(SaveKeyEnum.SetTrans, .7f);
            Restart();
            var video = GlobalConfig.cmpVideoAutoPlayer.AutoVideoPlayer;
            // One second lets the first file get prepared and start playing.
            EngineLoop.RunFor(1);
            Assert.True(video.isPlaying);
            Assert.EndsWith("a.mp4", video.url);
            Assert.Equal(.7f, video.GetComponent<RawImage>().color.a);
            // After the 3-second gap the player moves on from a.mp4 to b.mp4.
            EngineLoop.RunFor(3);
            Assert.True(video.isPlaying);
            Assert.EndsWith("b.mp4", video.url);
            // one handler for all the prepares
            var handlers = (Delegate)typeof(VideoPlayer).GetField("prepareCompleted", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(video);
            Assert.Single(handlers.GetInvocationList());
            Settle();
        }
        finally
        {
            // The working directory belongs to the whole process, so it is put back even on
            // failure.
            Directory.SetCurrentDirectory(cwd);
        }
    }

    [Fact]
    public void LocalizedTextAndImageFollowTheLanguage()
    {
        GameRun.Start();
        var label = new GameObject("Label");
        var icon = new GameObject("Icon");
        // The objects stay inactive while components are added, so OnEnable runs only at
        // SetActive(true), after translationName and Assets are set.
        label.SetActive(false);
        icon.SetActive(false);
        label.AddComponent<Text>();
        label.AddComponent<LocalizedText>().translationName = "Login/Key01";
        icon.AddComponent<LocalizedImg>().Assets = "btn_login";
        label.SetActive(true);
        icon.SetActive(true);
        // Switches to the second language and then back to the first, so both directions are
        // checked and the game is left in its first language.
        foreach (var lang in new[] { GlobalConfig.SupportLanuage[1], GlobalConfig.SupportLanuage[0] })
        {
            LocalizationMng.SwitchLanguage(lang);
            Assert.Equal(LangMng.GetData(Lang.Login_Key01), label.GetComponent<Text>().text);
            // In the test data, this key's text holds the language's name.
            Assert.Contains(lang, label.GetComponent<Text>().text);
            // The image's sprite name is the Assets value plus "_" and the language.
            Assert.Equal("btn_login_" + lang, icon.GetComponent<Image>().sprite.name);
        }
        Settle();
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ATextAddedToTheLanguageTableIsShown()
    {
        GameRun.Start();
        LocalizationMng.cur.AddOne("Test/Added", "Added");   // after the table's index was built by the login texts
        var label = new GameObject("Label");
        label.SetActive(false);
        label.AddComponent<Text>();
        // The added key is looked up when the label is enabled, after the table already had its
        // index.
        label.AddComponent<LocalizedText>().translationName = "Test/Added";
        label.SetActive(true);
        Assert.Equal("Added", label.GetComponent<Text>().text);
        Settle();
    }
}
