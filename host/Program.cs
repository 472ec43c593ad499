// The start: boots the game, holds the scene table, runs the player loop and reads typed commands.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

GameStart.Boot();
GameStart.RegisterScenes();
GameStart.LoadFirstScene();
Loop.Run();

/// <summary>What the game's missing launcher did, and the scene table that stands in for the scene files.</summary>
public static class GameStart
{
    /// <summary>The first scene (nothing in the game loads it by name: it is the build's first scene).</summary>
    public const string FirstScene = "LoginScene";

    /// <summary>The managers that exist before the first scene: the language table (Login.Awake switches language).</summary>
    public static void Boot() => new ConfigManger().OnInit();

    public static void LoadFirstScene()
    {
        SceneManager.LoadScene(FirstScene);
        EngineLoop.Step();
    }

    /// <summary>Scene name -> the root components it holds. The engine stand-in fills their serialized fields;
    /// only the slots (arrays the code indexes) and the components a prefab must carry are set here.</summary>
    public static void RegisterScenes()
    {
        Scene(FirstScene, () =>
        {
            // Kept across scenes; each registers itself in GlobalConfig in Awake.
            Add<CmpMsgShow>();
            Add<AudioBgPlayer>(b => { b.audioSource.clip = Resources.Load<AudioClip>("bgm"); b.audioSource.loop = true; });  // the scene's music
            Add<AudioPlayer>(name: "SkillAudioPlayer");                    // Index 0 -> GlobalConfig.SkillAudioPlayer
            Add<AudioPlayer>(p => p.Index = 1, "AllGiftAudioPlayer");     // other  -> GlobalConfig.AllGiftAudioPlayer
            Add<CmpVideoAutoPlayer>();
            Add<Login>();
        });
        Scene("SelectScene", () => { Add<Select>(); SettingAndRank(); });
        Scene("ParpareScene", () =>
        {
            Add<Parpare>(p =>
            {
                Hidden<Setting>(p.SettingGO);                 // the settings panel OnClickSetting shows
                p.CmpPreview.gameObject.SetActive(false);     // the previews a theme card opens, and the picker
                p.CmpThemePreviewVertival.gameObject.SetActive(false);
                Hidden<BgSelect>(p.CmpPreview.BgSelect);
                p.CmpPreview.TimeModeBtnList = TimeModes(p.CmpPreview);
                p.CmpThemePreviewVertival.TimeModeBtnList = TimeModes(p.CmpThemePreviewVertival);
            });
            SettingAndRank();
        });
        Scene("ParpareScenePK", () => Add<CmpPKParpare>(p =>
        {
            p.LoopRoom.cellPrefab = Prefab<CmpPkRoomInfo>(new GameObject("RoomCell")).gameObject;  // one cell per room
            p.CmpPreview.gameObject.SetActive(false);     // the previews a theme card opens
            p.CmpThemePreviewVertival.gameObject.SetActive(false);
            p.CmpPreview.TimeModeBtnList = TimeModes(p.CmpPreview);
            p.CmpThemePreviewVertival.TimeModeBtnList = TimeModes(p.CmpThemePreviewVertival);
        }));
        // Battle screens: the mode's panel and TestBattle (test keys, live only when GlobalConfig.SupportKeyCode).
        // Each camp prefab carries its item component, whose avatar prefab needs gift images; five value
        // markers ("预计上5个" in Battle.cs) on the progress scale.
        Battle<Battle>("BattleScene", b =>
        {
            var lane = Prefab<BattleItem>(b.BattleItemPrefab);
            Avatars(lane.AvararPrefab);
            Nest(lane.TipText, "Tip");                  // the join tip's bubble, shown and hidden as a whole
            lane.Skill_DianZan.SetActive(false);        // shown by a like until its animation ends
            b.Double.SetActive(false);                  // the double-score banner of the last minute
            b.NumProgressList = Objs(b, "NumProgress", 5);
            BattleParts(b.joinItem, b.GiftTipsMgrCmp, b.BattleRankPrefab);
        });
        Battle<BattleVertival>("BattleSceneVertival", b =>
        {
            var lane = Prefab<BattleItemVertival>(b.BattleItemHorizontalPrefab);
            Avatars(lane.AvararPrefab);
            lane.Skill_DianZan.SetActive(false);
            b.Double.SetActive(false);
            b.NumProgressList = Objs(b, "NumProgress", 5);
            BattleParts(b.joinItem, b.GiftTipsMgrCmp, b.BattleRankPrefab);
        });
        Battle<BattlePK>("BattleScenePK", b =>
        {
            var item = Prefab<BattleItemPK>(b.BattleItemPrefab);
            Avatars(item.AvararPrefab);
            item.Skill_DianZan.SetActive(false);
            Nest(item.TipText, "Tip");                  // the join tip (TipText's parent) that Init hides
            Nest(item.TipHeadImg, "Tip");
            b.NumProgressList = Objs(b, "NumProgress", 5);
            BattleParts(b.joinItem, b.GiftTipsMgrCmp, b.BattleRankPrefab);
        });
        Battle<BattleBase>("BattleSceneVertivalPK", b =>
        {
            var h = Prefab<BattleBaseItem>(b.BattleItemH);
            var v = Prefab<BattleBaseItemVertival>(b.BattleItemV);
            Avatars(h.AvararPrefab);
            Avatars(v.AvararPrefab);
            h.Skill_DianZan.SetActive(false);
            v.Skill_DianZan.SetActive(false);
            b.NumProgressListH = Objs(b, "NumProgressH", 5);
            b.NumProgressListV = Objs(b, "NumProgressV", 5);
            BattleParts(b.joinItem, b.GiftTipsMgrCmp, b.BattleRankPrefab);
        });
    }

