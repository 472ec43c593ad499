/*
 * Runs one round of a vertical camp battle. It builds one column per theme option, turns like,
 * chat and gift events into joins and score, and on each frame of a running round counts down,
 * re-ranks the columns and scrolls the background at a speed tied to the fastest camp. Init must
 * run before any event arrives, because it creates the tween manager, the columns and the join map
 * and registers the three message handlers. A start request to the server sets Id and IsStart.
 * When the frame countdown reaches zero, the handlers are unregistered, the end tips show the top
 * player of the leading camp, and the settle request is sent with a retry coroutine running
 * alongside it.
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
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;


public class BattleVertival : MonoBehaviour
{
    public GameObject ScrollViewGO;
    public GameObject BattleItemHorizontalPrefab;
    public GameObject BattleItemHorizontalParent;
    public GameObject GameStartBtn;

    /// <summary>
    /// Milestone markers. UpdateNumProgress fills them in order with qualifying milestone values
    /// and hides the rest.
    /// </summary>
    public GameObject[] NumProgressList;
    
    public Text RemainTimeText;
    public Text TextGameDesc;
    public Text TextScorePoll;
    public Text TextJiangBei;
    public Text TextStart;

    public DaLaoPlayerMgr daLaoPlayerCmp;


    public GameEndTips GameEndTipsCmp;

    public GiftTipsMgr GiftTipsMgrCmp;

    public joinItem joinItem;

    public GameObject BattleRankPrefab;

    public GameObject ShakeGo;

    public ShootPool DaoDanPool;

    ThemeCfg ThemeCfg;
    /// <summary>
    /// Keyed by creation index, which never changes. CampList holds the same columns but is
    /// re-sorted by score every frame, so a position in CampList is a rank, not a camp index.
    /// </summary>
    Dictionary<int, BattleItemVertival> CampMap = new Dictionary<int, BattleItemVertival>();
    List<BattleItemVertival> CampList = new List<BattleItemVertival>();
    /// <summary>
    /// One entry per user id. A user joins at most one camp per round, and the map is rebuilt by
    /// InitBattleData.
    /// </summary>
    Dictionary<string, UserInfoGame> UserJoinMap = new Dictionary<string, UserInfoGame>();

    bool IsStart;
    /// <summary>
    /// Counts frames, not seconds. It starts at BattleSeconed × targetFrameRate and drops by one
    /// per Update while the round runs, so the clock runs slow whenever the real frame rate falls
    /// below 30.
    /// </summary>
    int RemainFrame;
    long ScorePool;

    bool IsAutoStart;
    /// <summary>
    /// Seconds left before an auto start. It is only counted down when IsAutoStart is set.
    /// </summary>
    float autoStartRemain = GlobalConfig.AutoStartSecond;

    TweenMgr tweenMgr;

    public GameObject MoveBg;

    public GameObject Double;

    public GameObject CouldAndLineParent;
    public ParticleSystem CouldAndLine;
    
    bool PlayDouble;
    
    /// <summary>
    /// Battle id returned by the start request. It is reset to 0 once a settle result has been
    /// handled, which stops both the retry loop and any late replies.
    /// </summary>
    int Id;

    private const float ShakeDuration = 1f; // 抖动持续时间
    private const float ShakeStrength = 10f; // 抖动幅度

    /// <summary>
    /// Retry coroutine for the current settle. AfterSettle stops it.
    /// </summary>
    Coroutine m_Settle;

    /// <summary>
    /// The frame rate is fixed at 30 before Init runs, because Init converts BattleSeconed into
    /// RemainFrame using targetFrameRate.
    /// </summary>
    void Awake()
    {
        GameEndTipsCmp.gameObject.SetActive(false);

        GlobalConfig.CountDownDouble = false;

        Application.targetFrameRate = 30;

        ThemeCfg = GlobalConfig.ChoiceThemeCfg;
        TextGameDesc.text = ThemeCfg.GetGameDesc();
        Init(false);
    }

    /// <summary>
    /// Both helper managers receive the same call they get when a round ends, at scene start too.
    /// </summary>
    void Start()
    {
        daLaoPlayerCmp.OnGameEnd();
        GiftTipsMgrCmp.OnGameEnd();
    }



    /// <summary>
    /// The auto-start countdown fires OnGameStart exactly once. For example, with 0.02 s left and
    /// deltaTime 0.033, the remaining time becomes -0.013 and the round starts; on later frames the
    /// remaining time is no longer above 0, so the branch is skipped.
    /// </summary>
    void Update()
    {
        UpdateWhenGameStart();
        if (IsAutoStart)
        {
            if (autoStartRemain > 0)
            {
                autoStartRemain -= Time.deltaTime;
                TextStart.text = $"{Mathf.Ceil(autoStartRemain)} {LangMng.GetData(Lang.Battle_Key02)}";
                if (autoStartRemain <= 0)
                {
                    OnGameStart();
                }

            }
        }
    }

    void UpdateWhenGameStart()
    {
        // This runs before the IsStart check, so join banners queued by chat joins also appear
        // before the round starts.
        ShowJoinTip();
        if (!IsStart)
        {
            return;
        }

        UpdateRemainTime();
        UpdateItemHeight();
        UpdateItemX();
        UpdateNumProgress();
        UpdateBg();
    }

    /// <summary>
    /// Scroll speed is the top camp speed × 600, clamped to 300–1800 pixels per second. For
    /// example, a speed of 1.5 gives 900, which sets the particle simulation speed to 3. A speed of
    /// 0 gives 300 and a simulation speed of 1.
    /// </summary>
    void UpdateBg()
    {
        float moveSpeed = GetCampCmpSuDuMax().Item2;

        moveSpeed = Mathf.Max(300 * 1, moveSpeed * 200 * 3);
        moveSpeed = Mathf.Min(300 * 6, moveSpeed);

        // UI位置移动
        Vector3 vector = MoveBg.transform.localPosition;
        MoveBg.transform.localPosition = new Vector3(vector.x, vector.y - Time.deltaTime * moveSpeed, 0);

        // After the background has scrolled 1920 units down, it snaps back to the origin so the
        // loop repeats.
        if (MoveBg.transform.localPosition.y < -1920 * 1)
        {
            MoveBg.transform.localPosition = Vector3.zero;
        }

        float scale = moveSpeed / 300;
        
        ParticleSystem.MainModule main = CouldAndLine.main;
        main.simulationSpeed = scale;
        ParticleSystem.MainModule speedLineMain = CouldAndLine.transform.Find("SpeedLine").GetComponent<ParticleSystem>().main;
        speedLineMain.simulationSpeed = scale;
    }
    
    /// <summary>
    /// The double phase begins when RemainFrame ≤ CountDownDoubleTime × 30. A value of 10 s, for
    /// example, means 300 frames. PlayDouble latches so the skin, the visibility and the looping
    /// pulse tween are set up only once per round.
    /// </summary>
    void UpdateRemainTime()
    {
        RemainFrame--;
        GlobalConfig.CountDownDouble = RemainFrame <= GlobalConfig.CountDownDoubleTime * Application.targetFrameRate;

        if (GlobalConfig.CountDownDouble && !PlayDouble)
        {
            PlayDouble = true;

            Double.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(LocalizationMng.currentLanguage);
            Double.SetActive(true);

            tweenMgr.NewSequence().Append(Double.Find("Scale").DOScale(0.8f, 0.5f / 2)).Append(Double.Find("Scale").DOScale(1.1f, 0.5f / 2)).SetLoops(-1);
        }

        if (GlobalConfig.CountDownDouble && PlayDouble)
        {
            // Shows the seconds left to two decimals. For example, 95 frames ÷ 30 gives "3.17".
            float second = RemainFrame * 1.0f / Application.targetFrameRate;
            Double.Find("Scale/Time").GetComponent<Text>().text = second.ToString("F2");
        }

        // The handlers are unregistered before the winner is picked, so no further score can
        // arrive. OnGameEnd clears IsStart, so this block runs once.
        if (RemainFrame <= 0)
        {
            EventCenter.UnRegister(EventIdType.OnLikeMsg, OnLikeMsg);
            EventCenter.UnRegister(EventIdType.OnChatMsg, OnChatMsg);
            EventCenter.UnRegister(EventIdType.OnGiftMsg, OnGiftMsg);

            OnGameEnd();
            daLaoPlayerCmp.OnGameEnd();
            GiftTipsMgrCmp.OnGameEnd();
            // The winner is the first column in CampList with the highest score. Since UpdateItemX
            // orders near-equal scores by Index, a tie goes to the lower camp index.
            var item = GetCampCmpScoreMax();
            var user = GetCampMaxScoreUser(item.Index);
            // SettleBattle is handed to the end tips as a callback, so settling starts only when
            // the tips invoke it.
            GameEndTipsCmp.OnShow(user, item.ItemName, SettleBattle);
        }

        UpdateRemainTimeText();
    }

    /// <summary>
    /// Camps are 1-based on the wire: WinCamp and each user's Camp are the index + 1. The request
    /// is serialized to JSON and parsed back to obtain the JsonData that the send call takes. The
    /// retry coroutine starts before the first send and waits SettleWait seconds before its first
    /// check.
    /// </summary>
    void SettleBattle()
    {
        int battleId = Id;

        SettleReq req = new SettleReq()
        {
            Id = battleId,
            WinCamp = GetCampCmpScoreMax().Index + 1,
            ScorePool = ScorePool,
            List = new List<SettleUserReq>()
        };
        
        foreach (var pair in UserJoinMap)
        {
            var userInfo = pair.Value;
            req.List.Add(new SettleUserReq()
            {
                UserId = userInfo.userInfo.userId,
                Nickname = userInfo.userInfo.nickname,
                AvatarUrl = userInfo.userInfo.avatarUrl,
                Camp = userInfo.campIndex + 1,
                Score = userInfo.GetScore(),
            });
        }

        var data = JsonMapper.ToObject(JsonMapper.ToJson(req));
        m_Settle = CoroutineComp.Instance.StartCoroutine(ReconnectHandler(battleId, data));

        DoSettle(battleId, data);
    }

    /// <summary>
    /// After each wait, the loop ends if Id has moved on. Otherwise it resends, up to SettleTimes
    /// times, and then settles with an empty list. For example, with SettleWait 3 and SettleTimes
    /// 2, it sends at 0, 3 and 6 s, and at 9 s it opens an empty rank panel. The log then reports
    /// (2 + 1) × 3 = 9.
    /// </summary>
    IEnumerator ReconnectHandler(int id,JsonData data)
    {
        WaitForSeconds wait = new WaitForSeconds(GlobalConfig.SettleWait);

        int retry = 0;

        while (true)
        {
            yield return wait;
            // Once AfterSettle has cleared Id, or a newer battle has set it, this loop ends without
            // sending again for the old battle.
            if (Id != id)
            {
                yield break;
            }

            if (retry < GlobalConfig.SettleTimes)
            {
                retry++;
                DoSettle(id, data);
                Debug.Log($"重试 {retry}");
            }
            else
            {
                MyDebug.LogWarning($"{id} {(retry + 1) * GlobalConfig.SettleWait}秒未结算,已重试{retry}次 弹空白窗");
                JsonData emptyList = new();

                emptyList.SetJsonType(JsonType.Array);

                AfterSettle(id, emptyList);
            }
        }
    }

    /// <summary>
    /// The reply's own Id is passed to AfterSettle, so a reply for another battle is dropped there.
    /// The returned ScorePool goes to GlobalConfig, and InitBattleData shows it in the next round.
    /// </summary>
    void DoSettle(int id, JsonData data)
    {
        WebSocketService.SendCToSMsg("rs_settle_battle", data, (reply) =>
        {
            FightModel.Instance.IsShowOffice = true;

            JsonData inputJsonData = (JsonData)reply;

            int battleId = inputJsonData.TryGetInt("Id");

            JsonData emptyJsonData = new JsonData();
            emptyJsonData.SetJsonType(JsonType.Object);

            // If "List" is absent, an empty object with Count 0 is used and the panel gets no
            // rows.
            JsonData list = inputJsonData.TryGetObject("List", emptyJsonData);


            GlobalConfig.ScorePool = inputJsonData.TryGetInt("ScorePool");

            JsonData newList = new JsonData();
            newList.SetJsonType(JsonType.Array);
            // Rows keep the server's order. Rank is the position + 1, and the nickname and avatar
            // come from the local join map by user id.
            for (int i = 0; i < list.Count; i++)
            {
                JsonData item = list[i];
                string userId = item.TryGetString("UserId");

                UserJoinMap.TryGetValue(userId, out var userInfo);

                JsonData data = new JsonData();
                data.SetJsonType(JsonType.Object);
                data["Nickname"] = userInfo.userInfo.nickname;
                data["AvatarUrl"] = userInfo.userInfo.avatarUrl;
                data["Rank"] = i + 1;
                data["Value"] = item.TryGetInt("Score");

                data["Trophy"] = item.TryGetInt("Trophy");

                data["ScoreRank"] = item.TryGetInt("ScoreRank");
                data["ScoreSubRank"] = item.TryGetInt("ScoreSubRank");

                newList.Add(data);
            }

            AfterSettle(battleId, newList);
        }, (error) =>
        {
            MyDebug.LogWarning($"{id} 结算报错");
            JsonData emptyList = new();
            emptyList.SetJsonType(JsonType.Array);
            AfterSettle(id, emptyList);
        }, null);
    }

    /// <summary>
    /// Only the first result for the current battle is handled; a stale id, or a second reply after
    /// Id has gone to 0, is ignored. The rank panel then shows the list, empty when the settle failed.
    /// </summary>
    void AfterSettle(int id, JsonData list)
    {
        if (Id <= 0 || Id != id)
        {
            return;
        }

        Id = 0;

        if (m_Settle != null)
        {
            CoroutineComp.Instance.StopCoroutine(m_Settle);
            m_Settle = null;
        }

        // The rank panel is created under this object with its transform reset, and it receives
        // this component as its owner.
        GameObject battleRank = UnityEngine.Object.Instantiate(BattleRankPrefab);
        battleRank.transform.SetParent(transform);
        battleRank.transform.ResetAll();
        battleRank.GetComponent<CmpRankBattle>().Init(list, null, this);
    }

    /// <summary>
    /// Integer division truncates. For example, 95 frames at 30 fps is 3 s, shown as "00:03".
    /// Minutes are not capped, so 600 s shows "10:00".
    /// </summary>
    private void UpdateRemainTimeText()
    {
        int time = RemainFrame / Application.targetFrameRate;
        int min = time / 60;
        int sec = time % 60;
        RemainTimeText.text = $"{(min >= 10 ? "" : "0")}{min}:{(sec >= 10 ? "" : "0")}{sec}";
    }

    /// <summary>
    /// Everything that starts the round happens in the server's success callback. Until that
    /// callback fires, the button stays visible and IsStart stays false.
    /// </summary>
    public void OnGameStart()
    {
        JsonData data = new();

        data.SetJsonType(JsonType.Object);
        WebSocketService.SendCToSMsg("rs_start_battle", data, (result) =>
        {
            JsonData serverData = (JsonData)result;
            Id = serverData.GetInt("Id");
            GameStartBtn.SetActive(false);
            
            CouldAndLineParent.SetActive(true);
            CouldAndLine.Play();

            IsStart = true;
            for (int i = 0; i < CampList.Count; i++)
            {
                CampList[i].OnGameStart();
            }
        }, null, null);
    }

    void OnGameEnd()
    {
        IsStart = false;
        
        // All sequences are cleared and the tween manager is stopped, so the double pulse and
        // column tweens halt together. Missiles are returned to their pool.
        tweenMgr.CleanupAllSequence();
        tweenMgr.SetStop(true);

        DaoDanPool.ResetObjectToPool();

        Double.SetActive(false);
        
        CouldAndLineParent.SetActive(false);
        CouldAndLine.Stop();


        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].OnGameEnd();
        }

        FightModel.Instance.initGift();
    }

    /// <summary>
    /// Resets the per-round state. A new TweenMgr is created before InitBattelItem because each
    /// column is given this instance. The message handlers are registered last, after the columns
    /// and the join map exist.
    /// </summary>
    public void Init(bool autoStart = false)
    {
        IsAutoStart = autoStart;
        autoStartRemain = GlobalConfig.AutoStartSecond;

        PlayDouble = false;

        if (!autoStart)
        {
            TextStart.text = LangMng.GetData(Lang.Battle_Key02);
        }

        tweenMgr = new TweenMgr();

        MyTools.FnClearHead();

        GlobalConfig.BattleVertivalPanel = this;

        GameStartBtn.SetActive(true);
        RemainFrame = GlobalConfig.BattleSeconed * Application.targetFrameRate;

        FightModel.Instance.initGift();
        InitBattelItem();
        InitBattleData();

        EventCenter.Register(EventIdType.OnLikeMsg, OnLikeMsg);
        EventCenter.Register(EventIdType.OnChatMsg, OnChatMsg);
        EventCenter.Register(EventIdType.OnGiftMsg, OnGiftMsg);
    }

    void InitBattelItem()
    {
        CampList.Clear();
        CampMap.Clear();
        MyTools.DestroyAllChildren(BattleItemHorizontalParent.transform);

        // Stops at the first blank option, so any options after a blank one get no column. A
        // column's index equals its option position.
        for (int i = 0; i < ThemeCfg.OptList.Count; i++)
        {
            if (string.IsNullOrWhiteSpace(ThemeCfg.OptList[i]))
            {
                break;
            }

            var newItem = UnityEngine.Object.Instantiate(BattleItemHorizontalPrefab);
            newItem.transform.SetParent(BattleItemHorizontalParent.transform);
            newItem.transform.ResetAll();

            BattleItemVertival cmp = newItem.GetComponent<BattleItemVertival>();
            cmp.transform.name = ThemeCfg.GetCampName(i);
            
            newItem.transform.localPosition = new Vector3(GetXByRankIndex(i), 0, 0);

            cmp.Init(i, ThemeCfg.GetCampName(i), tweenMgr, this);

            
            CampList.Add(cmp);
            CampMap.Add(i, cmp);
            
            
            // Only the first MaxShowCampNumVertival columns show their points.
            cmp.SetShowPoint(i < GlobalConfig.MaxShowCampNumVertival);
        }
    }

    void InitBattleData()
    {
        UpdateScorePool(GlobalConfig.ScorePool);
        UpdateRemainTimeText();
        UserJoinMap = new Dictionary<string, UserInfoGame>();
    }

    public BattleItemVertival GetCampCmpByIndex(int index)
    {
        CampMap.TryGetValue(index, out var cmp);
        return cmp;
    }

    /// <summary>
    /// Bar height is the camp score divided by the leader's score. For example, 50 out of 200 gives
    /// 0.25.
    /// </summary>
    public void UpdateItemHeight()
    {
        float maxScore = GetMaxScore();
        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].SetTargetBarHeight(CampList[i].GetScore() / maxScore);
        }
    }

    void UpdateItemX()
    {
        // Orders the columns by descending score. Scores within 0.1 of each other count as equal
        // and are ordered by ascending Index.
        CampList.Sort(delegate(BattleItemVertival a, BattleItemVertival b)
        {
            if (Mathf.Abs(a.GetScore() - b.GetScore()) < 0.1)
            {
                if (a.Index > b.Index)
                {
                    return 1;
                }

                return a.Index < b.Index ? -1 : 0;
            }

            if (a.GetScore() < b.GetScore())
            {
                return 1;
            }

            return -1;
        });

        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].SetTargetX(GetXByRankIndex(i));
            // Each column in rank order is moved to sibling 0. The leader therefore ends up last
            // among these siblings and is drawn on top.
            CampList[i].transform.SetSiblingIndex(0);
            CampList[i].SetShowPoint(i < GlobalConfig.MaxShowCampNumVertival);
            CampList[i].SetProgressWeight(i == 0);
        }
    }

    /// <summary>
    /// Accepts the 1-based camp number or the camp name. For example, "2" gives index 1, and no
    /// match gives -1. Options past a blank are still matched here, and OnUserJoin rejects those
    /// indexes because they fall outside CampList.
    /// </summary>
    private int ParseUserJoin(string joinStr)
    {
        for (int i = 0; i < ThemeCfg.OptList.Count; i++)
        {
            if ($"{i + 1}" == joinStr || joinStr == ThemeCfg.GetCampName(i))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// A user who has already joined is ignored, so the first camp chosen is kept for the round.
    /// </summary>
    void OnUserJoin(UserInfoBase userInfo, int index)
    {
        if (UserJoinMap.ContainsKey(userInfo.userId))
        {
            return;
        }

        if (index < 0 || index >= CampList.Count)
        {
            return;
        }

        daLaoPlayerCmp.OnUserJoin(userInfo, false);
        UserJoinMap.Add(userInfo.userId, new UserInfoGame() { userInfo = userInfo, campIndex = index });
        BattleItemVertival cmp = GetCampCmpByIndex(index);
        cmp.OnUserJoin(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        FightModel.Instance.PlayJoin(new JoinInfo(userInfo.nickname, userInfo.avatarUrl, index, cmp.ItemName));
    }

    int GetOrCreateUserCampIndexByUserId(UserInfoBase userInfo)
    {
        UserInfoGame userJoin;

        if (UserJoinMap.ContainsKey(userInfo.userId))
        {
            UserJoinMap.TryGetValue(userInfo.userId, out userJoin);
            return userJoin.campIndex;
        }

        // Random.Range with int bounds excludes the upper bound, so an unknown user lands in a
        // camp from 0 to Count - 1.
        var randomIndex = UnityEngine.Random.Range(0, CampList.Count);

        OnUserJoin(userInfo, randomIndex);

        return randomIndex;
    }

    void OnLikeMsg(object payload)
    {
        LikeMsg msg = (LikeMsg)payload;
        // Likes from users who have not joined are dropped unless like-join is enabled; in that
        // case the user is put in a random camp.
        if (!UserJoinMap.ContainsKey(msg.userInfo.userId) && !GlobalConfig.IsDianZanRandomJoin())
        {
            return;
        }

        var campIndex = GetOrCreateUserCampIndexByUserId(msg.userInfo);

        BattleItemVertival cmp = GetCampCmpByIndex(campIndex);
        // The like count is capped at LikeMaxNum. The user's like score and the pool both grow by
        // addScore × num. UserInfoGame.GetScore later caps like score at 300, but the pool is not
        // capped.
        int num = Mathf.Min(GlobalConfig.LikeMaxNum, msg.num);
        cmp.OnDianZan(msg.userInfo, num);

        UserJoinMap.TryGetValue(msg.userInfo.userId, out var userInfoGame);
        
        GiftCfgInfo cfg = GlobalConfig.SkillCfgMap[SkillEnum.Skill_DianZan];
        userInfoGame.userInfo = msg.userInfo;
        userInfoGame.dianZhanScore += cfg.addScore * num;
        cmp.OnUserUpdateScore(userInfoGame);

        UpdateScorePool(ScorePool + cfg.addScore * num);
    }

    /// <summary>
    /// An exact camp number or name joins the user first. Then, if HasJoinJey reports a join key,
    /// its text is parsed for a join. Otherwise the message counts as 2 likes, even when the first
    /// check has just joined the user.
    /// </summary>
    void OnChatMsg(object payload)
    {
        ChatMsg msg = (ChatMsg)payload;
        int joinIndex = ParseUserJoin(msg.content);
        if (joinIndex >= 0)
        {
            OnUserJoin(msg.userInfo, joinIndex);
        }

        var tuple = GlobalConfig.HasJoinJey(msg.content);
        if (tuple.Item1)
        {
            joinIndex = ParseUserJoin(tuple.Item2);
            if (joinIndex >= 0)
            {
                OnUserJoin(msg.userInfo, joinIndex);
                return;
            }
        }
        else
        {
            LikeMsg like = new LikeMsg()
            {
                userInfo = msg.userInfo,
                num = 2
            };
            OnLikeMsg(like);
        }
    }

    void OnGiftMsg(object payload)
    {
        GiftMsg msg = (GiftMsg)payload;
        // A gift always places the sender in a camp, using a random camp for a new user. Gift
        // score goes into addGiftScore without a cap and into the pool.
        var campIndex = GetOrCreateUserCampIndexByUserId(msg.userInfo);

        BattleItemVertival cmp = GetCampCmpByIndex(campIndex);
        UserJoinMap.TryGetValue(msg.userInfo.userId, out var userInfo);

        GiftCfgInfo cfg = GlobalConfig.SkillCfgMap[(SkillEnum)msg.giftId];
        userInfo.userInfo = msg.userInfo;
        userInfo.addGiftScore += cfg.addScore * msg.giftNum;

        cmp.OnUserSendGift(msg.userInfo, (SkillEnum)msg.giftId, msg.giftNum);
        cmp.OnUserUpdateScore(userInfo);

        UpdateScorePool(ScorePool + cfg.addScore * msg.giftNum);

        GlobalConfig.AllGiftAudioPlayer?.Play("AllGift", 1);

        switch (msg.giftId)
        {
            // Gifts 101, 103, 105 and 107 apply a skill to the sender's own camp. Gift 102 fires
            // Skill2_DaoDanNum missiles, each at a score-weighted pick among the top
            // Skill2_ChoseTopN other camps. Gift 104 hits the highest-scoring other camp. Any
            // other id only adds score.
            case 101:
                cmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_1, msg.giftNum);
                break;
            case 102:
                var selfCamp = GetSelfCampCmp(campIndex);
                for (int i = 0; i < GlobalConfig.Skill2_DaoDanNum; i++)
                {
                    var targetCmp =
                        GetTopNScroeCampCmpAndSelect(GlobalConfig.Skill2_ChoseTopN, campIndex);
                    targetCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_2, msg.giftNum);
                    selfCamp.SetDaoDan(DaoDanPool, targetCmp, msg.giftNum);
                }

                break;
            case 103:
                cmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_3, msg.giftNum);

                break;
            case 104:
                var maxScoreCmp = GetCampCmpScoreMax(campIndex);
                maxScoreCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_4, msg.giftNum);
                break;
            case 105:
                cmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_5, msg.giftNum);
                break;
            case 107:
                cmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_6, msg.giftNum);
                break;
        }

        GiftTipsMgrCmp.OnGift(msg.userInfo, msg.giftId, msg.giftNum, campIndex, cmp.ItemName);
    }

    /// <summary>
    /// Keeps the milestones above 15% and up to 200% of the leader's score. For example, a max of
    /// 1000 keeps 151–2000. A kept milestone of 500 is placed at y = -310 + 0.5 × 760 = 70.
    /// </summary>
    private void UpdateNumProgress()
    {
        float maxScore = GetMaxScore();
        List<int> progressList = new List<int>();
        for (int i = 0; i < GlobalConfig.ProgressNums.Length; i++)
        {
            if (GlobalConfig.ProgressNums[i] > (int)(maxScore * 0.15) &&
                GlobalConfig.ProgressNums[i] <= (int)(maxScore * 2))
            {
                progressList.Add(GlobalConfig.ProgressNums[i]);

                // Collection stops once there is one more milestone than there are markers; only
                // the first NumProgressList.Length are shown.
                if (progressList.Count > NumProgressList.Length)
                {
                    break;
                }
            }
        }


        for (int i = 0; i < NumProgressList.Length; i++)
        {
            if (progressList.Count <= i)
            {
                NumProgressList[i].SetActive(false);
            }
            else
            {
                NumProgressList[i].SetActive(true);
                int num = progressList[i];
                GameObject progress = NumProgressList[i];
                progress.GetComponent<NumProgress>().SetNum(num);
                float locationY = -310f + num / maxScore * 760f;
                progress.transform.localPosition =
                    new Vector3(progress.transform.localPosition.x, locationY, 0);
            }
        }
        
    }

    DG.Tweening.Tweener shakeTween;

    /// <summary>
    /// Calls made while a shake is still playing are ignored, so hits don't stack. The arguments
    /// are duration 1, strength 10, vibrato 10, randomness 90, no snapping and fade out.
    /// </summary>
    public void ShakeScreen()
    {
        if (shakeTween != null && shakeTween.IsPlaying())
        {
            return;
        }

        shakeTween = ShakeGo.transform.DOShakePosition(ShakeDuration, ShakeStrength, 10, 90, false, true);
    }

    /// <summary>
    /// Trophy count rounds up per 10,000. For example, 25,000 gives 3 and 0 gives 0.
    /// </summary>
    private void UpdateScorePool(long score)
    {
        ScorePool = score;
        TextScorePoll.text = MyTools.NumToFormatString(ScorePool, 2);
        TextJiangBei.text = $"{Mathf.CeilToInt(ScorePool / 10000.0f)}";
    }

    /// <summary>
    /// Rank 0 sits at x = -340 and each later rank sits 80 further right. For example, rank 5 is at
    /// 60.
    /// </summary>
    private float GetXByRankIndex(int index)
    {
        return -340 + 80 * index;
    }

    public BattleItemVertival GetSelfCampCmp(int campIndex)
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
    /// Passes the candidates' scores as weights to the random pick, so a higher-scoring camp is
    /// more likely to be chosen.
    /// </summary>
    BattleItemVertival GetTopNScroeCampCmpAndSelect(int n, int excludeCampIndex = -1)
    {
        var cmpList = GetTopNScroeCampCmp(n, excludeCampIndex);
        List<float> scores = new List<float>();
        for (int i = 0; i < cmpList.Count; i++)
        {
            scores.Add(cmpList[i].GetScore());
        }

        var index = MyTools.GetRandomIndexByWeightByFloat(scores);
        return cmpList[index];
    }

    /// <summary>
    /// Fills up to n slots, then adds any camp that beats a held score, re-sorts and drops the
    /// lowest. For example, with n = 2 and scores 5, 9, 7, the slots go from [5, 9] to [9, 7, 5] to
    /// [9, 7]. Fewer eligible camps than n returns all of them, sorted descending.
    /// </summary>
    public List<BattleItemVertival> GetTopNScroeCampCmp(int n, int excludeCampIndex = -1)
    {
        List<BattleItemVertival> select = new List<BattleItemVertival>();
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampList[i].Index == excludeCampIndex)
            {
                continue;
            }

            if (select.Count < n)
            {
                select.Add(CampList[i]);
            }
            else
            {
                for (int j = 0; j < n; j++)
                {
                    if (select[j].GetScore() < CampList[i].GetScore())
                    {
                        select.Add(CampList[i]);
                        select.Sort(delegate(BattleItemVertival a, BattleItemVertival b)
                        {
                            return b.GetScore().CompareTo(a.GetScore());
                        });
                        select.RemoveAt(select.Count - 1);
                        break;
                    }
                }
            }
        }

        select.Sort(delegate(BattleItemVertival a, BattleItemVertival b) { return b.GetScore().CompareTo(a.GetScore()); });
        return select;
    }

    /// <summary>
    /// Returns the column with the highest GetSuDu(false) and that value. With no eligible column
    /// it returns null and float.MinValue, which UpdateBg's lower bound turns into 300.
    /// </summary>
    private (BattleItemVertival,float) GetCampCmpSuDuMax(int excludeCampIndex = -1)
    {
        float maxScore = float.MinValue;
        BattleItemVertival cmp = null;
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampList[i].Index == excludeCampIndex)
            {
                continue;
            }

            var score = CampList[i].GetSuDu(false);
            if (score > maxScore)
            {
                maxScore = score;
                cmp = CampList[i];
            }
        }

        return (cmp,maxScore);
    }

    /// <summary>
    /// A strict comparison keeps the first column seen among equal scores. It returns null when no
    /// column is eligible.
    /// </summary>
    private BattleItemVertival GetCampCmpScoreMax(int excludeCampIndex = -1)
    {
        BattleItemVertival cmp = null;
        float maxScore = float.MinValue;
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex >= 0 && CampList[i].Index == excludeCampIndex)
            {
                continue;
            }

            if (CampList[i].GetScore() > maxScore)
            {
                maxScore = CampList[i].GetScore();
                cmp = CampList[i];
            }
        }

        return cmp;
    }

    /// <summary>
    /// Picks uniformly among the first 20 ranked columns, excluding the given camp.
    /// </summary>
    private BattleItemVertival CampRandomGetDaoDan(int excludeCampIndex = -1)
    {
        List<BattleItemVertival> select = new List<BattleItemVertival>();
        for (int i = 0; i < CampList.Count; i++)
        {
            if (i >= 20)
            {
                break;
            }

            if (excludeCampIndex >= 0 && CampList[i].Index == excludeCampIndex)
            {
                continue;
            }

            select.Add(CampList[i]);
        }

        return select[UnityEngine.Random.Range(0, select.Count)];
    }

    private float GetMaxScore()
    {
        return GetCampCmpScoreMax().GetScore();
    }

    /// <summary>
    /// Returns a new empty record when no member of the camp scores above 0. Among equal top
    /// scores, the first one in dictionary order is kept.
    /// </summary>
    UserInfoGame GetCampMaxScoreUser(int campIndex)
    {
        UserInfoGame userInfo = new UserInfoGame();

        int maxScore = 0;
        foreach (var each in UserJoinMap)
        {
            var curScore = each.Value.GetScore();

            if (each.Value.campIndex == campIndex)
            {
                if (curScore > maxScore)
                {
                    userInfo = each.Value;
                    maxScore = curScore;
                }
            }
        }

        return userInfo;
    }

    /// <summary>
    /// Moves at most one queued join per frame into the first free slot and marks that slot as
    /// taken.
    /// </summary>
    private void ShowJoinTip()
    {
        if (FightModel.Instance.JoinPlay.Count > 0)
        {
            for (int index = 0; index < FightModel.Instance.isJoinList.Count; index++)
            {
                if (!FightModel.Instance.isJoinList[index])
                {
                    JoinInfo joinInfo = FightModel.Instance.JoinPlay.Dequeue();
                    FightModel.Instance.isJoinList[index] = true;
                    joinItem.SetData(index, joinInfo);
                    break;
                }
            }
        }
    }
}
