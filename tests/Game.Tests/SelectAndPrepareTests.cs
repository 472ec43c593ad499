/*
 * Walks the select screen, the single-mode prepare screen with its theme preview, background
 * picker and editable theme, the settings panel and the weekly rank. ToSelect signs in and returns
 * the Select component. ToPrepare goes on to the prepare scene and returns its theme cards. Loaded
 * runs the two frames a scene load needs, and Request sends requests over the game's own socket.
 * Choices are checked on the live objects and again after a screen is reopened, through what
 * PlayerPrefs kept.
 */
using LitJson;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

public class SelectAndPrepareTests
{
    /// <summary>Signs in and waits for the select screen.</summary>
    static Select ToSelect()
    {
        GameRun.Start();
        GameRun.Login();
        Assert.True(GameRun.Until(() => GameRun.Scene == "SelectScene"));
        EngineLoop.Step();   // the scene's Start
        return GameRun.Find<Select>();
    }

    /// <summary>Loads a scene as the game does (at the end of a frame) and runs its Start.</summary>
    static void Loaded()
    {
        EngineLoop.Step();
        EngineLoop.Step();
    }

    /// <summary>Chooses layout and single mode on the select screen and starts: the prepare screen's theme cards.</summary>
    static ThemeItem[] ToPrepare(bool horizontal)
    {
        var select = ToSelect();
        // Layout comes first, then single mode, so that starting leads to the prepare scene.
        if (horizontal) select.OnClickHorizontalButton(); else select.OnClickVertivalButton();
        select.OnClickSingleModeButton();
        select.OnClickGameStartButton();
        Loaded();
        Assert.Equal("ParpareScene", GameRun.Scene);
        return GameRun.Find<Parpare>().ThemeParent.GetComponentsInChildren<ThemeItem>();
    }

    /// <summary>
    /// A button counts as chosen when its child named "Tip" is active. A button without that child
    /// throws.
    /// </summary>
    static bool Tip(GameObject btn) => btn.transform.Find("Tip").gameObject.activeSelf;