    // ---- the few scene parts the table sets ----

    /// <summary>Top-right settings and week rank: the settings prefab carries Setting (nothing else adds it);
    /// the rank prefab carries CmpRankWeek with its three top slots and its row prefab.</summary>
    static void SettingAndRank() => Add<CmpSettingAndRank>(c =>
    {
        Prefab<Setting>(c.SettingPrefab);
        var week = Prefab<CmpRankWeek>(c.WeekRankPrefab);
        week.Top3GO = Top3(week);
        var row = Prefab<CmpRankWeekItem>(week.RankItemPrefab);
        row.RankImgList = Sprites("RankImg", 3);                    // ranks 1-3
        row.RankBgList = Sprites("RankBg", 4);                      // ranks 1-3, then [3] for the rest
    });

    /// <summary>Parts every battle screen shares: three join slots (FightModel.isJoinList), one animation per
    /// gift id 101..107 in the gift tips prefab, and the settlement panel with its top three and row prefab.</summary>
    static void BattleParts(joinItem join, GiftTipsMgr gifts, GameObject rankPrefab)
    {
        join.join_Tran = Slots<Transform>(join, "join_Tran", 3);
        join.HeadSpr = join.join_Tran.Select(t => t.Find("HeadSpr").GetComponent<Image>()).ToArray();
        join.PlayName = join.join_Tran.Select(t => t.Find("PlayName").GetComponent<Text>()).ToArray();
        foreach (var slot in join.join_Tran) slot.gameObject.SetActive(false);   // SetData shows a slot, its tween hides it
        var tips = Prefab<GiftTips>(gifts.GiftEnterPrefab);
        tips.Aminas = Objs(tips, "Amina", 7);
        Nest(tips.mediaPlayer, "Video");                            // its holder is hidden for gifts without video
        var rank = Prefab<CmpRankBattle>(rankPrefab);
        rank.Top3GO = Top3(rank);
        var row = Prefab<CmpRankBattleItem>(rank.RankItemPrefab);
        row.RankImgList = Sprites("RankImg", 3);
        row.RankBgList = Sprites("RankBg", 4);
        row.BeiBgList = Sprites("BeiBg", 3);
    }

    /// <summary>A camp's avatar prefab: UserAvatar.OnGift picks GiftImages[(gift - 101) % Length], one per gift id.</summary>
    static void Avatars(GameObject avatarPrefab) => Prefab<UserAvatar>(avatarPrefab).GiftImages = Sprites("GiftImage", 7);

    /// <summary>Three top slots, each a CmpTop3 whose Init picks bgList[index].</summary>
    static GameObject[] Top3(Component panel) =>
        Slots<CmpTop3>(panel, "Top3GO", 3).Select(t => { t.bgList = Sprites("Top3Bg", 3); return t.gameObject; }).ToArray();

    /// <summary>One button per round length (OnSelectTimeMode indexes both lists).</summary>
    static GameObject[] TimeModes(Component preview) => Objs(preview, "TimeModeBtn", GlobalConfig.TimeModeSeconds.Length);

    // ---- helpers ----

    static GameObject prefabs;

    static void Scene(string name, Action build) => EngineLoop.RegisterScene(name, () => { prefabs = null; build(); });

    static void Battle<T>(string name, Action<T> setup) where T : Component => Scene(name, () => { Add(setup); Add<TestBattle>(); });

    /// <summary>A root object carrying T. It is built inactive so that `setup` completes the scene's serialized
    /// state before Awake runs, as a loaded scene is complete before any Awake.</summary>
    static T Add<T>(Action<T> setup = null, string name = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>Turns a placeholder into a prefab carrying T: moved under the scene's inactive "Prefabs" holder, so
    /// it does not live in the scene (as a prefab asset does not) while its instances do.</summary>
    static T Prefab<T>(GameObject template) where T : Component
    {
        if (prefabs == null) { prefabs = new GameObject("Prefabs"); prefabs.SetActive(false); }
        template.transform.SetParent(prefabs.transform, false);
        return template.AddComponent<T>();
    }

    /// <summary>A scene panel carrying T that starts hidden until the code shows it.</summary>
    static T Hidden<T>(GameObject panel) where T : Component
    {
        panel.SetActive(false);
        return panel.AddComponent<T>();
    }

    /// <summary>n child slots named name0..name{n-1} under the owner, each carrying T.</summary>
    static T[] Slots<T>(Component owner, string name, int n) where T : Component =>
        Enumerable.Range(0, n).Select(i => owner.transform.Find(name + i).GetComponent<T>()).ToArray();

    /// <summary>Moves a part under a holder child of its owner, where code shows or hides the part's parent.</summary>
    static void Nest(Component part, string holder) => part.transform.SetParent(part.transform.parent.Find(holder), false);

    static GameObject[] Objs(Component owner, string name, int n) =>
        Slots<Transform>(owner, name, n).Select(t => t.gameObject).ToArray();

    /// <summary>n blank sprites named name1..name{n} (the art is not here).</summary>
    static Sprite[] Sprites(string name, int n) =>
        Enumerable.Range(1, n).Select(i => Resources.Load<Sprite>(name + i)).ToArray();
}
