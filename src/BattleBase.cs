/*
 * Runs a Unity live-stream camp battle in one of four layouts: horizontal or vertical, each with
 * or without PK. Awake reads GlobalConfig.BattleType and builds one bar or column per leading
 * non-blank theme option. It then registers EventCenter handlers for likes, chats and gifts, and
 * in PK also for room, end and change messages. In a non-PK round the client counts frames,
 * credits scores locally, and at zero shows the end tips and sends settlement with a retrying
 * coroutine. In PK the remaining time, camp scores and double phase come from room messages, and
 * the result arrives through OnEndMsg, which CheckEndMsg polls for. Every frame Update re-ranks
 * the camps, scales their bars against the top score and places the scale markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RaldeNix;
using RaldeNix.Extensions;
using DG.Tweening;
using GameEvent;
using LitJson;
using Localization;
using Newtonsoft.Json.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using static MyDebug;
using static Localization.Lang;
using Sequence = DG.Tweening.Sequence;
using Random = UnityEngine.Random;

/// <summary>
/// Camp views live in CampList/CampMap for the horizontal layout and in CampListV/CampMapV for the
/// vertical one; Init clears all four and fills only the set for the current layout.
/// </summary>
public class BattleBase : MonoBehaviour
{
    /// <summary>
    /// References ending in H belong to the horizontal layout; Awake shows only the background of
    /// the layout in use, and Init does the same for the start buttons.
    /// </summary>
    public GameObject BGH;
    public GameObject BattleItemH;
    public GameObject BattleParentH;
    public GameObject GameStartBtnH;
    /// <summary>
    /// Pool of scale markers; UpdateNumProgress_H shows at most this many and hides the rest.
    /// </summary>
    public GameObject[] NumProgressListH;
    public UnityEngine.UI.Text RemainTimeTextH;
    public UnityEngine.UI.Text TextGameDescH;
    public UnityEngine.UI.Text TextScorePollH;
    public UnityEngine.UI.Text TextJiangBeiH;
    public UnityEngine.UI.Text TextStartH;
    public GameObject ShakeGoH;
    public GameObject DoubleH;
    public Image ImageBg;
    public GameObject AuthorListH;


    /// <summary>
    /// References ending in V serve the vertical layout; MoveBg and CouldAndLine are driven only
    /// there, by UpdateBg and by game start and end.
    /// </summary>
    public GameObject BGV;
    public GameObject BattleItemV;
    public GameObject BattleParentV;
    public GameObject GameStartBtnV;
    public GameObject[] NumProgressListV;
    public UnityEngine.UI.Text RemainTimeTextV;
    public UnityEngine.UI.Text TextGameDescV;
    public UnityEngine.UI.Text TextScorePollV;
    public UnityEngine.UI.Text TextJiangBeiV;
    public UnityEngine.UI.Text TextStartV;
    public GameObject ShakeGoV;
    public GameObject DoubleV;
    public GameObject MoveBg;
    public UnityEngine.GameObject CouldAndLineParent;
    public ParticleSystem CouldAndLine;
    public GameObject AuthorListV;


    /// <summary>
    /// Helper views notified on joins, gifts and game end; BattleRankPrefab is instantiated under
    /// this object to show the final ranking.
    /// </summary>
    public DaLaoPlayerMgr daLaoPlayerCmp;
    public GameEndTips GameEndTipsCmp;
    public GiftTipsMgr GiftTipsMgrCmp;
    public joinItem joinItem;
    public GameObject BattleRankPrefab;
    public ShootPool DaoDanPool;
    public GameObject AuthorPop;
    public GameObject AuthorParent;



    /// <summary>
    /// Gates all per-frame battle updates; set by OnGameStart or OnGameStart_PK and cleared by
    /// OnGameEnd.
    /// </summary>
    private bool IsStart = false;
    /// <summary>
    /// Non-PK pool total, raised by likes and gifts through UpdateScorePool; PK rounds display the
    /// room's pool without storing it here.
    /// </summary>
    private long ScorePool = 0;
    //剩余帧数
    private int RemainFrame = 0;

    /// <summary>
    /// Latches once the double effect has been shown, so its looping scale sequence is created only
    /// once.
    /// </summary>
    private bool PlayDouble = false;

    /// <summary>
    /// Both properties read battleType, so they are meaningful only after Awake has assigned it.
    /// </summary>
    bool Is_V => battleType == BattleType.Battle_V || battleType == BattleType.Battle_V_PK;
    bool Is_PK => battleType == BattleType.Battle_H_PK || battleType == BattleType.Battle_V_PK;

    /// <summary>
    /// Maps keep camp index as key while the lists are re-sorted by score every frame, so list
    /// position is rank, not camp index; index lookups must go through the maps or GetSelfCampCmp.
    /// </summary>
    private Dictionary<int, BattleBaseItem> CampMap = new Dictionary<int, BattleBaseItem>();
    private Dictionary<int, BattleBaseItemVertival> CampMapV = new Dictionary<int, BattleBaseItemVertival>();
    private List<BattleBaseItem> CampList = new List<BattleBaseItem>();
    private List<BattleBaseItemVertival> CampListV = new List<BattleBaseItemVertival>();
    /// <summary>
    /// userId to joined-user record; a user joins at most once and keeps the first camp assigned.
    /// </summary>
    private Dictionary<string, UserInfoGame> UserJoinMap = new Dictionary<string, UserInfoGame>();
    private const float ShakeDuration = 1f;
    private const float ShakeStrength = 10f;
    private Tweener shakeTween;

    /// <summary>
    /// Recreated on each Init and handed to every camp, so the camps' sequences and this class's
    /// sequences are stopped together at round end.
    /// </summary>
    private TweenMgr TweenMgr;
    private BattleType battleType;
    /// <summary>
    /// Battle id from the rs_start_battle reply; settlement replies are matched against it and
    /// AfterSettle resets it to 0.
    /// </summary>
    private int Id;
    private int RountCount;

    /// <summary>
    /// Unity entry point; chooses the layout, hides end tips and double effects, and runs the
    /// matching layout setup.
    /// </summary>
    public void Awake()
    {
        // Is_V reads battleType, so it is set before the backgrounds are chosen.
        battleType = GlobalConfig.BattleType;
        BGH.SetActive(!Is_V);
        BGV.SetActive(Is_V);

        GameEndTipsCmp.gameObject.SetActive(false);
        DoubleH.SetActive(false);
        DoubleV.SetActive(false);


        // Set before the per-layout setup, because Init converts BattleSeconed to frames with
        // targetFrameRate.
        Application.targetFrameRate = 30;

        // A battle type outside these four runs no setup, leaving camps and handlers unregistered.
        switch (battleType)
        {
            case BattleType.Battle_H:
                Awake_H();
                break;
            case BattleType.Battle_H_PK:
                Awake_H_PK();
                break;
            case BattleType.Battle_V:
                Awake_V();
                break;
            case BattleType.Battle_V_PK:
                Awake_V_PK();
                break;
        }
    }

    /// <summary>
    /// Non-PK horizontal setup: the start button sends rs_start_battle, the description comes from
    /// the chosen theme and Init(false) leaves the start label without a countdown.
    /// </summary>
    private void Awake_H()
    {
        //开始比赛按钮
        GameStartBtnH.GetComponent<Button>().onClick.AddListener(OnGameStart);


        ThemeCfg = GlobalConfig.ChoiceThemeCfg;
        TextGameDescH.text = ThemeCfg.GetGameDesc();
        // Only the horizontal layouts load the themed background image into ImageBg.
        MyTools.LoadImageDefined(ImageBg, GlobalConfig.SelectPath, GlobalConfig.ChoiceThemeIndex);
        Init(false);
    }

    /// <summary>
    /// PK horizontal setup; the round starts straight away without a server start request, so Id
    /// stays unset.
    /// </summary>
    private void Awake_H_PK()
    {
        GameStartBtnH.GetComponent<Button>().onClick.AddListener(OnGameStart_PK);

        ThemeCfg = GlobalConfig.ChoiceThemeCfg;
        MyTools.LoadImageDefined(ImageBg, GlobalConfig.SelectPath, GlobalConfig.ChoiceThemeIndex);

        // A room description set in the PK config wins; an empty one falls back to the theme at
        // the room's Theme index.
        string desc = GlobalConfig.PKRoom.Config.Desc;
        if (string.IsNullOrEmpty(desc))
        {
            desc = AllThemeConfig.ThemeCfgList[GlobalConfig.PKRoom.Theme].GetGameDesc();
        }
        TextGameDescH.text = desc;
        // Init_PK must come before OnGameStart_PK, which starts the camps it builds.
        Init_PK(false);
        OnGameStart_PK();
    }

    /// <summary>
    /// Vertical non-PK setup, the same as Awake_H except that no background image is loaded.
    /// </summary>
    private void Awake_V()
    {
        //开始比赛按钮
        GameStartBtnV.GetComponent<Button>().onClick.AddListener(OnGameStart);

        ThemeCfg = GlobalConfig.ChoiceThemeCfg;
        TextGameDescV.text = ThemeCfg.GetGameDesc();
        
        Init(false);
    }

    /// <summary>
    /// Vertical PK setup, mirroring Awake_H_PK without the background image.
    /// </summary>
    private void Awake_V_PK()
    {
        GameStartBtnV.GetComponent<Button>().onClick.AddListener(OnGameStart_PK);

        ThemeCfg = GlobalConfig.ChoiceThemeCfg;
        string desc = GlobalConfig.PKRoom.Config.Desc;
        if (string.IsNullOrEmpty(desc))
        {
            desc = AllThemeConfig.ThemeCfgList[GlobalConfig.PKRoom.Theme].GetGameDesc();
        }
        TextGameDescV.text = desc;
        Init_PK(false);
        OnGameStart_PK();
    }

    /// <summary>
    /// Theme in use; camp building and ParseUserJoin read its OptList and camp names.
    /// </summary>
    private ThemeCfg ThemeCfg;
    private bool IsAutoStart = false;
    /// <summary>
    /// Seconds left before an automatic start, reduced by Time.deltaTime in UpdateAutoStart.
    /// </summary>
    private float autoStartRemain = GlobalConfig.AutoStartSecond;
    /// <summary>
    /// Resets a non-PK round. An auto start counts down AutoStartSecond, 10 seconds.
    /// </summary>
    public void Init(bool autoStart = false)
    {
        // With autoStart true the start label is left for UpdateAutoStart to rewrite with the
        // countdown.
        this.IsAutoStart = autoStart;
        this.autoStartRemain = GlobalConfig.AutoStartSecond;
        // Clears the largest-score record for the new round.
        this.BattleMaxScore = 0;

        if (!autoStart)
        {
            (Is_V?TextStartV:TextStartH).text = LangMng.GetData(Battle_Key02);
        }

        // A fresh tween manager per round; the camps built below receive this instance.
        TweenMgr = new TweenMgr();
        MyTools.FnClearHead();
        GameStartBtnH.SetActive(!Is_V);
        GameStartBtnV.SetActive(Is_V);

        // Round length in frames, for example a BattleSeconed of 300 gives 9000 frames at 30 fps.
        RemainFrame = GlobalConfig.BattleSeconed * Application.targetFrameRate;
        // Gift state in the FightModel singleton is reset at start and again in OnGameEnd.
        RaldeNix.Singleton<FightModel>.Instance.initGift();

        // All four collections are emptied before rebuilding, so a repeated Init does not add the
        // same camp index twice to a map.
        CampList.Clear();
        CampListV.Clear();
        CampMap.Clear();
        CampMapV.Clear();

        // Camps are built before the data step, because InitBattleData_PK replays joins and gifts
        // that look camps up by index.
        if (Is_V)
        {
            InitBattleBaseItem_V();
        }
        else
        {
            InitBattleBaseItem_H();
        }


        // Non-PK data setup restores the pool and timer label and empties the join map; the PK
        // path replays the room's users and gifts.
        if (Is_PK)
        {
            InitBattleData_PK();
        }
        else
        {
            InitBattleData();
        }

        // UpdateRemainTime unregisters these three when the round ends, so no score is added after
        // the final frame.
        EventCenter.Register(EventIdType.OnLikeMsg, OnLikeMsg);
        EventCenter.Register(EventIdType.OnChatMsg, OnChatMsg);
        EventCenter.Register(EventIdType.OnGiftMsg, OnGiftMsg);
    }


    /// <summary>
    /// PK counterpart of Init: camps come from the chosen theme, time from the room, and the
    /// round's outcome from server messages registered at the end.
    /// </summary>
    public void Init_PK(bool autoStart = false)
    {
        this.IsAutoStart = autoStart;
        this.autoStartRemain = GlobalConfig.AutoStartSecond;

        if (!autoStart)
        {
            (Is_V ? TextStartV : TextStartH).text = LangMng.GetData(Battle_Key02);
        }

        // A fresh tween manager per round, shared with the camps built below.
        TweenMgr = new TweenMgr();
        MyTools.FnClearHead();
        GameStartBtnH.SetActive(!Is_V);
        GameStartBtnV.SetActive(Is_V);

        RaldeNix.Singleton<FightModel>.Instance.initGift();

        // Until the first room message the round runs on the room's remaining seconds, set as
        // OnRoomMsg sets them, and the double phase waits for the server's IsWinningMoment.
        RemainSecond = GlobalConfig.PKRoom.Seconds;
        // For example 120 room seconds give (120 + 1) * 30 = 3630 frames.
        RemainFrame = (RemainSecond + 1) * Application.targetFrameRate;
        // Cleared so the double effect starts only once a room message sets IsWinningMoment.
        GlobalConfig.CountDownDouble = false;

        // Camps must exist before InitBattleData_PK, since OnUserJoin bounds the camp index by the
        // built camp count and gift replays look camps up by index.
        if (Is_V)
        {
            InitBattleBaseItem_V_PK();
        }
        else
        {
            InitBattleBaseItem_H_PK();
        }


        // PK rounds restore the room's camp users and recorded gifts.
        InitBattleData_PK();
        EventCenter.Register(EventIdType.OnLikeMsg, OnLikeMsg);
        EventCenter.Register(EventIdType.OnChatMsg, OnChatMsg);
        EventCenter.Register(EventIdType.OnGiftMsg, OnGiftMsg);

        // PK-only handlers: room messages feed time and scores, the end message brings the
        // settlement and change messages refresh the author list.
        EventCenter.Register(EventIdType.OnRoomMsg, OnRoomMsg);
        EventCenter.Register(EventIdType.OnEndMsg, OnEndMsg);
        EventCenter.Register(EventIdType.OnChangeMsg, OnChangeMsg);
    }

    /// <summary>
    /// Replaces any existing bars with one per theme option, starting at rank order equal to camp
    /// index.
    /// </summary>
    public void InitBattleBaseItem_H()
    {
        MyTools.DestroyAllChildren(BattleParentH.transform);
        for (int i = 0; i < ThemeCfg.OptList.Count; i++)
        {
            // The first blank option ends the list, so options after a gap are never built.
            if (string.IsNullOrWhiteSpace(ThemeCfg.OptList[i]))
            {
                break;
            }

            var go = GameObject.Instantiate(BattleItemH);
            go.transform.SetParent(BattleParentH.transform);
            go.transform.ResetAll();
            var comp = go.GetComponent<BattleBaseItem>();
            // Initial rank equals index, for example index 2 sits at y = 550 - 2 * 60 = 430.
            go.transform.localPosition = new Vector3(0, GetYByRankIndex(i), 0);
            comp.Init(i, ThemeCfg.GetCampName(i), TweenMgr, this);
            CampList.Add(comp);
            CampMap.Add(i, comp);
            // Only the first MaxShowCampNum bars show their point display; UpdateItemY reapplies
            // this by rank each frame.
            comp.SetShowPoint(i < GlobalConfig.MaxShowCampNum);
        }
    }

    /// <summary>
    /// Vertical version of InitBattleBaseItem_H: columns are placed along x instead of y.
    /// </summary>
    public void InitBattleBaseItem_V()
    {
        MyTools.DestroyAllChildren(BattleParentV.transform);
        for (int i = 0; i < ThemeCfg.OptList.Count; i++)
        {
            if (string.IsNullOrWhiteSpace(ThemeCfg.OptList[i]))
            {
                break;
            }

            var go = GameObject.Instantiate(BattleItemV);
            go.transform.SetParent(BattleParentV.transform);
            go.transform.ResetAll();
            var comp = go.GetComponent<BattleBaseItemVertival>();
            // Setting the component's name renames the GameObject after the camp.
            comp.name = ThemeCfg.GetCampName(i);
            // Index 3, for example, starts at x = -340 + 80 * 3 = -100.
            go.transform.localPosition = new Vector3(GetXByRankIndex(i), 0, 0);
            comp.Init(i, ThemeCfg.GetCampName(i), TweenMgr, this);
            CampListV.Add(comp);
            CampMapV.Add(i, comp);
            comp.SetShowPoint(i < GlobalConfig.MaxShowCampNumVertival);
        }
    }

    /// <summary>
    /// Same layout as InitBattleBaseItem_H but reads GlobalConfig.ChoiceThemeCfg directly instead
    /// of the ThemeCfg field.
    /// </summary>
    public void InitBattleBaseItem_H_PK()
    {
        MyTools.DestroyAllChildren(BattleParentH.transform);

        var serverCfg = GlobalConfig.PKRoom;
        var cfg = GlobalConfig.ChoiceThemeCfg;


        // Stops at the first blank option, as in the non-PK build.
        for (int i = 0; i < cfg.OptList.Count; i++)
        {
            if (string.IsNullOrWhiteSpace(cfg.OptList[i]))
            {
                break;
            }

            var go = GameObject.Instantiate(BattleItemH);
            go.transform.SetParent(BattleParentH.transform);
            go.transform.ResetAll();
            var comp = go.GetComponent<BattleBaseItem>();
            go.transform.localPosition = new Vector3(0, GetYByRankIndex(i), 0);
            comp.Init(i, cfg.GetCampName(i), TweenMgr, this);
            CampList.Add(comp);
            CampMap.Add(i, comp);
            comp.SetShowPoint(i < GlobalConfig.MaxShowCampNum);
        }
    }

    /// <summary>
    /// Vertical PK columns, built as in InitBattleBaseItem_V from GlobalConfig.ChoiceThemeCfg.
    /// </summary>
    public void InitBattleBaseItem_V_PK()
    {
        MyTools.DestroyAllChildren(BattleParentV.transform);


        var serverCfg = GlobalConfig.PKRoom;
        var cfg = GlobalConfig.ChoiceThemeCfg;

        for (int i = 0; i < cfg.OptList.Count; i++)
        {
            if (string.IsNullOrWhiteSpace(cfg.OptList[i]))
            {
                break;
            }

            var go = GameObject.Instantiate(BattleItemV);
            go.transform.SetParent(BattleParentV.transform);
            go.transform.ResetAll();
            var comp = go.GetComponent<BattleBaseItemVertival>();
            comp.name = cfg.GetCampName(i);
            go.transform.localPosition = new Vector3(GetXByRankIndex(i), 0, 0);
            comp.Init(i, cfg.GetCampName(i), TweenMgr, this);
            CampListV.Add(comp);
            CampMapV.Add(i, comp);
            comp.SetShowPoint(i < GlobalConfig.MaxShowCampNumVertival);
        }
    }

    /// <summary>
    /// Non-PK round data: the pool carries over from GlobalConfig.ScorePool, which settlement
    /// replies overwrite.
    /// </summary>
    public void InitBattleData()
    {
        UpdateScorePool(GlobalConfig.ScorePool);
        UpdateRemainTimeText();
        // A new map drops every user of the previous round, so all must join again.
        UserJoinMap = new Dictionary<string, UserInfoGame>();
    }

    /// <summary>
    /// Rebuilds the joined users from the room snapshot and replays the gifts recorded so far.
    /// </summary>
    public void InitBattleData_PK()
    {
        UserJoinMap = new Dictionary<string, UserInfoGame>();

        // inMiddle true suppresses the join banner for users who were already in the room.
        foreach (var camp in GlobalConfig.PKRoom.Camps)
        {
            foreach (var user in camp.Users)
            {
                OnUserJoin(user, camp.Camp, true);
            }
        }

        // Gifts go through OnGiftMsg; in PK it adds no score, so the replay only produces skill
        // effects, tips and the gift sound.
        foreach (var gift in GlobalConfig.PKRoom.Gifts)
        {
            OnGiftMsg(gift);
        }
    }

    /// <summary>
    /// Runs after Awake; resets the helper views and shows the author list only in PK, for the
    /// active orientation.
    /// </summary>
    public void Start()
    {
        // The helper views get the same end call used at round end before anything is shown.
        daLaoPlayerCmp.OnGameEnd();
        GiftTipsMgrCmp.OnGameEnd();


        if (battleType == BattleType.Battle_H_PK)
        {
            AuthorListH.GetComponent<CmpAuthorList>().Init(GlobalConfig.PKRoom.Authors);
            AuthorListH.SetActive(true);
            AuthorListV.SetActive(false);
        }
        else if (battleType == BattleType.Battle_V_PK)
        {
            AuthorListV.GetComponent<CmpAuthorList>().Init(GlobalConfig.PKRoom.Authors);
            AuthorListH.SetActive(false);
            AuthorListV.SetActive(true);
        }
        else
        {
            AuthorListH.SetActive(false);
            AuthorListV.SetActive(false);
        }
    }

    /// <summary>
    /// Non-PK start: nothing changes until the server replies to rs_start_battle.
    /// </summary>
    public void OnGameStart()
    {
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        // The request carries an empty JSON object; the reply's Id is later used to match
        // settlement replies.
        WebSocketService.SendCToSMsg("rs_start_battle", data, result =>
        {
            JsonData jsonData = (JsonData)result;
            Id = jsonData.GetInt("Id");

            GameStartBtnH.SetActive(false);
            GameStartBtnV.SetActive(false);

            // Only the vertical layout has the cloud and speed-line particles, which UpdateBg
            // speeds up.
            if (Is_V)
            {
                CouldAndLineParent.SetActive(true);
                CouldAndLine.Play();
            }
            IsStart = true;
            // Only one of the two lists is filled, so this starts just the camps of the active
            // layout.
            for (int i = 0; i < CampList.Count; i++)
            {
                CampList[i].OnGameStart();
            }
            for (int i = 0; i < CampListV.Count; i++)
            {
                CampListV[i].OnGameStart();
            }
        });
    }

    /// <summary>
    /// PK start runs locally with no server request; the room already exists.
    /// </summary>
    private void OnGameStart_PK()
    {
        GameStartBtnH.SetActive(false);
        GameStartBtnV.SetActive(false);

        if (Is_V)
        {
            CouldAndLineParent.SetActive(true);
            CouldAndLine.Play();
        }
        IsStart = true;
        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].OnGameStart();
        }
        for (int i = 0; i < CampListV.Count; i++)
        {
            CampListV[i].OnGameStart();
        }
    }

    /// <summary>
    /// Stops the camps and particles and clears IsStart so Update stops ticking the round; the
    /// callers unregister the event handlers.
    /// </summary>
    private void OnGameEnd()
    {
        IsStart = false;

        if (Is_V)
        {
            CouldAndLineParent.SetActive(false);
            CouldAndLine.Stop();
        }

        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].OnGameEnd();
        }
        for (int i = 0; i < CampListV.Count; i++)
        {
            CampListV[i].OnGameEnd();
        }
        // Gift state in FightModel is cleared again so it does not carry into the next round.
        RaldeNix.Singleton<FightModel>.Instance.initGift();
    }

    /// <summary>
    /// Looks a bar up by camp index; a missing index yields null.
    /// </summary>
    public BattleBaseItem GetCampCmpByIndex(int index)
    {
        BattleBaseItem campCmp;
        CampMap.TryGetValue(index, out campCmp);
        return campCmp;
    }


    /// <summary>
    /// Vertical counterpart of GetCampCmpByIndex, returning null for an unknown index.
    /// </summary>
    public BattleBaseItemVertival GetCampCmpByIndexV(int index)
    {
        BattleBaseItemVertival campCmp;
        CampMapV.TryGetValue(index, out campCmp);
        return campCmp;
    }

    #region 点赞玩法

    //解析用户点击 join节点
    private int ParseUserJoin(string joinStr)
    {
        // Accepts a 1-based number or an exact camp name, for example "2" or the second camp's
        // name gives 1; it scans the whole OptList, so an index beyond the built camps can come
        // back and OnUserJoin then ignores it.
        for (int i = 0; i < ThemeCfg.OptList.Count; i++)
        {
            if (string.Format("{0}", (i + 1)) == joinStr || joinStr == ThemeCfg.GetCampName(i))
            {
                return i;
            }
        }
        // -1 means the text names no camp.
        return -1;
    }

    /// <summary>
    /// Adds a user to a camp once; inMiddle marks users restored from a room snapshot.
    /// </summary>
    private void OnUserJoin(UserInfoBase userInfo, int index, bool inMiddle = false)
    {
        // Repeat joins, -1 and indices past the built camp count are ignored, so a user's first
        // camp is final.
        if (UserJoinMap.ContainsKey(userInfo.userId) || index < 0 || index >= (Is_V ? CampListV.Count : CampList.Count))
        {
            return;
        }

        daLaoPlayerCmp.OnUserJoin(userInfo, inMiddle);

        // The map entry is written before the camp is notified; later likes and gifts find the
        // user here.
        UserJoinMap.Add(userInfo.userId, new UserInfoGame() { userInfo = userInfo, campIndex = index });
        if (Is_V)
        {
            var comp = GetCampCmpByIndexV(index);
            comp.OnUserJoin(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
            // Only live joins queue a banner; UpdateShowJoinTip shows queued banners one per free
            // slot.
            if (!inMiddle)
            {
                FightModel.Instance.PlayJoin(new JoinInfo(userInfo.nickname, userInfo.avatarUrl, index, comp.ItemName));
            }
        }
        else
        {
            var comp = GetCampCmpByIndex(index);
            comp.OnUserJoin(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
            if (!inMiddle)
            {
                FightModel.Instance.PlayJoin(new JoinInfo(userInfo.nickname, userInfo.avatarUrl, index, comp.ItemName));
            }
        }
    }

    /// <summary>
    /// Returns the user's existing camp. Otherwise it puts the user into a random camp among those
    /// built.
    /// </summary>
    private int GetOrCreateUserCampIndexByUserId(UserInfoBase userInfo)
    {
        UserInfoGame userGameInfo;
        if (UserJoinMap.ContainsKey(userInfo.userId))
        {
            UserJoinMap.TryGetValue(userInfo.userId, out userGameInfo);
            return userGameInfo.campIndex;
        }

        // Random.Range on ints excludes the upper bound, so with 4 camps it yields 0 to 3; with no
        // camps it yields 0, which OnUserJoin rejects, leaving the user out of the map.
        int index = UnityEngine.Random.Range(0, Is_V ? CampListV.Count : CampList.Count);
        OnUserJoin(userInfo, index);
        return index;
    }
    #endregion


    /// <summary>
    /// Leaves the room first and loads the preparation scene only in the exit callback.
    /// </summary>
    public void OnBack()
    {
        RoomMgr.Instance.ExitRoom(() =>
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("ParpareScenePK");
        });
    }

    /// <summary>
    /// Reset to 0 by Init at the start of each non-PK round.
    /// </summary>
    private float BattleMaxScore = 0;
    /// <summary>
    /// Join banners are processed even before the game starts; everything else needs IsStart.
    /// </summary>
    public void Update()
    {
        UpdateShowJoinTip();
        if (IsStart == false)
        {
            //方便测试让游戏开始后才开始结算
            return;
        }
        // Horizontal layouts resize bar widths and reorder along y; vertical ones resize column
        // heights, reorder along x and scroll the background; the PK variants take their time from
        // room messages.
        switch (battleType)
        {
            case BattleType.Battle_H:
                UpdateRemainTime();
                UpdateItemWidth();
                UpdateItemY();
                UpdateNumProgress_H();
                // The auto-start countdown is only advanced in the horizontal cases.
                UpdateAutoStart();
                break;
            case BattleType.Battle_H_PK:
                UpdateRemainTime_PK();
                UpdateItemWidth();
                UpdateItemY();
                UpdateNumProgress_H();
                UpdateAutoStart();
                break;
            case BattleType.Battle_V:
                UpdateRemainTime();
                UpdateItemHeight();
                UpdateItemX();
                UpdateNumProgress_V();
                UpdateBg();
                break;
            case BattleType.Battle_V_PK:
                UpdateRemainTime_PK();
                UpdateItemHeight();
                UpdateItemX();
                UpdateNumProgress_V();
                UpdateBg();
                break;

        }
    }

    /// <summary>
    /// Moves at most one queued join into the first free banner slot per frame; when every slot is
    /// busy the queue waits.
    /// </summary>
    private void UpdateShowJoinTip()
    {
        if (FightModel.Instance.JoinPlay.Count > 0)
        {
            for (int i = 0; i < FightModel.Instance.isJoinList.Count; i++)
            {
                if (!FightModel.Instance.isJoinList[i])
                {
                    // The slot is marked busy before joinItem fills it, so the next frame picks
                    // another slot.
                    var info = FightModel.Instance.JoinPlay.Dequeue();
                    FightModel.Instance.isJoinList[i] = true;
                    joinItem.SetData(i, info);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Number of rs_end_frame attempts made by CheckEndMsg.
    /// </summary>
    private int Count = 0;
    /// <summary>
    /// PK seconds left as last reported by a room message; the PK round ends when this reaches 0.
    /// </summary>
    private int RemainSecond = 0;
    /// <summary>
    /// Non-PK clock: counts frames down, ends the round at zero and updates the timer text and the
    /// double phase.
    /// </summary>
    private void UpdateRemainTime()
    {
        RemainFrame--;
        // After OnGameEnd clears IsStart, Update returns early, so this end block runs once.
        if (RemainFrame <= 0)
        {
            // Unregistered first so no like, chat or gift can change scores while the winner is
            // chosen.
            EventCenter.UnRegister(EventIdType.OnLikeMsg, OnLikeMsg);
            EventCenter.UnRegister(EventIdType.OnChatMsg, OnChatMsg);
            EventCenter.UnRegister(EventIdType.OnGiftMsg, OnGiftMsg);

            // Stops all running sequences, the screen shake and in-flight missiles before the end
            // tips appear.
            TweenMgr.CleanupAllSequence();
            TweenMgr.SetStop(true);
            shakeTween.Kill();
            DaoDanPool.ResetObjectToPool();

            DoubleH.SetActive(false);
            DoubleV.SetActive(false);

            OnGameEnd();
            daLaoPlayerCmp.OnGameEnd();
            GiftTipsMgrCmp.OnGameEnd();

            // The winner is the top-scoring camp; on an equal score the earlier camp in the list
            // wins.
            int winIndex = Is_V ? GetCampCmpScoreMaxV().Index : GetCampCmpScoreMax().Index;
            string winName = Is_V ? GetCampCmpScoreMaxV().ItemName : GetCampCmpScoreMax().ItemName;
            // Best user of the winning camp, or an empty record if nobody there scored above 0.
            var user = GetCampMaxScoreUser(winIndex);
            // Settlement is sent only when the end tips invoke their callback.
            GameEndTipsCmp.OnShow(user, winName, () =>
            {
                SettleBattle();
            });
        }
        UpdateRemainTimeText();
        //倒计时
        GlobalConfig.CountDownDouble = RemainFrame <= GlobalConfig.CountDownDoubleTime * Application.targetFrameRate;
        // The double effect starts once CountDownDouble turns true and its timer text then follows
        // RemainFrame.
        UpdateCountDownDouble();
    }

    /// <summary>
    /// PK clock: RemainFrame only drives the displayed time between room messages; the round ends
    /// when the server's RemainSecond reaches 0.
    /// </summary>
    private void UpdateRemainTime_PK()
    {
        RemainFrame--;
        // RemainSecond changes only through OnRoomMsg, so the end waits for the server's count.
        if (RemainSecond <= 0)
        {
            EventCenter.UnRegister(EventIdType.OnLikeMsg, OnLikeMsg);
            EventCenter.UnRegister(EventIdType.OnChatMsg, OnChatMsg);
            EventCenter.UnRegister(EventIdType.OnGiftMsg, OnGiftMsg);

            // OnEndMsg stays registered because the settlement arrives through it.
            EventCenter.UnRegister(EventIdType.OnRoomMsg, OnRoomMsg);
            EventCenter.UnRegister(EventIdType.OnChangeMsg, OnChangeMsg);

            TweenMgr.CleanupAllSequence();
            TweenMgr.SetStop(true);
            shakeTween.Kill();
            DaoDanPool.ResetObjectToPool();

            DoubleH.SetActive(false);
            DoubleV.SetActive(false);

            // After ending the camps, CheckEndMsg is scheduled to run 5 seconds later and every 5
            // seconds until a result arrives or it gives up.
            OnGameEnd();
            daLaoPlayerCmp.OnGameEnd();
            GiftTipsMgrCmp.OnGameEnd();

            //为了避免后台结算时结算卡死，可能到时服务器未结束对局时就开始了结算
            //所以需要多次结算
            InvokeRepeating("CheckEndMsg", 5, 5);
        }

        // Because OnRoomMsg resets RemainFrame, the shown time snaps back to the server value at
        // each message.
        UpdateRemainTimeText_PK();

        UpdateCountDownDouble();
    }

    /// <summary>
    /// Outside PK the double phase covers the last 60 seconds, i.e. RemainFrame at or below 1800 at
    /// 30 fps (set in UpdateRemainTime); in PK it follows the room message's IsWinningMoment.
    /// </summary>
    private void UpdateCountDownDouble()
    {
        // Effect of the active layout; its children "Scale" and "Scale/Time" are looked up on each
        // use.
        GameObject go = Is_V ? DoubleV : DoubleH;
        // First frame of the phase: the skin follows the current language and a scale loop starts.
        if (GlobalConfig.CountDownDouble && PlayDouble == false)
        {
            PlayDouble = true;

            //显示倒计时翻倍特效
            go.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(Localization.LocalizationMng.currentLanguage);
            go.SetActive(true);
            // Scales to 0.8 then 1.1 over 0.25 seconds each, looping forever (-1) until TweenMgr
            // cleans up at round end.
            Sequence seq = TweenMgr.NewSequence();
            seq.Append(go.Find("Scale").DOScale(0.8f, 0.25f))
                 .Append(go.Find("Scale").DOScale(1.1f, 0.25f))
                .SetLoops(-1);
        }

        // Every frame of the phase, the seconds left are shown with two decimals, for example 1500
        // frames at 30 fps give "50.00".
        if (GlobalConfig.CountDownDouble && PlayDouble)
        {
            float time = RemainFrame * 1f / Application.targetFrameRate;
            go.Find("Scale/Time").GetComponent<Text>().text = time.ToString("F2");
        }
    }

    /// <summary>
    /// Sets each column's target height as its share of the top score, for example scores 50 and
    /// 200 give 0.25 and 1.
    /// </summary>
    private void UpdateItemHeight()
    {
        float maxScore = GetMaxScore();
        for (int i = 0; i < CampListV.Count; i++)
        {
            // GetMaxScore never returns below 0, so negative scores do not flip the ratio.
            CampListV[i].SetTargetBarHeight(CampListV[i].GetScore() / maxScore);
        }
    }

    /// <summary>
    /// Horizontal counterpart of UpdateItemHeight, setting bar widths as a share of the top score.
    /// </summary>
    private void UpdateItemWidth()
    {
        float maxScore = GetMaxScore();
        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].SetTargetBarWidth(CampList[i].GetScore() / maxScore);
        }
    }

    /// <summary>
    /// Ranks columns by score each frame and moves each toward the x of its rank.
    /// </summary>
    private void UpdateItemX()
    {
        CampListV.Sort((a, b) =>
        {
            // Scores within 0.1 count as equal and keep camp-index order, so near-ties do not swap
            // places every frame; for example 10.05 at index 0 stays ahead of 10.0 at index 1.
            if (Mathf.Abs(a.GetScore() - b.GetScore()) < 0.1)
            {
                return a.Index.CompareTo(b.Index);
            }
            return a.GetScore() < b.GetScore() ? 1 : -1;
        });

        for (int i = 0; i < CampListV.Count; i++)
        {
            CampListV[i].SetTargetX(GetXByRankIndex(i));
            // Each column in rank order is moved to the first sibling slot, so the lowest-ranked
            // ends first and the leader is drawn last, on top.
            CampListV[i].transform.SetSiblingIndex(0);

            CampListV[i].SetShowPoint(i < GlobalConfig.MaxShowCampNumVertival);


            // Only the rank 0 column gets the weighted progress display.
            CampListV[i].SetProgressWeight(i == 0);//第一个设置权重大于距离的表现
        }
    }

    /// <summary>
    /// Horizontal counterpart of UpdateItemX: same ordering and tie rule, positions along y.
    /// </summary>
    private void UpdateItemY()
    {
        CampList.Sort((a, b) =>
        {
            if (Mathf.Abs(a.GetScore() - b.GetScore()) < 0.1)
            {
                return a.Index.CompareTo(b.Index);
            }
            return a.GetScore() < b.GetScore() ? 1 : -1;
        });

        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].SetTargetY(GetYByRankIndex(i));
            CampList[i].transform.SetSiblingIndex(0);
            CampList[i].SetShowPoint(i < GlobalConfig.MaxShowCampNum);
        }
    }

    /// <summary>
    /// Chooses scale values near the current top score and places a marker for each along the bar
    /// axis.
    /// </summary>
    private void UpdateNumProgress_H()
    {
        float maxScore = GetMaxScore();
        List<int> showList = new List<int>();
        for (int i = 0; i < GlobalConfig.ProgressNums.Length; i++)
        {
            // A value qualifies if above 15% and at most twice the top score, for example a top of
            // 1000 keeps 151 to 2000, in ProgressNums order.
            if (GlobalConfig.ProgressNums[i] > maxScore * 0.15 && GlobalConfig.ProgressNums[i] <= maxScore * 2)
            {
                showList.Add(GlobalConfig.ProgressNums[i]);
                // Stops once one more value than there are markers has been collected; the extra
                // value is never shown.
                if (showList.Count > NumProgressListH.Length)
                {
                    break;
                }
            }
        }

        // Markers past the collected values are hidden.
        for (int i = 0; i < NumProgressListH.Length; i++)
        {
            if (showList.Count <= i)
            {
                NumProgressListH[i].SetActive(false);
            }
            else
            {
                NumProgressListH[i].SetActive(true);
                int num = showList[i];
                var marker = NumProgressListH[i];
                marker.GetComponent<NumProgress>().SetNum(num);
                // For example 500 against a top of 1000 gives x = -300 + 0.5 * 660 = 30.
                float x = -300 + (num / maxScore) * 660;
                marker.transform.localPosition = new Vector3(x, marker.transform.localPosition.y, 0);
            }
        }
    }

    /// <summary>
    /// Vertical counterpart of UpdateNumProgress_H, placing markers along y.
    /// </summary>
    private void UpdateNumProgress_V()
    {
        float maxScore = GetMaxScore();
        List<int> showList = new List<int>();
        for (int i = 0; i < GlobalConfig.ProgressNums.Length; i++)
        {
            if (GlobalConfig.ProgressNums[i] > maxScore * 0.15 && GlobalConfig.ProgressNums[i] <= maxScore * 2)
            {
                showList.Add(GlobalConfig.ProgressNums[i]);
                if (showList.Count > NumProgressListV.Length)
                {
                    break;
                }
            }
        }

        for (int i = 0; i < NumProgressListV.Length; i++)
        {
            if (showList.Count <= i)
            {
                NumProgressListV[i].SetActive(false);
            }
            else
            {
                NumProgressListV[i].SetActive(true);
                int num = showList[i];
                var marker = NumProgressListV[i];
                marker.GetComponent<NumProgress>().SetNum(num);
                // For example 500 against a top of 1000 gives y = -310 + 0.5 * 760 = 70.
                float y = -310 + (num / maxScore) * 760;
                marker.transform.localPosition = new Vector3(marker.transform.localPosition.x, y, 0);
            }
        }
    }

    /// <summary>
    /// Scrolls the vertical background and speeds the particles by the fastest column's speed.
    /// </summary>
    private void UpdateBg()
    {
        // Speed times 600, clamped to 300..1800 units per second; for example a speed of 1.5 gives
        // 900.
        float maxSpeed = GetCampCmpSuDuMaxv().Item2;
        maxSpeed = Mathf.Max(300, maxSpeed * 600);
        maxSpeed = Mathf.Min(1800, maxSpeed);
        var vec = MoveBg.transform.localPosition;
        MoveBg.transform.localPosition = new Vector3(vec.x, vec.y - Time.deltaTime * maxSpeed, 0);
        // Past -1920 the background snaps back to its start position.
        if (MoveBg.transform.localPosition.y < -1920)
        {
            MoveBg.transform.localPosition = Vector3.zero;
        }

        // Particle speed ranges 1 to 6, for example 900 / 300 = 3, applied to CouldAndLine and its
        // SpeedLine child.
        var speed = maxSpeed / 300;

        var main = CouldAndLine.main;
        main.simulationSpeed = speed;
        var speedLineMain = CouldAndLine.transform.Find("SpeedLine").GetComponent<ParticleSystem>().main;
        speedLineMain.simulationSpeed = speed;
    }

    /// <summary>
    /// Counts the auto-start delay down and shows whole seconds rounded up, for example 3.2 left
    /// shows 4.
    /// </summary>
    private void UpdateAutoStart()
    {
        if (this.IsAutoStart && this.autoStartRemain > 0)
        {
            this.autoStartRemain -= Time.deltaTime;
            (Is_V ? TextStartV : TextStartH).text = string.Format("{0} {1}", Mathf.Ceil(autoStartRemain), LangMng.GetData(Battle_Key02));
            // autoStartRemain is then no longer above 0, so OnGameStart is called only once per
            // Init.
            if (this.autoStartRemain <= 0)
            {
                OnGameStart();
            }
        }
    }

    /// <summary>
    /// Formats frames left as mm:ss, for example 2745 frames at 30 fps give 91 seconds, shown
    /// "01:31".
    /// </summary>
    private void UpdateRemainTimeText()
    {
        // Integer division drops partial seconds.
        int sec = RemainFrame / Application.targetFrameRate;
        int min = sec / 60;
        sec = sec % 60;
        (Is_V ? RemainTimeTextV : RemainTimeTextH).text = string.Format("{0}{1}:{2}{3}", min >= 10 ? "" : "0", min, sec >= 10 ? "" : "0", sec);
    }

    /// <summary>
    /// Same formatting as UpdateRemainTimeText, applied to the PK clock.
    /// </summary>
    private void UpdateRemainTimeText_PK()
    {
        int sec = RemainFrame / Application.targetFrameRate;
        int min = sec / 60;
        sec = sec % 60;
        (Is_V ? RemainTimeTextV : RemainTimeTextH).text = string.Format("{0}{1}:{2}{3}", min >= 10 ? "" : "0", min, sec >= 10 ? "" : "0", sec);
    }

    /// <summary>
    /// Likes: in PK they only animate the camp given by the server; outside PK they also add score
    /// for the user and the pool.
    /// </summary>
    private void OnLikeMsg(object payload)
    {
        LikeMsg msg = (LikeMsg)payload;

        // In PK the message carries the camp; a negative camp means the user has no side and the
        // like is dropped.
        if (Is_PK)
        {
            // The like joins the user to its camp before animating it; OnUserJoin ignores a user
            // already joined.
            if (msg.camp < 0)
            {
                return;
            }
            else
            {
                //加入游戏
                OnUserJoin(msg.userInfo, msg.camp);

                if (Is_V)
                {
                    var campCmp = GetCampCmpByIndexV(msg.camp);
                    // The count is capped at LikeMaxNum before it reaches the camp.
                    int num = Mathf.Min(GlobalConfig.LikeMaxNum, msg.num);
                    campCmp.OnDianZan(msg.userInfo, num);
                }
                else
                {
                    var campCmp = GetCampCmpByIndex(msg.camp);
                    int num = Mathf.Min(GlobalConfig.LikeMaxNum, msg.num);
                    campCmp.OnDianZan(msg.userInfo, num);
                }
            }
        }
        else
        {
            //必须先加入游戏
            if (!UserJoinMap.ContainsKey(msg.userInfo.userId) && GlobalConfig.IsDianZanRandomJoin() == false)
            {
                return;
            }

            // Reached only by a joined user or when random joining is enabled, in which case an
            // unjoined user is placed in a random camp here.
            int index = GetOrCreateUserCampIndexByUserId(msg.userInfo);


            if (Is_V)
            {
                var campCmp = GetCampCmpByIndexV(index);
                int num = Mathf.Min(GlobalConfig.LikeMaxNum, msg.num);
                campCmp.OnDianZan(msg.userInfo, num);
            }
            else
            {
                var campCmp = GetCampCmpByIndex(index);
                int num = Mathf.Min(GlobalConfig.LikeMaxNum, msg.num);
                campCmp.OnDianZan(msg.userInfo, num);
            }


            //更新点赞的分数
            UserInfoGame userInfoGame;
            // The stored record is refreshed with the latest user info before the score is added.
            UserJoinMap.TryGetValue(msg.userInfo.userId, out userInfoGame);
            GiftCfgInfo giftInfo = GlobalConfig.SkillCfgMap[SkillEnum.Skill_DianZan];
            userInfoGame.userInfo = msg.userInfo;
            // Like score is addScore of the like skill times the capped count, for example an
            // addScore of 1 and 50 likes with a cap of 30 add 30.
            userInfoGame.dianZhanScore += giftInfo.addScore * Mathf.Min(GlobalConfig.LikeMaxNum, msg.num);

            if (Is_V)
            {
                var campCmp = GetCampCmpByIndexV(index); ;
                campCmp.OnUserUpdateScore(userInfoGame);
            }
            else
            {
                var campCmp = GetCampCmpByIndex(index);
                campCmp.OnUserUpdateScore(userInfoGame);
            }
            //增加矿石
            UpdateScorePool(ScorePool + giftInfo.addScore * Mathf.Min(GlobalConfig.LikeMaxNum, msg.num));
        }
    }

    /// <summary>
    /// Chats: in PK they join the server camp and count as 2 likes; outside PK they may join a camp
    /// and otherwise count as 2 likes.
    /// </summary>
    private void OnChatMsg(object payload)
    {
        ChatMsg msg = (ChatMsg)payload;
        // PK scores come from room messages, so the chat only animates the camp.
        if (Is_PK)
        {
            if (msg.camp < 0)
            {
                return;
            }
            else
            {
                OnUserJoin(msg.userInfo, msg.camp);
                if (Is_V)
                {
                    var campCmp = GetCampCmpByIndexV(msg.camp);
                    // A chat counts as a like of 2 in the PK path too.
                    campCmp.OnDianZan(msg.userInfo, 2);
                }
                else
                {
                    var campCmp = GetCampCmpByIndex(msg.camp);
                    campCmp.OnDianZan(msg.userInfo, 2);
                }
            }
        }
        else
        {
            // The whole message is first tried as a camp number or name, so "2" joins camp index
            // 1.
            int joinIndex = ParseUserJoin(msg.content);
            if (joinIndex >= 0)
            {
                OnUserJoin(msg.userInfo, joinIndex);
            }

            //支持聊天暗号
            (bool, string) hasJoinJey = GlobalConfig.HasJoinJey(msg.content);
            // If HasJoinJey matches, its returned text is parsed as a camp instead and no like is
            // counted.
            if (hasJoinJey.Item1)
            {
                joinIndex = ParseUserJoin(hasJoinJey.Item2);
                if (joinIndex >= 0)
                {
                    OnUserJoin(msg.userInfo, joinIndex);
                }
            }
            else
            {
                // Otherwise the chat becomes a 2-like message through OnLikeMsg, which still
                // requires a join unless random joining is on.
                LikeMsg like = new LikeMsg()
                {
                    userInfo = msg.userInfo,
                    num = 2
                };
                OnLikeMsg(like);
            }
        }
    }

    /// <summary>
    /// As BattlePK in PK: the server gives the camp (negative: no side), the targets of 102 and 104
    /// as TargetCamps {Camp, Num} (giftNum times Num each) and the skills' remaining frames, and the
    /// scores come with the room message. As BattleVertival otherwise: the sender's camp is looked
    /// up or picked, the gift adds to the user's score and the pool, 102 fires missiles at camps
    /// picked among the top N and 104 hits the leading other camp.
    /// </summary>
    private void OnGiftMsg(object payload)
    {
        // In PK a negative camp means no side, and the gift is ignored.
        GiftMsg msg = (GiftMsg)payload;
        if (Is_PK && msg.camp < 0)
        {
            return;
        }
        // In PK the gift joins the server camp; outside PK the sender's camp is found or assigned
        // at random.
        int campIndex = Is_PK ? msg.camp : GetOrCreateUserCampIndexByUserId(msg.userInfo);
        // No effect when the user has already joined, which is always the case outside PK after
        // the previous line.
        OnUserJoin(msg.userInfo, campIndex);
        UserInfoGame userInfoGame;
        UserJoinMap.TryGetValue(msg.userInfo.userId, out userInfoGame);
        userInfoGame.userInfo = msg.userInfo;
        // The gift id is used directly as the skill; SkillCfgMap is indexed with it outside PK,
        // and a Dictionary indexer throws for an unknown key.
        SkillEnum skillEnum = (SkillEnum)msg.giftId;
        // Only non-PK rounds add gift score to the user and the pool locally.
        if (!Is_PK)
        {
            GiftCfgInfo cfg = GlobalConfig.SkillCfgMap[skillEnum];
            userInfoGame.addGiftScore += cfg.addScore * msg.giftNum;
            UpdateScorePool(ScorePool + cfg.addScore * msg.giftNum);
        }

        // The skill lands on the camp's bar or column; missiles fly from the sender's camp.
        void Skill(int camp, int num)
        {
            // The PK call also passes the server's remaining skill frames and cut count.
            if (Is_V)
            {
                var cmp = GetCampCmpByIndexV(camp);
                if (Is_PK)
                {
                    cmp.OnUserSkillPK(msg.userInfo, skillEnum, num, msg.remainFrame, msg.skill5CutCount);
                }
                else
                {
                    cmp.OnUserSkill(msg.userInfo, skillEnum, num);
                }
            }
            else
            {
                var cmp = GetCampCmpByIndex(camp);
                if (Is_PK)
                {
                    cmp.OnUserSkillPK(msg.userInfo, skillEnum, num, msg.remainFrame, msg.skill5CutCount);
                }
                else
                {
                    cmp.OnUserSkill(msg.userInfo, skillEnum, num);
                }
            }
        }
        // Missiles start at the sender's camp, captured from campIndex, and land on the given
        // camp.
        void DaoDan(int camp, int num)
        {
            if (Is_V)
            {
                GetCampCmpByIndexV(campIndex).SetDaoDan(DaoDanPool, GetCampCmpByIndexV(camp), num);
            }
            else
            {
                GetCampCmpByIndex(campIndex).SetDaoDan(DaoDanPool, GetCampCmpByIndex(camp), num);
            }
        }

        // The sender's camp always shows the gift and the user's updated score, whatever the skill
        // target.
        string campName;
        if (Is_V)
        {
            var campCmp = GetCampCmpByIndexV(campIndex);
            campCmp.OnUserSendGift(msg.userInfo, skillEnum, msg.giftNum);
            campCmp.OnUserUpdateScore(userInfoGame);
            campName = campCmp.ItemName;
        }
        else
        {
            var campCmp = GetCampCmpByIndex(campIndex);
            campCmp.OnUserSendGift(msg.userInfo, skillEnum, msg.giftNum);
            campCmp.OnUserUpdateScore(userInfoGame);
            campName = campCmp.ItemName;
        }
        //送礼声音
        GlobalConfig.AllGiftAudioPlayer?.Play("AllGift", 1);

        // Gift ids other than those listed only add score, sound and tips, with no skill effect.
        switch (msg.giftId)
        {
            case 101:
            case 103:
            case 105:
            case 107:
                Skill(campIndex, msg.giftNum);
                break;
            case 102:
            case 104:
                if (Is_PK)
                {
                    // Each server target is an object with Camp and Num; giftNum times Num, for
                    // example 3 and 2, gives 6, and entries with a count of 0 or less are skipped.
                    for (int i = 0; i < msg.targetCamps.Length; i++)
                    {
                        var item = (JsonData)msg.targetCamps[i];
                        // Missing fields read as 0, so a target without Camp lands on camp 0.
                        int num = msg.giftNum * item.TryGetInt("Num", 0);
                        if (num > 0)
                        {
                            Skill(item.TryGetInt("Camp", 0), num);
                            if (msg.giftId == 102)
                            {
                                DaoDan(item.TryGetInt("Camp", 0), num);
                            }
                        }
                    }
                }
                else if (msg.giftId == 102)
                {
                    // Each of the Skill2_DaoDanNum missiles picks its target independently from
                    // the top N other camps, so one camp can be hit more than once.
                    for (int i = 0; i < GlobalConfig.Skill2_DaoDanNum; i++)
                    {
                        int target = Is_V
                            ? GetTopNScroeCampCmpAndSelectV(GlobalConfig.Skill2_ChoseTopN, campIndex).Index
                            : GetTopNScroeCampCmpAndSelect(GlobalConfig.Skill2_ChoseTopN, campIndex).Index;
                        Skill(target, msg.giftNum);
                        DaoDan(target, msg.giftNum);
                    }
                }
                else
                {
                    // 104 hits the highest-scoring camp other than the sender's.
                    int target = Is_V ? GetCampCmpScoreMaxV(campIndex).Index : GetCampCmpScoreMax(campIndex).Index;
                    Skill(target, msg.giftNum);
                }
                break;
        }

        // Tips show the sender's camp, not the target.
        GiftTipsMgrCmp.OnGift(msg.userInfo, msg.giftId, msg.giftNum, campIndex, campName);
    }

    //更新战斗信息
    private void OnRoomMsg(object payload)
    {
        // Room updates are the PK source of time, double phase, pool and camp scores.
        RoomInfo roomInfo = (RoomInfo)payload;
        // Resets both counters, so the displayed time follows the server at every message.
        RemainSecond = roomInfo.CountDown;
        RemainFrame = (RemainSecond + 1) * Application.targetFrameRate;//多出1秒用于客户端更新，不等待服务器

        // The double phase is driven by the server instead of the frame threshold used outside PK.
        GlobalConfig.CountDownDouble = roomInfo.IsWinningMoment;

        // The pool is displayed from the message only; ScorePool is not changed.
        UpdateScorePoolPK(roomInfo);
        // A camp number missing from the layout's map makes the Dictionary indexer throw.
        for (int i = 0; i < roomInfo.Camps.Count; i++)
        {
            // Camp scores come straight from the server, keyed by the server camp number, into the
            // layout's own map.
            if (Is_V)
            {
                CampMapV[roomInfo.Camps[i].Camp].SetScore(roomInfo.Camps[i].Score, roomInfo.Camps[i].Speed);
            }
            else
            {
                CampMap[roomInfo.Camps[i].Camp].SetScore(roomInfo.Camps[i].Score, roomInfo.Camps[i].Speed);
            }
        }
    }

    /// <summary>
    /// 是否获取到了结算信息
    /// </summary>
    private bool RankGet = false;

    //结算信息
    private void OnEndMsg(object payload)
    {
        // Set before anything else so the pending CheckEndMsg cancels on its next run.
        SettleReq settleInfo = (SettleReq)payload;
        RankGet = true;

        // Picks the highest-scoring user of the winning camp; if none scores above the default
        // record, the empty default is shown.
        SettleUserReq first = new SettleUserReq();
        foreach (var item in settleInfo.List)
        {
            if (item.Camp == settleInfo.WinCamp && item.Score > first.Score)
            {
                first = item;
            }
        }

        // Builds the record shown as the winning camp's top user.
        UserInfoGame user = new UserInfoGame()
        {
            userInfo = new UserInfoBase()
            {
                userId = first.UserId,
                nickname = first.Nickname,
                avatarUrl = first.AvatarUrl
            },
            campIndex = first.Camp,
            pkScore = first.Score,
        };

        // Unregistered so any further end messages in this round are not handled again.
        EventCenter.UnRegister(EventIdType.OnEndMsg, OnEndMsg);
        string campName = "";
        if (Is_V)
        {
            campName = GetCampCmpByIndexV(settleInfo.WinCamp).ItemName;
        }
        else
        {
            campName = GetCampCmpByIndex(settleInfo.WinCamp).ItemName;
        }
        // Ranking appears only after the end tips invoke their callback.
        GameEndTipsCmp.OnShow(user, campName, () =>
        {
            //显示出办公室
            FightModel.Instance.IsShowOffice = true;

            //收到结算包
            GlobalConfig.ScorePool = (int)settleInfo.ScorePool;

            JsonData answerData = new JsonData();
            answerData.SetJsonType(JsonType.Array);

            // Rows follow the server's list order, and Rank is position + 1.
            for (int i = 0; i < settleInfo.List.Count; i++)
            {
                var item = settleInfo.List[i];
                JsonData userData = new JsonData();
                userData.SetJsonType(JsonType.Object);
                userData["Nickname"] = item.baseData.GetString("Nickname");
                userData["AvatarUrl"] = item.baseData.GetString("AvatarUrl");
                // Rank comes from list position, so the server's list order defines the ranking.
                userData["Rank"] = (i + 1);
                userData["Value"] = item.baseData.GetInt("Score");
                userData["Trophy"] = item.baseData.GetInt("Trophy");
                userData["ScoreRank"] = item.baseData.GetInt("ScoreRank");
                userData["ScoreSubRank"] = item.baseData.GetInt("ScoreSubRank");
                answerData.Add(userData);
            }

            GameObject battleRankGo = GameObject.Instantiate(BattleRankPrefab);
            battleRankGo.transform.SetParent(transform);
            battleRankGo.transform.ResetAll();
            var rankCmp = battleRankGo.GetComponent<CmpRankBattle>();
            // The PK ranking hides its replay button.
            rankCmp.HideReBtn();
            rankCmp.Init(answerData, this);
        });
    }


    //游戏变更
    private void OnChangeMsg(object payload)
    {
        // Refreshes the author list of the active orientation, then pops a banner for each author
        // flagged IsNew.
        ChangeMsg changeMsg = (ChangeMsg)payload;


        if (Is_V)
        {
            AuthorListV.GetComponent<CmpAuthorList>().Refresh(changeMsg.Authors);
        }
        else
        {
            AuthorListH.GetComponent<CmpAuthorList>().Refresh(changeMsg.Authors);
        }
        // Only new authors get a popup, in the order received.
        List<Author> popAuthors = new List<Author>();
        foreach (var item in changeMsg.Authors)
        {
            if (item.IsNew)
            {
                popAuthors.Add(item);
            }
        }
        // Starts the chain at the first author; an empty list shows nothing.
        PopAuthor(popAuthors, 0);
    }

    /// <summary>
    /// Shows one author popup, then starts the next from the sequence's last callback, so popups
    /// never overlap.
    /// </summary>
    private void PopAuthor(List<Author> authors, int index)
    {
        // Ends the chain after the last author.
        if (index >= authors.Count)
        {
            return;
        }



        Author item = authors[index];

        GameObject go = GameObject.Instantiate(AuthorPop, AuthorParent.transform);

        go.Find("ImageHead").GetComponent<UserAvatar>().Init(item.AuthorId, item.Nickname, item.Avatar);
        go.Find("Name").GetComponent<Text>().text = item.Nickname;

        // Starts off-screen to the left and slides in.
        go.transform.localPosition = new Vector3(-1000, 0, 0);
        Sequence seq = TweenMgr.NewSequence();
        // 0.3 s in, 1.2 s hold, 0.3 s out, so each author takes 1.8 s and three take 5.4 s.
        seq.Append(go.transform.DOLocalMoveX(0, 0.3f))
           .AppendInterval(1.2f)
           .Append(go.transform.DOLocalMoveX(1000, 0.3f))
           .AppendCallback(() =>
           {
               GameObject.Destroy(go.gameObject);
               // The popup is destroyed before the next author is shown.
               PopAuthor(authors, ++index);
           });

    }







    /// <summary>
    /// 由于后台结算会出现瞬间结算卡死的情况
    /// 客户端此处定时进行结算直到超时
    /// </summary>
    private void CheckEndMsg()
    {
        // Stops polling once OnEndMsg has handled a result.
        if (RankGet)
        {
            CancelInvoke("CheckEndMsg");
            return;
        }

        // Four attempts run, at 5, 10, 15 and 20 seconds after the end; the run at 25 seconds
        // gives up and returns to the preparation scene.
        if (Count >= 4)
        {
            CancelInvoke("CheckEndMsg");
            Debug.LogError("结算多次报错");
            UnityEngine.SceneManagement.SceneManager.LoadScene("ParpareScenePK");
        }
        else
        {
            // Counted before sending, so a slow reply still uses up an attempt.
            Count++;
            JsonData data = new JsonData();
            data.SetJsonType(JsonType.Object);
            data["PkId"] = GlobalConfig.PKRoom.PkId;
            // Requests the settlement for this PK room by PkId.
            WebSocketService.SendCToSMsg("rs_end_frame", data, reply =>
            {
                // Any reply stops further polling even before it is parsed.
                CancelInvoke("CheckEndMsg");
                var jsonData = (JsonData)reply;

                // Converts the reply to a SettleReq, keeping each raw row in baseData, which
                // OnEndMsg reads for the ranking.
                var settle = jsonData.TryGetObject("List");
                List<SettleUserReq> list = new List<SettleUserReq>();
                for (int i = 0; i < settle?.Count; i++)
                {
                    var item = settle[i];
                    SettleUserReq one = new SettleUserReq()
                    {
                        baseData = item,
                        UserId = item.GetString("UserId"),
                        Nickname = item.GetString("Nickname"),
                        AvatarUrl = item.GetString("AvatarUrl"),
                        Camp = item.GetInt("Camp"),
                        Score = item.GetInt("Score")
                    };
                    list.Add(one);
                }
                SettleReq settleReq = new SettleReq()
                {
                    Id = jsonData.GetInt("Id"),
                    WinCamp = jsonData.GetInt("WinCamp"),
                    ScorePool = jsonData.GetLong("ScorePool"),
                    PkId = jsonData.GetString("PkId"),
                    List = list
                };
                // Sent through EventCenter so the registered OnEndMsg handles it as it would a
                // pushed end message.
                EventCenter.Send(EventIdType.OnEndMsg, settleReq);
            }, error =>
            {
                // A failed request leaves the battle straight away.
                Debug.LogError("结算报错");
                UnityEngine.SceneManagement.SceneManager.LoadScene("ParpareScenePK");
            });
        }
    }


    /// <summary>
    /// 结算
    /// </summary>
    private void SettleBattle()
    {
        // Id is captured so late replies can be matched against the battle being settled.
        int id = Id;
        // Camps are sent 1-based: winning camp index 2 is sent as 3, and each user's camp the same
        // way.
        SettleReq req = new SettleReq()
        {
            Id = id,
            WinCamp = Is_V ? GetCampCmpScoreMaxV().Index + 1 : GetCampCmpScoreMax().Index + 1,
            ScorePool = ScorePool,
            List = new List<SettleUserReq>()
        };

        // One row per joined user, with the score from the user's record.
        foreach (var pair in UserJoinMap)
        {
            UserInfoGame userInfoGame = pair.Value;
            req.List.Add(new SettleUserReq()
            {
                UserId = userInfoGame.userInfo.userId,
                Nickname = userInfoGame.userInfo.nickname,
                AvatarUrl = userInfoGame.userInfo.avatarUrl,
                Camp = userInfoGame.campIndex + 1,
                Score = userInfoGame.GetScore(),
            });
        }
        // Round trip through JSON text turns the request object into JsonData for the socket call.
        JsonData jsonData = JsonMapper.ToObject(JsonMapper.ToJson(req));

        // The retry loop is started before the first send and is stopped by AfterSettle once a
        // matching result or failure comes back.
        m_Settle = CoroutineComp.Instance.StartCoroutine(ReconnectHandler(id, jsonData));
        DoSettle(id, jsonData);
    }

    private Coroutine m_Settle = null;
    /// <summary>
    /// Resends the settlement every SettleWait seconds until AfterSettle clears Id.
    /// </summary>
    private IEnumerator ReconnectHandler(int id, JsonData data)
    {
        // One wait object is reused for every pass of the loop.
        WaitForSeconds wait = new WaitForSeconds(GlobalConfig.SettleWait);
        int retry = 0;
        while (true)
        {
            yield return wait;
            // Once AfterSettle sets Id to 0 it also stops this coroutine; while Id matches, the
            // battle is still unsettled.
            if (Id == id)
            {
                // For example a SettleWait of 5 and SettleTimes of 3 resend at 5, 10 and 15
                // seconds and give up at 20, the time printed in the warning.
                if (retry < GlobalConfig.SettleTimes)
                {
                    retry++;
                    DoSettle(id, data);
                    Debug.Log($"重试 {retry}");
                }
                else
                {
                    LogWarning($"{id} {((retry + 1) * GlobalConfig.SettleWait)}秒未结算,已重试{retry}次 弹空白窗");
                    //防止结算失败导致没结算又进不了游戏
                    JsonData backupData = new JsonData();
                    backupData.SetJsonType(JsonType.Array);
                    // Gives up with an empty list; AfterSettle clears Id and stops this coroutine.
                    AfterSettle(id, backupData);
                }
            }
        }
    }

    /// <summary>
    /// Sends the settlement; a reply builds the ranking, and any reply or error then goes through
    /// AfterSettle.
    /// </summary>
    private void DoSettle(int id, JsonData data)
    {

        // The same request may be sent several times by ReconnectHandler; AfterSettle acts only on
        // the first matching result.
        WebSocketService.SendCToSMsg("rs_settle_battle", data, reply =>
        {
            //显示出办公室
            FightModel.Instance.IsShowOffice = true;

            JsonData jsonData = (JsonData)reply;
            // The reply's Id, not the request's, is passed to AfterSettle below.
            int replyId = jsonData.TryGetInt("Id");
            JsonData emptyList = new JsonData();
            emptyList.SetJsonType(JsonType.Object);
            var list = jsonData.TryGetObject("List", emptyList);
            // The new pool is stored globally; InitBattleData reads it in the next round.
            GlobalConfig.ScorePool = jsonData.TryGetInt("ScorePool");

            JsonData answerData = new JsonData();
            answerData.SetJsonType(JsonType.Array);

            // Rows follow the server list order, with Rank = position + 1.
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                string userId = item.TryGetString("UserId");

                UserInfoGame userInfo;
                // Names and avatars come from the local join map by UserId; scores, trophies and
                // ranks come from the reply.
                UserJoinMap.TryGetValue(userId, out userInfo);

                JsonData userData = new JsonData();
                userData.SetJsonType(JsonType.Object);
                userData["Nickname"] = userInfo.userInfo.nickname;
                userData["AvatarUrl"] = userInfo.userInfo.avatarUrl;
                userData["Rank"] = (i + 1);
                userData["Value"] = item.TryGetInt("Score");
                userData["Trophy"] = item.TryGetInt("Trophy");

                userData["ScoreRank"] = item.TryGetInt("ScoreRank");
                userData["ScoreSubRank"] = item.TryGetInt("ScoreSubRank");
                answerData.Add(userData);
            }

            GameObject battleRankGo = GameObject.Instantiate(BattleRankPrefab);
            battleRankGo.transform.SetParent(transform);
            battleRankGo.transform.ResetAll();
            var rankCmp = battleRankGo.GetComponent<CmpRankBattle>();
            // Unlike the PK ranking, the replay button is left visible here.
            rankCmp.Init(answerData, this);

            //后续是直接真的结算，还是只是弹个最终结束排行界面
            AfterSettle(replyId, answerData);
        }, error =>
        {
            // A failed send also finishes settlement with an empty list, so the round does not
            // hang.
            LogWarning($"{id} 结算报错");

            JsonData backupData = new JsonData();
            backupData.SetJsonType(JsonType.Array);
            AfterSettle(id, backupData);
        });
    }

    /// <summary>
    /// Completes a settlement once: stale ids and repeats are ignored because Id is set to 0 on the
    /// first match.
    /// </summary>
    private void AfterSettle(int id, JsonData list)
    {
        // An Id of 0 or less means nothing is pending.
        if (Id <= 0 || Id != id)
        {
            return;
        }
        // Cleared before stopping the retry loop, so any reply still in flight is ignored.
        Id = 0;
        if (m_Settle != null)
        {
            CoroutineComp.Instance.StopCoroutine(m_Settle);
            m_Settle = null;
        }
    }

    /// <summary>
    /// Shakes the active layout's container for 1 second at strength 10; calls during a running
    /// shake are ignored.
    /// </summary>
    public void ShakeScreen()
    {
        // Skipping while playing keeps overlapping shakes from stacking offsets.
        if (shakeTween != null && shakeTween.IsPlaying())
        {
            return;
        }
        GameObject shakeGO = Is_V ? ShakeGoV : ShakeGoH;
        // The tween is kept so the end-of-round code can kill it.
        shakeTween = shakeGO.transform.DOShakePosition(ShakeDuration, ShakeStrength);
    }


    /// <summary>
    /// Displays the room pool; the trophy figure is the pool over 10000 rounded up, for example
    /// 25000 gives 3.
    /// </summary>
    private void UpdateScorePoolPK(RoomInfo roomInfo)
    {
        (Is_V ? TextScorePollV : TextScorePollH).text = MyTools.NumToFormatString((long)roomInfo.ScorePool, 2);
        (Is_V ? TextJiangBeiV : TextJiangBeiH).text = string.Format("{0}", Mathf.CeilToInt(roomInfo.ScorePool / 10000f));
    }

    /// <summary>
    /// Stores and displays the pool with the same trophy rule, so 0 shows 0 and 1 shows 1.
    /// </summary>
    private void UpdateScorePool(long score)
    {
        ScorePool = score;
        (Is_V ? TextScorePollV : TextScorePollH).text = MyTools.NumToFormatString(ScorePool, 2);
        (Is_V ? TextJiangBeiV : TextJiangBeiH).text = string.Format("{0}", Mathf.CeilToInt(ScorePool / 10000f));
    }

    /// <summary>
    /// Rank 0 sits at y 550 and each following rank 60 lower.
    /// </summary>
    private float GetYByRankIndex(int index)
    {
        return 550 - index * 60;
    }

    /// <summary>
    /// Rank 0 sits at x -340 and each following rank 80 to the right.
    /// </summary>
    private float GetXByRankIndex(int index)
    {
        return -340 + 80 * index;
    }


    /// <summary>
    /// Linear search by camp index, since list position follows rank; returns null if not found.
    /// </summary>
    public BattleBaseItem GetSelfCampCmp(int campIndex)
    {
        for (int i = 0; i < CampList.Count; i++)
        {
            if (CampList[i].Index == campIndex)
            {
                return CampList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Vertical counterpart of GetSelfCampCmp.
    /// </summary>
    public BattleBaseItemVertival GetSelfCampCmpV(int campIndex)
    {
        for (int i = 0; i < CampListV.Count; i++)
        {
            if (CampListV[i].Index == campIndex)
            {
                return CampListV[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取排名Top离得近的阵营
    /// </summary>
    /// <param name="n">第几个</param>
    /// <param name="excludeCampIndex">排除的阵营</param>
    /// <returns></returns>
    private BattleBaseItem GetTopNScroeCampCmpAndSelect(int n, int excludeCampIndex = -1)
    {
        // Picks one of the top N camps, using each camp's score as its weight for the random
        // choice.
        List<BattleBaseItem> topNCamp = GetTopNScroeCampCmp(n, excludeCampIndex);
        List<float> weightList = new List<float>();
        for (int i = 0; i < topNCamp.Count; i++)
        {
            weightList.Add(topNCamp[i].GetScore());
        }
        // The weights are raw scores, so a camp's chance depends on its score.
        int index = MyTools.GetRandomIndexByWeightByFloat(weightList);
        return topNCamp[index];
    }


    /// <summary>
    /// Vertical counterpart of GetTopNScroeCampCmpAndSelect.
    /// </summary>
    private BattleBaseItemVertival GetTopNScroeCampCmpAndSelectV(int n, int excludeCampIndex = -1)
    {
        List<BattleBaseItemVertival> topNCamp = GetTopNScroeCampCmpV(n, excludeCampIndex);
        List<float> weightList = new List<float>();
        for (int i = 0; i < topNCamp.Count; i++)
        {
            weightList.Add(topNCamp[i].GetScore());
        }
        int index = MyTools.GetRandomIndexByWeightByFloat(weightList);
        return topNCamp[index];
    }

    /// <summary>
    /// 获取排名Top离得近的阵营
    /// </summary>
    /// <param name="n">第几个</param>
    /// <param name="excludeCampIndex">排除的阵营</param>
    /// <returns></returns>
    public List<BattleBaseItem> GetTopNScroeCampCmp(int n, int excludeCampIndex = -1)
    {
        // Keeps up to n camps with the highest scores, skipping the excluded camp.
        List<BattleBaseItem> topNCamp = new List<BattleBaseItem>();
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampList[i].Index == excludeCampIndex)
            {
                continue;
            }
            // The first n eligible camps fill the list unchecked.
            if (topNCamp.Count < n)
            {
                topNCamp.Add(CampList[i]);
            }
            else
            {
                // A later camp that beats any kept camp is added, the list is sorted descending
                // and the lowest removed; for example n = 2 and scores 5, 9, 7 keep 9 and 7.
                for (int j = 0; j < topNCamp.Count; j++)
                {
                    if (topNCamp[j].GetScore() < CampList[i].GetScore())
                    {
                        topNCamp.Add(CampList[i]);
                        topNCamp.Sort((a, b) =>
                        {
                            return b.GetScore().CompareTo(a.GetScore());
                        });
                        topNCamp.RemoveAt(topNCamp.Count - 1);
                        break;
                    }
                }
            }
        }

        // Final order is highest score first; with n of 0 or less the list stays empty.
        topNCamp.Sort((a, b) =>
        {
            return b.GetScore().CompareTo(a.GetScore());
        });
        return topNCamp;
    }

    /// <summary>
    /// 获取排名Top离得近的阵营
    /// </summary>
    /// <param name="n">第几个</param>
    /// <param name="excludeCampIndex">排除的阵营</param>
    /// <returns></returns>
    public List<BattleBaseItemVertival> GetTopNScroeCampCmpV(int n, int excludeCampIndex = -1)
    {
        // Vertical counterpart of GetTopNScroeCampCmp with the same keep-and-replace rule.
        List<BattleBaseItemVertival> topNCamp = new List<BattleBaseItemVertival>();
        for (int i = 0; i < CampListV.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampListV[i].Index == excludeCampIndex)
            {
                continue;
            }
            if (topNCamp.Count < n)
            {
                topNCamp.Add(CampListV[i]);
            }
            else
            {
                for (int j = 0; j < topNCamp.Count; j++)
                {
                    if (topNCamp[j].GetScore() < CampListV[i].GetScore())
                    {
                        topNCamp.Add(CampListV[i]);
                        topNCamp.Sort((a, b) =>
                        {
                            return b.GetScore().CompareTo(a.GetScore());
                        });
                        topNCamp.RemoveAt(topNCamp.Count - 1);
                        break;
                    }
                }
            }
        }

        topNCamp.Sort((a, b) =>
        {
            return b.GetScore().CompareTo(a.GetScore());
        });
        return topNCamp;
    }

    /// <summary>
    /// Fastest bar other than the excluded one; with no camps it returns null and float.MinValue.
    /// </summary>
    private (BattleBaseItem, float) GetCampCmpSuDuMax(int excludeCampIndex = -1)
    {
        // Starting at float.MinValue lets any speed, even negative, win the first comparison.
        float speed = float.MinValue;
        BattleBaseItem maxSpeedCamp = null;
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampList[i].Index == excludeCampIndex)
            {
                continue;
            }

            float curr = CampList[i].GetSuDu();
            if (curr > speed)
            {
                speed = curr;
                maxSpeedCamp = CampList[i];
            }
        }
        return (maxSpeedCamp, speed);
    }

    /// <summary>
    /// Fastest column, read by UpdateBg; returns null and float.MinValue when no column qualifies.
    /// </summary>
    private (BattleBaseItemVertival, float) GetCampCmpSuDuMaxv(int excludeCampIndex = -1)
    {
        float speed = float.MinValue;
        BattleBaseItemVertival maxSpeedCamp = null;
        for (int i = 0; i < CampListV.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampListV[i].Index == excludeCampIndex)
            {
                continue;
            }

            // reduce: false, the column's own Update already advances its skill timers this frame.
            float curr = CampListV[i].GetSuDu(false);
            if (curr > speed)
            {
                speed = curr;
                maxSpeedCamp = CampListV[i];
            }
        }
        return (maxSpeedCamp, speed);
    }

    /// <summary>
    /// Top-scoring bar, skipping the excluded index; the strict comparison keeps the earlier camp
    /// in list order on a tie, and an empty list gives null.
    /// </summary>
    private BattleBaseItem GetCampCmpScoreMax(int excludeCampIndex = -1)
    {
        BattleBaseItem maxScoreCamp = null;
        float maxScore = float.MinValue;
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampList[i].Index == excludeCampIndex)
            {
                continue;
            }
            // Compared in current list order, which UpdateItemY keeps sorted by rank.
            if (CampList[i].GetScore() > maxScore)
            {
                maxScore = CampList[i].GetScore();
                maxScoreCamp = CampList[i];
            }
        }
        return maxScoreCamp;
    }

    /// <summary>
    /// Vertical counterpart of GetCampCmpScoreMax with the same tie and empty rules.
    /// </summary>
    private BattleBaseItemVertival GetCampCmpScoreMaxV(int excludeCampIndex = -1)
    {
        BattleBaseItemVertival maxScoreCamp = null;
        float maxScore = float.MinValue;
        for (int i = 0; i < CampListV.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampListV[i].Index == excludeCampIndex)
            {
                continue;
            }
            if (CampListV[i].GetScore() > maxScore)
            {
                maxScore = CampListV[i].GetScore();
                maxScoreCamp = CampListV[i];
            }
        }
        return maxScoreCamp;
    }

    /// <summary>
    /// Top camp score of the active layout, used to scale bars and markers.
    /// </summary>
    private float GetMaxScore()
    {
        float score = 0;
        if (Is_V)
        {
            score = GetCampCmpScoreMaxV().GetScore();
        }
        else
        {
            score = GetCampCmpScoreMax().GetScore();
        }
        // Negative scores are clamped to 0.
        return Mathf.Max(0, score);
    }

    /// <summary>
    /// Best user in the given camp, for the end tips.
    /// </summary>
    private UserInfoGame GetCampMaxScoreUser(int campIndex)
    {
        UserInfoGame userInfoGame = new UserInfoGame();
        // Starting at 0 means users with a score of 0 or less are never chosen; an empty record
        // comes back when no one qualifies.
        int maxScore = 0;
        foreach (var pair in UserJoinMap)
        {
            int score = pair.Value.GetScore();
            // The strict comparison keeps the first user found on equal scores.
            if (pair.Value.campIndex == campIndex && score > maxScore)
            {
                userInfoGame = pair.Value;
                maxScore = score;
            }
        }
        return userInfoGame;
    }


}