    [Fact]
    public void SelectKeepsTheChoiceAndStartsThePrepareScene()
    {
        var select = ToSelect();
        Assert.True(Tip(select.VBtn) && Tip(select.MBtn) && !Tip(select.HBtn) && !Tip(select.SBtn));   // nothing saved yet
        // Before anything is saved, the game's battle type is the vertical PK one.
        Assert.Equal(BattleType.Battle_V_PK, GlobalConfig.BattleType);
        select.OnClickHorizontalButton();
        select.OnClickSingleModeButton();
        Assert.True(Tip(select.HBtn) && Tip(select.SBtn) && !Tip(select.VBtn) && !Tip(select.MBtn));
        // The chosen mode button shows the TimeModeSelect sprite.
        Assert.Equal(select.TimeModeSelect, select.SBtn.GetComponent<Image>().sprite);
        Assert.Equal(BattleType.Battle_H, GlobalConfig.BattleType);
        select.OnClickGameStartButton();
        Loaded();

        Assert.Equal("ParpareScene", GameRun.Scene);
        var cards = GameRun.Find<Parpare>().ThemeParent.GetComponentsInChildren<ThemeItem>();
        // One card per theme in the config list.
        Assert.Equal(AllThemeConfig.ThemeCfgList.Length, cards.Length);
        Assert.Equal(AllThemeConfig.ThemeCfgList[4].GetName(), cards[4].TitleText.text);
        // Three cards to a row, 260 apart across and 400 apart down. Card 4 is the middle of the
        // second row at (0,0), and card 6 starts the third row at (-260,-400).
        Assert.Equal(new Vector3(0, 0, 0), cards[4].transform.localPosition);            // three to a row
        Assert.Equal(new Vector3(-260, -400, 0), cards[6].transform.localPosition);
        GameRun.Find<Parpare>().OnBack();
        Loaded();

        // Back on the select screen, a fresh Select still shows horizontal and single as chosen.
        Assert.Equal("SelectScene", GameRun.Scene);
        select = GameRun.Find<Select>();
        Assert.True(Tip(select.HBtn) && Tip(select.SBtn));
        select.OnClickVertivalButton();
        select.OnClickMultModeButton();
        // Vertical layout plus multiplayer mode gives the vertical PK type, and starting opens the
        // PK lobby.
        Assert.Equal(BattleType.Battle_V_PK, GlobalConfig.BattleType);
        select.OnClickGameStartButton();
        Loaded();
        Assert.Equal("ParpareScenePK", GameRun.Scene);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PreviewStartSetsThemeRoundAndChosenBackground()
    {
        var cards = ToPrepare(horizontal: true);
        cards[1].OnClick();
        EngineLoop.Step();
        var preview = GameRun.Find<Parpare>().CmpPreview;
        Assert.True(preview.gameObject.activeSelf);
        var theme = AllThemeConfig.ThemeCfgList[1];
        var camps = preview.CampParent.GetComponentsInChildren<CampItemPreview>();
        // The preview lists the theme's camps, up to 20.
        Assert.Equal(Mathf.Min(theme.OptList.Count, 20), camps.Length);
        Assert.Equal("1." + theme.GetCampName(0), camps[0].NameText.text);

        preview.OnSelectImage();
        var picker = preview.BgSelect.GetComponent<BgSelect>();
        var cells = picker.LoopScroll.cells;
        // The picker lists the images in Media\ImageBg first, then one cell for each theme's
        // background.
        int first = MyTools.GetImagePathsWindows("Media\\ImageBg").Count;          // then one cell per theme background
        Assert.Equal(first + AllThemeConfig.ThemeCfgList.Length, cells.Count);
        Assert.True(cells[first + 1].GetComponent<BgSelectItem>().Select.activeSelf);  // the theme's own, as nothing is saved
        // Click returns true when the pointer event reached the background image.
        Assert.True(PointerInput.Click(cells[first + 3].GetComponent<BgSelectItem>().Bg.gameObject));
        Assert.True(cells[first + 3].GetComponent<BgSelectItem>().Select.activeSelf);
        Assert.False(cells[first + 1].GetComponent<BgSelectItem>().Select.activeSelf);
        picker.OnClickSure();
        Assert.False(picker.gameObject.activeSelf);
        // Saved under "ThemeBg" plus the theme index (1), with the chosen theme index "3" as the
        // value. The card then shows theme 3's background.
        Assert.Equal("3", PlayerPrefs.GetString("ThemeBg1"));
        Assert.Equal(AllThemeConfig.ThemeCfgList[3].Bg, cards[1].PreviewImg.sprite.name);

        // Time mode 2 sets the round length from TimeModeSeconds[2] and is saved for next time.
        preview.OnSelectTimeMode(2);
        preview.OnClickGameStart();
        EngineLoop.Step();
        Assert.Equal("BattleScene", GameRun.Scene);
        Assert.Equal(1, GlobalConfig.ChoiceThemeIndex);
        Assert.Equal(theme.Name, GlobalConfig.ChoiceThemeCfg.Name);
        Assert.Equal(GlobalConfig.TimeModeSeconds[2], GlobalConfig.BattleSeconed);
        Assert.Equal(2, PlayerPrefs.GetInt(SaveKeyEnum.SelectedTimeModeIndex));
        // The background choice made above is carried into the battle.
        Assert.Equal("3", GlobalConfig.SelectPath);
    }

    [Fact]
    public void EditedThemeIsSavedAndListedAgain()
    {
        // The edit replaces this list entry, so the original is kept and put back in finally.
        var original = AllThemeConfig.ThemeCfgList[7];
        try
        {
            var cards = ToPrepare(horizontal: false);
            cards[7].OnClick();
            EngineLoop.Step();
            var preview = GameRun.Find<Parpare>().CmpThemePreviewVertival;
            var title = preview.GameTitle.transform.Find("InputField").GetComponent<InputField>();
            Assert.Equal(LangMng.GetData(Lang.ThemeCfg_Theme8_GameDesc), preview.GameDesc.transform.Find("InputField").GetComponent<InputField>().text);
            var rows = preview.CampParent.GetComponentsInChildren<CampItemPreviewEditableVertival>();
            // The vertical editable theme always shows its maximum number of camp rows.
            Assert.Equal(AllThemeConfig.EditableThemeMaxLenVertival, rows.Length);
            foreach (var row in rows) row.inputField.text = "";                      // cleared by hand
            title.text = "";
            // Type enters text the way a player would, after the field was cleared.
            title.Type("Lunch");
            rows[0].inputField.Type("Rice");
            preview.OnClickGameStart();                                               // one camp: refused
            // With one camp the start is refused and the message box shows the Battle_Key15 text.
            Assert.Equal(LangMng.GetData(Lang.Battle_Key15), GlobalConfig.msgShowCmp.TextMsg.text);
            rows[2].inputField.Type("Noodles");
            preview.OnClickGameStart();
            EngineLoop.Step();
            Assert.Equal("BattleSceneVertival", GameRun.Scene);
            // Empty rows are dropped: Rice from row 0 and Noodles from row 2, with the blank row 1
            // gone.
            Assert.Equal(new[] { "Rice", "Noodles" }, GlobalConfig.ChoiceThemeCfg.OptList);

            AllThemeConfig.ThemeCfgList[7] = original;                                // the next visit reads the file
            SceneManager.LoadScene("ParpareScene");
            Loaded();
            cards = GameRun.Find<Parpare>().ThemeParent.GetComponentsInChildren<ThemeItem>();
            // The reloaded list shows the edited title read back from the file.
            Assert.Equal("Lunch", cards[7].TitleText.text);
            cards[7].OnClick();
            rows = GameRun.Find<Parpare>().CmpThemePreviewVertival.CampParent.GetComponentsInChildren<CampItemPreviewEditableVertival>();
            // With the blank row dropped, Noodles now sits in the second row.
            Assert.Equal("Noodles", rows[1].GetNameStr());
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            AllThemeConfig.ThemeCfgList[7] = original;
        }
    }

    [Fact]
    public void SettingsAreKeptAndApplied()
    {
        ToSelect();
        var panelHolder = GameRun.Find<CmpSettingAndRank>();
        panelHolder.OnClickSetting();
        EngineLoop.Step();
        var setting = panelHolder.GetComponentInChildren<Setting>();
        // The dropdown has one option per language in the localization info.
        Assert.Equal(LocalizationMng.infoScript.languages.Count, setting.dropdown.options.Count);
        // Setting the dropdown switches the language at once.
        setting.dropdown.value = 1;
        var lang = LocalizationMng.infoScript.languages[1].Language;
        Assert.Equal(lang, LocalizationMng.currentLanguage);
        setting.Slider_Bgm.value = 0.2f;
        setting.Slider_Music.value = 0.3f;
        setting.Slider_Trans.value = 1f;                                              // capped at 0.9
        setting.InputVideo.text = "";
        // The field is cleared and 30 is typed.
        setting.InputVideo.Type("30");
        // After btnAuto the volumes and the video transparency apply to the live players.
        setting.btnAuto();
        Assert.Equal(0.2f, GlobalConfig.bgPlayer.audioSource.volume);
        Assert.Equal(0.3f, GlobalConfig.AllGiftAudioPlayer.audioSource.volume);
        // Compared to 3 decimal places, since the alpha is a float.
        Assert.Equal(0.9f, GlobalConfig.cmpVideoAutoPlayer.AutoVideoPlayer.GetComponent<RawImage>().color.a, 3);
        setting.OnBtnClose();

        panelHolder.OnClickSetting();                                                 // a new panel shows the saved values
        EngineLoop.Step();
        setting = panelHolder.GetComponentInChildren<Setting>();
        Assert.Equal(1, setting.dropdown.value);
        Assert.Equal(0.2f, setting.Slider_Bgm.value);
        Assert.Equal(0.9f, setting.Slider_Trans.value, 3);
        Assert.Equal("30", setting.InputVideo.text);
        Assert.True(setting.tip1.gameObject.activeSelf);
        // The typed 30 is stored under SetGap.
        Assert.Equal(30, PlayerPrefs.GetInt(SaveKeyEnum.SetGap));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Sends a request over the game's socket and waits for the reply's Data.</summary>
    static JsonData Request(string evt, string json)
    {
        JsonData reply = null;
        // The reply callback stores the Data, and Until polls until it is set. If no reply comes,
        // the assertion fails.
        WebSocketService.SendCToSMsg(evt, JsonMapper.ToObject(json), d => reply = (JsonData)d);
        Assert.True(GameRun.Until(() => reply != null));
        return reply;
    }

    [Fact]
    public void WeeklyRankListsTheServersTotals()
    {
        ToSelect();
        // Six characters of a new GUID make the user ids unique, so totals from earlier runs on
        // the same server do not mix in.
        string tag = System.Guid.NewGuid().ToString("N")[..6];
        // Ann totals 1,000,000,000 + 900,000,000 = 1,900,000,000 and Bob totals 1,500,000,000,
        // both within int range.
        foreach (var (ann, bob) in new[] { (1_000_000_000, 1_500_000_000), (900_000_000, 0) })   // two rounds settled
        {
            // Each round is opened to get an Id and then settled with camp 1 (Ann's) as the
            // winner.
            int id = Request("rs_start_battle", "{}").GetInt("Id");
            Request("rs_settle_battle", $"{{\"Id\":{id},\"WinCamp\":1,\"ScorePool\":30000,\"List\":[" +
                $"{{\"UserId\":\"a{tag}\",\"Nickname\":\"Ann\",\"AvatarUrl\":\"\",\"Camp\":1,\"Score\":{ann}}}," +
                $"{{\"UserId\":\"b{tag}\",\"Nickname\":\"Bob\",\"AvatarUrl\":\"\",\"Camp\":2,\"Score\":{bob}}}]}}");
        }
        var holder = GameRun.Find<CmpSettingAndRank>();
        holder.OnClickWeekRank();
        // The week panel shows up only after its data has come back from the server.
        Assert.True(GameRun.Until(() => holder.GetComponentInChildren<CmpRankWeek>() != null));

        var week = holder.GetComponentInChildren<CmpRankWeek>();
        var top = week.Top3GO[0].GetComponent<CmpTop3>();
        Assert.Equal("Ann", top.TextNickname.text);
        Assert.Equal(MyTools.NumToFormatString(1_900_000_000), top.TextScore.text);
        Assert.Equal(MyTools.NumToFormatString(6), top.TextJiangBei.text);             // 3 trophies a round
        Assert.Equal("Bob", week.Top3GO[1].GetComponent<CmpTop3>().TextNickname.text);
        var rows = week.ScrolRectRank.GetComponentsInChildren<CmpRankWeekItem>();
        // Bob is the second row of the full list, ranked "2", with his score in the rank format.
        Assert.Equal("Bob", rows[1].TextNickname.text);
        Assert.Equal(MyTools.NumToFormatStringRank(1_500_000_000), rows[1].TextScore.text);
        Assert.Equal("2", rows[1].TextRank.text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
