/*
 * Runs one round of a camp-versus-camp battle. It builds one BattleItem per configured camp and
 * turns incoming like, chat and gift events into camp membership and score. While a round runs,
 * each frame counts down, resizes and reorders the camp bars, and places the number markers. A
 * round starts only when the server answers "rs_start_battle" with a round Id, either from the
 * start button or after the automatic countdown. At time-up the event handlers are unregistered
 * and the end tips are given SettleBattle. The settle reply, a send error or exhausted retries all
 * end in AfterSettle, which lets through only the first result for the current Id.
 */
using RaldeNix;
using RaldeNix.Extensions;
using DG.Tweening;
using Localization;
using LitJson;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Battle : MonoBehaviour
{
    /// <summary>
    /// 阵营预制件
    /// </summary>
    public GameObject BattleItemPrefab;
    /// <summary>
    /// 阵营容器
    /// </summary>
    public GameObject BattleItemParent;
    /// <summary>
    /// 开始按钮
    /// </summary>
    public GameObject GameStartBtn;
    /// <summary>
    /// 数值指引 预计上5个
    /// </summary>
    public GameObject[] NumProgressList;
    /// <summary>
    /// 剩余时间文本
    /// </summary>
    public Text RemainTimeText;
    /// <summary>
    /// 阵营描述文本
    /// </summary>
    public Text TextGameDesc;
    /// <summary>
    /// 奖池文本
    /// </summary>
    public Text TextScorePoll;
    public Text TextJiangBei;
    public Text TextStart;
    public Image ImageBg;

    public DaLaoPlayerMgr daLaoPlayerCmp;
    public GameEndTips GameEndTipsCmp;
    public GiftTipsMgr GiftTipsMgrCmp;
    public joinItem joinItem;

    public GameObject BattleRankPrefab;

    /// <summary>
    /// Keyed by the camp index given in InitBattelItem. Unlike CampList it is never reordered, so
    /// lookups by Index stay valid after sorting.
    /// </summary>
    private Dictionary<int, BattleItem> CampMap = new Dictionary<int, BattleItem>();
    /// <summary>
    /// Holds the same items as CampMap, but UpdateItemY re-sorts it every frame by score, so a
    /// position in this list is a rank, not a camp index.
    /// </summary>
    private List<BattleItem> CampList = new List<BattleItem>();
    /// <summary>
    /// Keyed by userId. OnUserJoin ignores ids already present, so each user belongs to one camp
    /// per round. InitBattleData replaces it with a new dictionary.
    /// </summary>
    private Dictionary<string, UserInfoGame> UserJoinMap = new Dictionary<string, UserInfoGame>();
    private ThemeCfg ThemeCfg;
    /// <summary>
    /// Gates the per-frame countdown and layout work. It is set true only in the start reply and
    /// false in OnGameEnd.
    /// </summary>
    private bool IsStart = false;
    /// <summary>
    /// Counts frames, not seconds. Init sets it to BattleSeconed * targetFrameRate, so 180 s at 30
    /// fps is 5400 frames, and one frame is subtracted per Update.
    /// </summary>
    private int RemainFrame = 0;
    /// <summary>
    /// Running total of the score added by likes and gifts. It is also sent as ScorePool in the
    /// settle request.
    /// </summary>
    private long ScorePool = 0;
    private bool IsAutoStart = false;
    /// <summary>
    /// Makes sure the double-score display is set up once per round. Init resets it.
    /// </summary>
    private bool PlayDouble = false;

    /// <summary>
    /// 0 means no round is waiting for settlement. AfterSettle sets it back to 0, and the retry
    /// coroutine and replies compare against it.
    /// </summary>
    private int Id = 0;//当前局ID
    /// <summary>
    /// The retry coroutine runs on CoroutineComp.Instance rather than on this component, so it must
    /// be stopped through that instance.
    /// </summary>
    private Coroutine m_Settle;
    private TweenMgr TweenMgr;
    
    void Awake()
    {
        GameEndTipsCmp.gameObject.SetActive(false);
        GlobalConfig.CountDownDouble = false;
        // Must be set before Init, because Init and the countdown turn seconds into frames with
        // Application.targetFrameRate.
        Application.targetFrameRate = 30;
        // Read before Init, because InitBattelItem builds the camps from ThemeCfg.OptList.
        ThemeCfg = GlobalConfig.ChoiceThemeCfg;
        TextGameDesc.text = ThemeCfg.GetGameDesc();
        MyTools.LoadImageDefined(ImageBg, GlobalConfig.SelectPath, GlobalConfig.ChoiceThemeIndex);
        Init();
    }

    void Start()
    {
        // Calls the same end-of-round hooks on both managers that UpdateRemainTime calls at
        // time-up.
        daLaoPlayerCmp.OnGameEnd();
        GiftTipsMgrCmp.OnGameEnd();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, even before a round starts, so that queued join banners still appear.
        UpdateWhenGameStart();
        if (IsAutoStart)
        {
            // Counts down in real seconds. The label shows the ceiling, so 2.3 s left shows 3.
            // OnGameStart fires on the frame the value crosses zero; after that the > 0 check
            // blocks further calls.
            if (autoStartRemain > 0)
            {
                autoStartRemain -= Time.deltaTime;
                TextStart.text = string.Format("{0} {1}", Mathf.Ceil(autoStartRemain), LangMng.GetData(Localization.Lang.Battle_Key02));
                if (autoStartRemain <= 0)
                {
                    OnGameStart();
                }
            }
        }
    }

    private void UpdateWhenGameStart()
    {
        ShowJoinTip();
        if (!IsStart)
        {
            return;
        }
        UpdateRemainTime();
        UpdateItemWidth();
        UpdateItemY();
        UpdateNumProgress();
    }

    private void UpdateRemainTime()
    {
        RemainFrame--;
        // Recomputed every frame and stored globally. It becomes true once the frames left fall to
        // CountDownDoubleTime seconds' worth, for example 10 s at 30 fps is 300 frames.
        GlobalConfig.CountDownDouble = RemainFrame <= GlobalConfig.CountDownDoubleTime * Application.targetFrameRate;
        //双倍
        if (GlobalConfig.CountDownDouble && !PlayDouble)
        {
            // Set first so that the skin, the activation and the endlessly looping pulse (-1
            // loops) are created only once. CleanupAllSequence at time-up ends the loop.
            PlayDouble = true;
            Double.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(LocalizationMng.currentLanguage);
            Double.SetActive(true);
            TweenMgr.NewSequence()
                .Append(Double.Find("Scale").DOScale(0.8f, 0.25f))
                .Append(Double.Find("Scale").DOScale(1.1f, 0.25f))
                .SetLoops(-1);
        }
        if (GlobalConfig.CountDownDouble && PlayDouble)
        {
            // Remaining seconds with two decimals, so 150 frames at 30 fps shows "5.00".
            float t = RemainFrame * 1f / Application.targetFrameRate;
            Double.Find("Scale/Time").GetComponent<Text>().text = t.ToString("F2");
        }
        // OnGameEnd sets IsStart false, so this block runs only once per round. The handlers are
        // unregistered first, so no score can change after time-up. Tweens stop and missiles go
        // back to the pool before the winner is read.
        if (RemainFrame <= 0)
        {
            GameEvent.EventCenter.UnRegister(GameEvent.EventIdType.OnLikeMsg, OnLikeMsg);
            GameEvent.EventCenter.UnRegister(GameEvent.EventIdType.OnChatMsg, OnChatMsg);
            GameEvent.EventCenter.UnRegister(GameEvent.EventIdType.OnGiftMsg, OnGiftMsg);

            TweenMgr.CleanupAllSequence();
            TweenMgr.SetStop(true);
            this.DaoDanPool.ResetObjectToPool();
            Double.SetActive(false);
            OnGameEnd();
            daLaoPlayerCmp.OnGameEnd();
            GiftTipsMgrCmp.OnGameEnd();
            // Ties keep the camp that comes first in CampList, which is the order from the last
            // UpdateItemY. If no member of that camp scored above 0, the user returned is an empty
            // UserInfoGame.
            BattleItem winCmp = GetCampCmpScoreMax();
            UserInfoGame MaxSocreUser = GetCampMaxScoreUser(winCmp.Index);
            GameEndTipsCmp.OnShow(MaxSocreUser, winCmp.ItemName, SettleBattle);
        }
        UpdateRemainTimeText();
    }

    private void SettleBattle()
    {
        // Captures the round Id so that the retries and the reply handling stay tied to this
        // round.
        int id = this.Id;
        SettleReq settleData = new SettleReq();
        settleData.Id = id;
        // Camps are sent 1-based: camp index 0 is sent as 1. The same applies to each user's Camp
        // below.
        settleData.WinCamp = this.GetCampCmpScoreMax().Index + 1;
        settleData.ScorePool = this.ScorePool;
        settleData.List = new List<SettleUserReq>();
        // Includes every joined user, including those with zero score.
        foreach (var entry in UserJoinMap)
        {
            UserInfoGame userInfoGame = entry.Value;
            SettleUserReq userdata = new SettleUserReq();
            userdata.UserId = userInfoGame.userInfo.userId;
            userdata.Nickname = userInfoGame.userInfo.nickname;
            userdata.AvatarUrl = userInfoGame.userInfo.avatarUrl;
            userdata.Camp = userInfoGame.campIndex + 1;
            userdata.Score = userInfoGame.GetScore();
            settleData.List.Add(userdata);
        }
        // Round-trips through a JSON string to turn the request object into a JsonData for
        // sending.
        JsonData jsonData = JsonMapper.ToObject(JsonMapper.ToJson(settleData));
        // The coroutine waits SettleWait before its first retry, while this first send goes out at
        // once.
        m_Settle = CoroutineComp.Instance.StartCoroutine(ReconnectHandler(id, jsonData));
        DoSettle(id, jsonData);
    }

    /// <summary>
    /// Example with SettleWait 5 and SettleTimes 3: sends go out at 0 s (from SettleBattle), 5, 10
    /// and 15 s. At 20 s retry is 3, so the warning logs (3+1)*5 = 20 s and AfterSettle receives an
    /// empty list. AfterSettle then clears Id and stops this coroutine. Any earlier accepted reply
    /// also stops it through AfterSettle.
    /// </summary>
    private IEnumerator ReconnectHandler(int id, JsonData data)
    {
        WaitForSeconds wait = new WaitForSeconds(GlobalConfig.SettleWait);
        int retry = 0;
        while (true)
        {
            yield return wait;
            //超过当前局已处理
            if (Id != id)
            {
                // Once the round Id has changed, this loop ends and sends nothing more.
                yield break;
            }
            //未超过配置次数重新请求
            if (retry < GlobalConfig.SettleTimes)
            {
                DoSettle(id, data);
                retry++;
                Debug.Log($"重试 {retry}");
            }
            else
            {
                MyDebug.LogWarning($"{id} {(retry + 1) * GlobalConfig.SettleWait}秒未结算,已重试{retry}次 弹空白窗");
                JsonData list = new JsonData();
                list.SetJsonType(JsonType.Array);
                AfterSettle(id, list);
            }
        }
    }

    private void DoSettle(int id, JsonData data)
    {
        WebSocketService.SendCToSMsg(
            //结算事件
            "rs_settle_battle", 
            data, 
            //成功回调
            (reply) => {
                Singleton<FightModel>.Instance.IsShowOffice = true;
                JsonData jd_data = (JsonData)reply;
                // Uses the Id from the reply rather than the captured one, so a reply for an older
                // round fails the Id check in AfterSettle.
                int replyId = jd_data.TryGetInt("Id", 0);
                JsonData emptyList = new JsonData();
                emptyList.SetJsonType(JsonType.Object);
                // A missing "List" falls back to an empty object with Count 0, which gives an
                // empty rank list.
                JsonData dataList = jd_data.TryGetObject("List", emptyList);
                // Overwrites the global pool from the reply. InitBattleData shows this value the
                // next time Init runs.
                GlobalConfig.ScorePool = jd_data.TryGetInt("ScorePool", 0);

                JsonData rankList = new JsonData();
                rankList.SetJsonType(JsonType.Array);
                // Rank is the position in the server's list plus one, so the server's order
                // decides the ranking.
                for (int i = 0; i < dataList.Count; i++)
                {
                    JsonData j_d_user = dataList[i];
                    string UserId = j_d_user.TryGetString("UserId", "");
                    UserInfoGame userInfoGame;
                    // The nickname and avatar come from the local join data for that UserId, not
                    // from the reply.
                    UserJoinMap.TryGetValue(UserId, out userInfoGame);
                    JsonData jd_one_user = new JsonData();
                    jd_one_user.SetJsonType(JsonType.Object);
                    jd_one_user["Nickname"] = userInfoGame.userInfo.nickname;
                    jd_one_user["AvatarUrl"] = userInfoGame.userInfo.avatarUrl;

                    jd_one_user["Rank"] = i + 1;
                    jd_one_user["Value"] = j_d_user.TryGetInt("Score", 0);
                    jd_one_user["Trophy"] = j_d_user.TryGetInt("Trophy", 0);
                    jd_one_user["ScoreRank"] = j_d_user.TryGetInt("ScoreRank", 0);
                    jd_one_user["ScoreSubRank"] = j_d_user.TryGetInt("ScoreSubRank", 0);
                    rankList.Add(jd_one_user);
                }
                AfterSettle(replyId, rankList);
                return;
            },
            (error) => {
                // On error the captured id and an empty array are used, so a failed send still
                // closes the round and shows an empty rank panel.
                MyDebug.LogWarning($"{id} 结算报错");
                JsonData list = new JsonData();
                list.SetJsonType(JsonType.Array);
                AfterSettle(id, list);
                return;
            }
            );
    }

    /// <summary>
    /// Only the first result for the current round counts. Id is reset to 0, so later replies and
    /// retries for it are ignored, and the retry coroutine is stopped. The rank panel then shows
    /// the list, which is empty when the settle failed.
    /// </summary>
    private void AfterSettle(int id, JsonData list)
    {
        if (Id <= 0 || Id != id)
        {
            return;
        }
        Id = 0;
        if(m_Settle != null)
        {
            CoroutineComp.Instance.StopCoroutine(m_Settle);
            m_Settle = null;
        }
        // The rank panel is created under this component and given a reference to it.
        GameObject obj = Instantiate(BattleRankPrefab);
        obj.transform.SetParent(transform);
        obj.transform.ResetAll();
        obj.GetComponent<CmpRankBattle>().Init(list, this, null);
    }

    private void UpdateRemainTimeText()
    {
        // Integer division truncates, so 5399 frames at 30 fps is 179 s and shows "02:59".
        int time = RemainFrame / Application.targetFrameRate;
        int minutes = time / 60;
        int seconds = time % 60;
        RemainTimeText.text = string.Format("{0}{1}:{2}{3}", minutes < 10 ? "0" : "", minutes, seconds < 10 ? "0" : "", seconds);
    }

    /// <summary>
    /// Nothing changes locally until the server replies. Hiding the button, setting Id and IsStart,
    /// and starting the camps all happen inside the reply.
    /// </summary>
    public void OnGameStart()
    {
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        WebSocketService.SendCToSMsg(
            //启动新局
            "rs_start_battle",
            data,
            //成功回调
            (result) => {
                JsonData js = (JsonData)result;
                this.Id = js.GetInt("Id");

                GameStartBtn.SetActive(false);
                IsStart = true;
                for (int i = 0; i < CampList.Count; i++)
                {
                    CampList[i].OnGameStart();
                }
                return;
            }
            );
    }

    private void OnGameEnd()
    {
        IsStart = false;
        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].OnGameEnd();
        }
        // Resets gift state in FightModel, the same call Init makes.
        Singleton<FightModel>.Instance.initGift();
    }


    /// <summary>
    /// Set at construction and again in every Init.
    /// </summary>
    private float autoStartRemain = GlobalConfig.AutoStartSecond;



    /// <summary>
    /// Resets all per-round state. Awake calls it with autoStart false. TweenMgr must exist before
    /// InitBattelItem, because each BattleItem receives it. ShakeTween is created here so that
    /// ShakeScreen's IsPlaying check always has a sequence. The handlers are registered last, once
    /// camps and UserJoinMap are ready, and time-up unregisters them, so each Init pairs with one
    /// round.
    /// </summary>
    public void Init(bool autoStart = false)
    {
        IsAutoStart = autoStart;
        autoStartRemain = GlobalConfig.AutoStartSecond;
        BattleMaxScore = 0;
        PlayDouble = false;
        // With autoStart true the label is left to the countdown in Update.
        if (!autoStart)
        {
            TextStart.text = LangMng.GetData(Localization.Lang.Battle_Key02);
        }

        TweenMgr = new TweenMgr();
        ShakeTween = TweenMgr.NewSequence();

        MyTools.FnClearHead();
        GlobalConfig.BattlePanel = this;
        GameStartBtn.SetActive(true);
        RemainFrame = GlobalConfig.BattleSeconed * Application.targetFrameRate;
        Singleton<FightModel>.Instance.initGift();
        InitBattelItem();
        InitBattleData();
        GameEvent.EventCenter.Register(GameEvent.EventIdType.OnLikeMsg, OnLikeMsg);
        GameEvent.EventCenter.Register(GameEvent.EventIdType.OnChatMsg, OnChatMsg);
        GameEvent.EventCenter.Register(GameEvent.EventIdType.OnGiftMsg, OnGiftMsg);
    }

    private void InitBattelItem()
    {
        // Both collections and the old camp objects are cleared, so repeated Init calls don't
        // stack camps.
        CampList.Clear();
        CampMap.Clear();
        MyTools.DestroyAllChildren(BattleItemParent.transform);
        for (int i = 0; i < ThemeCfg.OptList.Count; i++)
        {
            // Camps are created in OptList order up to the first blank entry. Entries after a
            // blank are never used.
            if (string.IsNullOrWhiteSpace(ThemeCfg.OptList[i]))
            {
                break;
            }
            GameObject obj = Instantiate(BattleItemPrefab);
            obj.transform.SetParent(BattleItemParent.transform);
            obj.transform.ResetAll();
            BattleItem cmp = obj.GetComponent<BattleItem>();
            // Starts in index order, so camp 0 sits at y 550 and camp 1 at 490, until UpdateItemY
            // reorders them.
            obj.transform.localPosition = new Vector3(0, GetYByRankIndex(i), 0);
            cmp.Init(i, ThemeCfg.GetCampName(i), TweenMgr, this);
            this.CampList.Add(cmp);
            this.CampMap.Add(i, cmp);
            // Only the first MaxShowCampNum camps show their point.
            cmp.SetShowPoint(i < GlobalConfig.MaxShowCampNum);
        }
    }

    private void InitBattleData()
    {
        UpdateScorePool(GlobalConfig.ScorePool);
        this.UpdateRemainTimeText();
        UserJoinMap = new Dictionary<string, UserInfoGame>();
    }

    /// <summary>
    /// Returns null for an index with no camp.
    /// </summary>
    public BattleItem GetCampCmpByIndex(int index)
    {
        BattleItem res;
        this.CampMap.TryGetValue(index, out res);
        return res;
    }

    public void UpdateItemWidth()
    {
        float maxScore = GetMaxScore();
        for (int i = 0; i < CampList.Count; i++)
        {
            // Width is a fraction of the leading camp's score. A camp with 300 against a leader
            // with 1200 gets 0.25, and the leader gets 1.
            CampList[i].SetTargetBarWidth(CampList[i].GetScore() / maxScore);
        }
    }

    private void UpdateItemY()
    {
        // Camps are sorted by score, highest first. Scores within 0.1 of each other count as tied,
        // and the lower Index goes first.
        this.CampList.Sort((a, b) => {
            return Mathf.Abs(a.GetScore() - b.GetScore()) < 0.1 ? a.Index.CompareTo(b.Index) : (a.GetScore() < b.GetScore() ? 1 : -1);
        });
        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].SetTargetY(GetYByRankIndex(i));
            // Setting each camp to sibling 0 in rank order leaves the top-ranked camp as the last
            // sibling, so it is drawn above the others.
            CampList[i].transform.SetSiblingIndex(0);
            CampList[i].SetShowPoint(i < GlobalConfig.MaxShowCampNum);
        }
    }

    /// <summary>
    /// Matches either the 1-based number text or the camp name, so "2" and camp 1's name both give
    /// 1. Anything else gives -1. The loop covers all of OptList, and OnUserJoin's range check
    /// rejects indexes beyond the camps that were created.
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


    private void OnUserJoin(UserInfoBase userInfo, int index)
    {
        // The first join wins. Repeat joins and out-of-range indexes are ignored without effect.
        if (this.UserJoinMap.ContainsKey(userInfo.userId))
        {
            return;
        }
        if (index < 0 || index >= CampList.Count)
        {
            return;
        }
        this.daLaoPlayerCmp.OnUserJoin(userInfo, false);
        this.UserJoinMap.Add(userInfo.userId, new UserInfoGame
        {
            userInfo = userInfo,
            campIndex = index
        });
        BattleItem cmp = GetCampCmpByIndex(index);
        cmp.OnUserJoin(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        Singleton<FightModel>.Instance.PlayJoin(new JoinInfo(userInfo.nickname, userInfo.avatarUrl, index,cmp.ItemName));
    }

    private int GetOrCreateUserCampIndexByUserId(UserInfoBase userInfo)
    {
        UserInfoGame userInfoGame;
        if (this.UserJoinMap.ContainsKey(userInfo.userId))
        {
            this.UserJoinMap.TryGetValue(userInfo.userId, out userInfoGame);
            return userInfoGame.campIndex;
        }

        // Users who act without joining are put in a random camp. The int Random.Range excludes
        // its upper bound, so the result is 0 to Count-1.
        int index = UnityEngine.Random.Range(0, CampList.Count);
        OnUserJoin(userInfo, index);
        return index;
    }

    private void OnLikeMsg(object payload)
    {
        LikeMsg msg = (LikeMsg)payload;
        // Unknown users are auto-joined only when IsDianZanRandomJoin allows it. Otherwise their
        // likes are dropped.
        if (!this.UserJoinMap.ContainsKey(msg.userInfo.userId))
        {
            if (!GlobalConfig.IsDianZanRandomJoin())
            {
                return;
            }
        }
        int campIndex = GetOrCreateUserCampIndexByUserId(msg.userInfo);
        BattleItem belongCmp = GetCampCmpByIndex(campIndex);
        // Caps the likes counted per message. With LikeMaxNum 10, 25 likes count as 10.
        int addZanNum = Mathf.Min(GlobalConfig.LikeMaxNum, msg.num);
        belongCmp.OnDianZan(msg.userInfo, addZanNum);
        UserInfoGame userInfoGame;
        UserJoinMap.TryGetValue(msg.userInfo.userId, out userInfoGame);
        GiftCfgInfo cfgInfo = GlobalConfig.SkillCfgMap[SkillEnum.Skill_DianZan];
        userInfoGame.userInfo = msg.userInfo;
        // With addScore 5 and 10 counted likes, 50 is added to both the user's like score and the
        // pool.
        userInfoGame.dianZhanScore += (cfgInfo.addScore * addZanNum);
        belongCmp.OnUserUpdateScore(userInfoGame);
        UpdateScorePool(ScorePool + (cfgInfo.addScore * addZanNum));
    }

    private void OnChatMsg(object payload)
    {
        ChatMsg msg = (ChatMsg)payload;
        // A chat can join in two ways: by its whole text matching a camp, or by the part
        // HasJoinJey extracts. OnUserJoin ignores known users, so only the first join counts.
        int belongCampIndex = ParseUserJoin(msg.content);
        if (belongCampIndex >= 0)
        {
            OnUserJoin(msg.userInfo, belongCampIndex);
        }
        var (success, caseContent) = GlobalConfig.HasJoinJey(msg.content);
        if (success)
        {
            belongCampIndex = ParseUserJoin(caseContent);
            if (belongCampIndex >= 0)
            {
                OnUserJoin(msg.userInfo, belongCampIndex);
            }
        }
        else
        {
            // Any chat for which HasJoinJey reports no match is scored as 2 likes through
            // OnLikeMsg. This includes chats whose whole text already matched a camp above.
            LikeMsg likeMsg = new LikeMsg();
            likeMsg.userInfo = msg.userInfo;
            likeMsg.num = 2;
            OnLikeMsg(likeMsg);
        }
    }

    private void OnGiftMsg(object payload)
    {
        GiftMsg msg = (GiftMsg)payload;
        // Unlike likes, gifts always join an unknown sender to a random camp.
        int campIndex = GetOrCreateUserCampIndexByUserId(msg.userInfo);
        BattleItem belongCmp = GetCampCmpByIndex(campIndex);
        UserInfoGame userInfoGame;
        UserJoinMap.TryGetValue(msg.userInfo.userId, out userInfoGame);
        int giftId = msg.giftId;
        // The gift id is cast straight to SkillEnum to find its score config.
        GiftCfgInfo cfgInfo = GlobalConfig.SkillCfgMap[(SkillEnum)msg.giftId];
        userInfoGame.userInfo = msg.userInfo;
        userInfoGame.addGiftScore += (cfgInfo.addScore * msg.giftNum);
        belongCmp.OnUserSendGift(msg.userInfo, (SkillEnum)msg.giftId, msg.giftNum);
        belongCmp.OnUserUpdateScore(userInfoGame);
        UpdateScorePool(ScorePool + (cfgInfo.addScore * msg.giftNum));
        GlobalConfig.AllGiftAudioPlayer?.Play("AllGift", 1);
        // Ids 101, 103, 105 and 107 apply a skill to the sender's camp. 104 targets the leading
        // camp other than the sender's. 102 fires Skill2_DaoDanNum missiles from the sender's
        // camp, each at a camp drawn from the top N others. Any other id only adds score.
        switch (giftId)
        {
            case 101:
                belongCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_1, msg.giftNum);
                break;
            case 102:
                   BattleItem selfCamp = GetSelfCampCmp(campIndex);
                for(int i = 0; i < GlobalConfig.Skill2_DaoDanNum; i++)
                {
                   BattleItem targetCmp = GetTopNScroeCampCmpAndSelect(GlobalConfig.Skill2_ChoseTopN, campIndex);
                   targetCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_2, msg.giftNum);
                   selfCamp.SetDaoDan(this.DaoDanPool, targetCmp, msg.giftNum);
                }
                break;
            case 103:
                belongCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_3, msg.giftNum);
                break;
            case 104:
                BattleItem targetCmp4 = GetCampCmpScoreMax(campIndex);
                targetCmp4.OnUserSkill(msg.userInfo, SkillEnum.Skill_4, msg.giftNum);
                break;
            case 105:
                belongCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_5, msg.giftNum);
                break;
            case 107:
                belongCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_6, msg.giftNum);
                break;
        }
        this.GiftTipsMgrCmp.OnGift(msg.userInfo, msg.giftId, msg.giftNum, campIndex, belongCmp.ItemName);
    }

    private void UpdateNumProgress()
    {
        float maxScore = GetMaxScore();
        List<int> processNumList = new List<int>();
        for (int i = 0; i < GlobalConfig.ProgressNums.Length; i++)
        {
            // Keeps milestone numbers above 15% and up to 200% of the leading score. With a leader
            // at 1000 that is values over 150 and up to 2000.
            if (GlobalConfig.ProgressNums[i] > (int)(maxScore * 0.15) && GlobalConfig.ProgressNums[i] <= (int)(maxScore * 2))
            {
                processNumList.Add(GlobalConfig.ProgressNums[i]);
                if (processNumList.Count > NumProgressList.Length)
                {
                    break;
                }
            }
        }
        // Markers without a matching number are hidden.
        for (int i = 0; i < NumProgressList.Length; i++)
        {
            if (processNumList.Count <= i)
            {
                NumProgressList[i].SetActive(false);
            }
            else
            {
                NumProgressList[i].SetActive(true);
                int num = processNumList[i];
                GameObject item = NumProgressList[i];
                item.GetComponent<NumProgress>().SetNum(num);
                // Maps 0..maxScore onto x from -300 to 310, so 500 out of 1000 lands at -300 + 305
                // = 5.
                float x = -300 + num * 1.0f / maxScore * 610;
                item.transform.localPosition = new Vector3(x, item.transform.localPosition.y, 0);
            }
        }
    }

    /// <summary>
    /// 震动时长
    /// </summary>
    private const float ShakeDuration = 1f;
    /// <summary>
    /// 震动力度
    /// </summary>
    private const float ShakeStrength = 10;

    public GameObject ShakeGo;
    public ShootPool DaoDanPool;
    public GameObject Double;

    private Sequence ShakeTween;


    private float BattleMaxScore;//最近的最大进度

    public void ShakeScreen()
    {
        // Ignores shake requests while a shake is playing, so shakes don't stack.
        if (ShakeTween.IsPlaying())
        {
            return;
        }
        ShakeTween = TweenMgr.NewSequence();
        // A 1 s shake at strength 10 with DOTween's vibrato 10 and randomness 90, no snapping,
        // fading out.
        ShakeTween.Append(ShakeGo.transform.DOShakePosition(ShakeDuration, ShakeStrength, 10, 90, false, true));
    }

    private void UpdateScorePool(long score)
    {
        ScorePool = score;
        TextScorePoll.text = MyTools.NumToFormatString(ScorePool, 2);
        // Shows the pool in units of 10000, rounded up. 25000 shows 3, 1 shows 1 and 0 shows 0.
        TextJiangBei.text = string.Format("{0}", Mathf.CeilToInt(ScorePool / 10000f));
    }

    //返回Y坐标
    private float GetYByRankIndex(int index)
    {
        // Rank 0 sits at y 550 and each following rank is 60 lower, so rank 3 is at 370.
        return 550 - index * 60;
    }

    //获取速度最大的阵营
    private BattleItem GetCampCmpSuDuMax(int excludeCampIndex = -1)
    {
        // An excludeCampIndex below 0 excludes nothing. The strict > keeps the first camp on a
        // tie, and the result is null if every camp is excluded.
        float maxSudu = float.MinValue;
        BattleItem maxCmp = null;
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex < 0 || CampList[i].Index != excludeCampIndex)
            {
                float sudu = CampList[i].GetSuDu();
                if (sudu > maxSudu)
                {
                    maxSudu = sudu;
                    maxCmp = CampList[i];
                }
            }
        }
        return maxCmp;
    }

    public BattleItem GetSelfCampCmp(int campIndex)
    {
        // Linear search by Index over CampList. It returns the same item a CampMap lookup would.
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
    /// Takes the first n eligible camps. After that, each later camp that beats any entry is added,
    /// the list is sorted high to low, and the lowest entry is dropped. The result is sorted high
    /// to low and has fewer than n entries if fewer camps qualify.
    /// </summary>
    public List<BattleItem> GetTopNScroeCampCmp(int n, int excludeCampIndex = -1)
    {
        List<BattleItem> topntmp = new List<BattleItem>();
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex < 0 || CampList[i].Index != excludeCampIndex)
            {
                if (topntmp.Count < n)
                {
                    topntmp.Add(CampList[i]);
                }
                else
                {
                    for (int j = 0; j < topntmp.Count; j++)
                    {
                        if (topntmp[j].GetScore() < CampList[i].GetScore())
                        {
                            topntmp.Add(CampList[i]);
                            topntmp.Sort((BattleItem a, BattleItem b) =>
                            {
                                return b.GetScore().CompareTo(a.GetScore());
                            });
                            topntmp.RemoveAt(topntmp.Count - 1);
                            break;
                        }

                    }
                }
            }
        }
        topntmp.Sort((BattleItem a, BattleItem b) =>
        {
            return b.GetScore().CompareTo(a.GetScore());
        });
        return topntmp;
    }

    //获取进度前N阵营并随机权重位置
    private BattleItem GetTopNScroeCampCmpAndSelect(int n, int excludeCampIndex = -1)
    {
        List<BattleItem> topnCmDatas = GetTopNScroeCampCmp(n, excludeCampIndex);
        List<float> weights = new List<float>();
        for (int i = 0; i < topnCmDatas.Count; i++)
        {
            // Each camp's weight is its score, passed to MyTools.GetRandomIndexByWeightByFloat.
            weights.Add(topnCmDatas[i].GetScore());
        }
        int index = MyTools.GetRandomIndexByWeightByFloat(weights);
        return topnCmDatas[index];
    }

    //获取进度最大的阵营
    private BattleItem GetCampCmpScoreMax(int excludeCampIndex = -1)
    {
        // Scans CampList in its current ranked order and keeps the first camp with the highest
        // score. Returns null if no camp qualifies.
        BattleItem maxCmp = null;
        float maxScore = float.MinValue;
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex < 0 || CampList[i].Index != excludeCampIndex)
            {
                if (CampList[i].GetScore() > maxScore)
                {
                    maxScore = CampList[i].GetScore();
                    maxCmp = CampList[i];
                }
            }
        }
        return maxCmp;
    }

    //全员阵营随机导弹
    private BattleItem CampRandomGetDaoDan(int excludeCampIndex = -1)
    {
        List<BattleItem> candidates = new List<BattleItem>();
        for (int i = 0; i < CampList.Count; i++)
        {
            // Only the first 20 positions of CampList, which is the current ranking, are
            // candidates. One of them is picked uniformly.
            if(i >= 20)
            {
                break;
            }
            if (excludeCampIndex < 0 || CampList[i].Index != excludeCampIndex)
            {
                candidates.Add(CampList[i]);
            }
        }

        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    //返回目前进度最大值
    private float GetMaxScore()
    {
        // Reads the score of the same camp GetCampCmpScoreMax picks.
        return GetCampCmpScoreMax().GetScore();
    }

    //获得阵营进度最高玩家ID
    private UserInfoGame GetCampMaxScoreUser(int campIndex)
    {
        UserInfoGame userInfoGame = new UserInfoGame();
        // Starts at 0, so only members with a positive score can be returned. Otherwise the result
        // is the new empty UserInfoGame. The strict > keeps the first one found in dictionary
        // order on a tie.
        int maxScore = 0;
        foreach (var entry in UserJoinMap)
        {
            int score = entry.Value.GetScore();
            if (entry.Value.campIndex == campIndex && score > maxScore)
            {
                userInfoGame = entry.Value;
                maxScore = score;
            }
        }
        return userInfoGame;
    }

    private void ShowJoinTip() 
    {
        // Moves at most one queued join per frame into the first free slot and marks that slot
        // busy. If every slot is busy, the queue waits.
        if(Singleton<FightModel>.Instance.JoinPlay.Count > 0) 
        {
            for(int i = 0; i < Singleton<FightModel>.Instance.isJoinList.Count; i++) 
            {
                if(!Singleton<FightModel>.Instance.isJoinList[i])
                {
                    JoinInfo thisinfo = Singleton<FightModel>.Instance.JoinPlay.Dequeue();
                    Singleton<FightModel>.Instance.isJoinList[i] = true;
                    this.joinItem.SetData(i, thisinfo);
                    return;
                }
            }
        }
    }
}
