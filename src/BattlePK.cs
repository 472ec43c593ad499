/*
 * Runs a live multi-camp PK battle screen. Audience likes, chats, gifts and room updates come in
 * through EventCenter and are routed to per-camp BattleItemPK components. Each frame, while the
 * round runs, the camps are sorted by score, their bars are scaled against the leader, and
 * threshold markers and the countdown are refreshed. When the server countdown reaches zero, the
 * live handlers are dropped and settlement is polled over WebSocket until an end message arrives.
 * That message shows the best contributor and then a rank panel. Init must build the camps before
 * replaying saved room data and before registering handlers, because every handler looks camps up
 * by index.
 */
using RaldeNix;
using RaldeNix.Extensions;
using DG.Tweening;
using GameEvent;
using LitJson;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattlePK : MonoBehaviour
{
    public GameObject BattleItemPrefab;

    public GameObject BattleItemParent;

    public GameObject GameStartBtn;

    public GameObject[] NumProgressList;

    public Text RemainTimeText;
    public Text TextGameDesc;
    public Text TextScorePoll;
    public Text TextJiangBei;
    public Text TextStart;

    public Image ImageBg;


    /// <summary>
    /// Keyed by the camp's position in the room config. The key matches the Index passed to
    /// BattleItemPK.Init and the camp numbers in network messages.
    /// </summary>
    private Dictionary<int, BattleItemPK> CampMap = new Dictionary<int, BattleItemPK>();
    /// <summary>
    /// Re-sorted by score every frame in UpdateItemY, so a position in this list is a rank, not a
    /// camp index.
    /// </summary>
    private List<BattleItemPK> CampList = new List<BattleItemPK>();

    /// <summary>
    /// userId to joined camp. Only the first camp a user joins is recorded; later messages never
    /// move them.
    /// </summary>
    private Dictionary<string, UserInfoGame> UserJoinMap = new Dictionary<string, UserInfoGame>();

    /// <summary>
    /// Whole seconds left as reported by OnRoomMsg. It is never decremented locally, so the round
    /// ends only when the server reports zero or less.
    /// </summary>
    private int RemainSecond = 10;
    private bool IsStart;
    /// <summary>
    /// Frame countdown used only for the two-decimal double-time display. It is reset on each room
    /// message and lowered by one every frame.
    /// </summary>
    private int RemainFrame;

    public DaLaoPlayerMgr daLaoPlayerCmp;
    public GameEndTips GameEndTipsCmp;
    public GiftTipsMgr GiftTipsMgrCmp;

    public joinItem joinItem;

    public GameObject BattleRankPrefab;

    private const float ShakeDuration = 1f;
    private const float ShakeStrength = 10f;

    public GameObject ShakeGo;

    public ShootPool DaoDanPool;

    private TweenMgr TweenMgr;

    /// <summary>
    /// Caps the frame rate at 30 so the frame countdown maps to seconds. It then loads the theme
    /// background and description, falling back to the theme's default text when the room config
    /// has none. Init and OnGameStart run here, so the round is live before Start.
    /// </summary>
    private void Awake()
    {
        //帧率控制30
        Application.targetFrameRate = 30;

        string bgPath = PlayerPrefs.GetString(string.Format("ThemeBg{0}", GlobalConfig.ChoiceThemeIndex), GlobalConfig.ChoiceThemeIndex.ToString());
        MyTools.LoadImageDefined(ImageBg, bgPath, GlobalConfig.ChoiceThemeIndex);

        GlobalConfig.CountDownDouble = false;

        var gameDesc = GlobalConfig.PKRoom.Config.Desc;
        if (string.IsNullOrEmpty(gameDesc)) gameDesc = AllThemeConfig.ThemeCfgList[GlobalConfig.PKRoom.Theme].GetGameDesc();
        TextGameDesc.text = gameDesc;

        Init();

        OnGameStart();
    }

    private void Start()
    {
        // Start runs after Awake's Init, so this hides the double-time widget and end tips left
        // from the prefab state before the first Update.
        PlayDouble = false;
        Double.SetActive(false);

        GameEndTipsCmp.gameObject.SetActive(false);

        daLaoPlayerCmp.OnGameEnd();
        GiftTipsMgrCmp.OnGameEnd();


        // 作者列表初始化
        AuthorList.GetComponent<CmpAuthorList>().Init(GlobalConfig.PKRoom.Authors);
    }


    /// <summary>
    /// ShowJoinTip runs even after the round ends, so queued join banners keep draining. Timer,
    /// bars, ranks and markers update only while IsStart is true.
    /// </summary>
    private void Update()
    {
        ShowJoinTip();
        if (!IsStart) return;

        UpdateRemainTime();
        UpdateItemWidth();
        UpdateItemY();
        UpdateNumProgress();
    }

    /// <summary>
    /// Called once per frame while the round runs. It plays the double-time widget, shows its
    /// fractional timer, and performs the end-of-round teardown once the server's RemainSecond
    /// drops to zero or below.
    /// </summary>
    private void UpdateRemainTime()
    {
        RemainFrame--;

        // Runs once per round, when the server first flags the winning moment. PlayDouble stops
        // repeats, and the pulse between 0.8 and 1.2 scale, 0.25 s per step, loops forever until
        // CleanupAllSequence.
        if (GlobalConfig.CountDownDouble && !PlayDouble)
        {
            PlayDouble = true;
            Double.GetComponent<SkeletonGraphic>().Skeleton.SetSkin(Localization.LocalizationMng.currentLanguage);
            Double.SetActive(true);
            TweenMgr.NewSequence()
                .Append(Double.Find("Scale").DOScale(0.8f, 0.25f))
                .Append(Double.Find("Scale").DOScale(1.2f, 0.25f))
                .SetLoops(-1);
        }

        if (GlobalConfig.CountDownDouble && PlayDouble)
        {
            // Example: a room message with CountDown 5 sets RemainFrame to 180. After this frame's
            // decrement it is 179, and 179 / 30 shows "5.97".
            var remainTime = RemainFrame / (1f * Application.targetFrameRate);
            Double.Find("Scale/Time").GetComponent<Text>().text = remainTime.ToString("F2");
        }

        // OnEndMsg is deliberately left registered so the settlement reply can still arrive.
        // OnGameEnd clears IsStart, so Update stops calling this and the teardown runs once.
        if (RemainSecond <= 0)
        {
            //游戏结束通知
            EventCenter.UnRegister(EventIdType.OnLikeMsg, this.OnLikeMsg);
            EventCenter.UnRegister(EventIdType.OnChatMsg, this.OnChatMsg);
            EventCenter.UnRegister(EventIdType.OnGiftMsg, this.OnGiftMsg);
            EventCenter.UnRegister(EventIdType.OnRoomMsg, this.OnRoomMsg);
            EventCenter.UnRegister(EventIdType.OnChangeMsg, this.OnChangeMsg);

            TweenMgr.CleanupAllSequence();
            TweenMgr.SetStop(true);

            DaoDanPool.ResetObjectToPool();

            Double.SetActive(false);
            OnGameEnd();

            daLaoPlayerCmp.OnGameEnd();
            GiftTipsMgrCmp.OnGameEnd();

            // Starts settlement polling: the first request goes out 5 s after the round ends, then
            // one every 5 s, until CheckEndMsg cancels it.
            InvokeRepeating(nameof(CheckEndMsg), 5f, 5f);
        }

        UpdateRemainTimeText();
    }

    private void UpdateRemainTimeText()
    {
        // Formats as mm:ss with zero padding. Example: 125 gives minute 2, second 5, so the text
        // is "02:05".
        int minute = RemainSecond / 60;
        int second = RemainSecond % 60;
        RemainTimeText.text = $"{(minute < 10 ? "0" : "")}{minute}:{(second < 10 ? "0" : "")}{second}";
    }
    /// <summary>
    /// 游戏开始
    /// </summary>
    public void OnGameStart()
    {
        // Hides the start button that Init showed. Setting IsStart lets Update begin driving the
        // timer and rankings.
        GameStartBtn.SetActive(false);
        IsStart = true;

        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].OnGameStart();
        }
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    private void OnGameEnd()
    {
        // Clearing IsStart stops all per-frame ranking and timer work.
        IsStart = false;

        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].OnGameEnd();
        }
        Singleton<FightModel>.Instance.initGift();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //初始化语言类型
        TextStart.text = Localization.LangMng.GetData(Localization.Lang.Battle_Key02);

        // The TweenMgr must exist before ShakeTween and before the camps are built, because each
        // camp receives it in InitBattelItem. CleanupAllSequence on this one manager stops every
        // tween the panel started.
        TweenMgr = new TweenMgr();

        // An empty sequence, so ShakeScreen can call IsPlaying on the first shake without a null
        // check.
        ShakeTween = TweenMgr.NewSequence();

        MyTools.FnClearHead(); 
        GlobalConfig.BattlePKPanel = this;
        GameStartBtn.SetActive(true);

        Singleton<FightModel>.Instance.initGift();

        // Camps must exist before InitBattleData replays users and gifts, since both look camps up
        // in CampMap. Handlers are registered only after the replay, so live messages never reach
        // a half-built panel.
        InitBattelItem();
        InitBattleData();

        EventCenter.Register(EventIdType.OnLikeMsg, this.OnLikeMsg);
        EventCenter.Register(EventIdType.OnChatMsg, this.OnChatMsg);
        EventCenter.Register(EventIdType.OnGiftMsg, this.OnGiftMsg);
        EventCenter.Register(EventIdType.OnRoomMsg, this.OnRoomMsg);
        EventCenter.Register(EventIdType.OnEndMsg, this.OnEndMsg);
        EventCenter.Register(EventIdType.OnChangeMsg, this.OnChangeMsg);
    }

    /// <summary>
    /// 初始化阵营数据
    /// </summary>
    private void InitBattelItem()
    {
        // Clears earlier camps and their scene objects so Init can rebuild from scratch.
        CampList.Clear();
        CampMap.Clear();
        MyTools.DestroyAllChildren(BattleItemParent.transform);

        List<CampItem> campConfig = GlobalConfig.PKRoom.Config.Camps;
        for (int i = 0; i < campConfig.Count; i++)
        {
            // Words[1] is used as the camp's display name, so each camp's Words needs at least two
            // entries. The first blank name stops the loop, and later camps in the config are not
            // created.
            string itemName = campConfig[i].Words[1];
            if (string.IsNullOrWhiteSpace(itemName)) break;
            GameObject obj = Instantiate(BattleItemPrefab);
            obj.transform.SetParent(BattleItemParent.transform);
            obj.transform.ResetAll();

            var cmp = obj.GetComponent<BattleItemPK>();
            obj.transform.localPosition = new Vector3(0, GetYByRankIndex(i), 0); ;
            cmp.Init(i, itemName, this.TweenMgr,this);
            CampList.Add(cmp);
            CampMap.Add(i, cmp);
            // Starting order follows config order, so the first 20 camps show their point display
            // until UpdateItemY applies GlobalConfig.MaxShowCampNum on the first frame.
            cmp.SetShowPoint(i<20);
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitBattleData()
    {
        // Rebuilds state from the room snapshot. Users rejoin with inMiddle true, so no join
        // animation plays. Saved gifts go through the full OnGiftMsg path, including its sound,
        // skills and gift tips.
        UserJoinMap = new Dictionary<string, UserInfoGame>();
        foreach (var camp in GlobalConfig.PKRoom.Camps)
        {
            foreach (var user in camp.Users)
            {
                OnUserJoin(user, camp.Camp, true);
            }
        }
        foreach (var msg in GlobalConfig.PKRoom.Gifts)
        {
            OnGiftMsg(msg);
        }
    }

    /// <summary>
    /// 获取阵营组件
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public BattleItemPK GetCampCmpByIndex(int index)
    {
        // Returns null for an index with no camp. Callers in this class do not check, so camp
        // numbers from messages must match the config.
        BattleItemPK item;
        CampMap.TryGetValue(index, out item);
        return item;
    }
    /// <summary>
    /// 更新阵营Item
    /// </summary>
    public void UpdateItemWidth()
    {
        // Each bar is sized relative to the leading camp, so the leader always gets a rate of 1.
        // Example: with a max of 800, a camp at 200 gets 0.25.
        var maxScore = GetMaxScore();
        for (int i = 0; i < CampList.Count; i++)
        {
            var scoreRate = CampList[i].GetScore() / maxScore;
            CampList[i].SetTargetBarWidth(scoreRate);
        }
    }

    /// <summary>
    /// 更新阵营竖直坐标
    /// </summary>
    private void UpdateItemY()
    {
        // 排序
        CampList.Sort((a, b) =>
        {
            // Scores within 0.1 of each other count as a tie and keep config order by Index. This
            // stops near-equal camps from swapping places every frame.
            if (Mathf.Abs(a.GetScore() - b.GetScore()) < 0.1)
            {
                return a.Index.CompareTo(b.Index);
            }
            // Sorts descending: the higher score comes first.
            return a.GetScore() < b.GetScore() ? 1 : -1;
        });
        for (int i = 0; i < CampList.Count; i++)
        {
            CampList[i].SetTargetY(GetYByRankIndex(i));
            // Moving each camp to sibling 0 in rank order leaves the last rank first and the
            // leader last among siblings. The leader is therefore drawn on top of the others.
            CampList[i].transform.SetSiblingIndex(0);
            CampList[i].SetShowPoint(i < GlobalConfig.MaxShowCampNum);
        }
    }
    /// <summary>
    /// 用户加入
    /// </summary>
    /// <param name="userInfo"></param>
    /// <param name="index"></param>
    /// <param name="inMiddle"></param>
    private void OnUserJoin(UserInfoBase userInfo, int index, bool inMiddle = false)
    {
        // A user already joined is ignored, even if this message names another camp. Their
        // recorded camp stays the first one.
        if (UserJoinMap.ContainsKey(userInfo.userId))
        {
            return;
        }

        if (index < 0)
        {
            return;
        }
        // The top-player component is notified before the user is stored. The join banner is
        // queued through FightModel only for live joins, not for the Init replay.
        daLaoPlayerCmp.OnUserJoin(userInfo, inMiddle);

        UserJoinMap.Add(userInfo.userId, new UserInfoGame
        {
            userInfo = userInfo,
            campIndex = index,
        });

        var campItem = GetCampCmpByIndex(index);
        campItem.OnUserJoin(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);

        if (!inMiddle)
        {
            Singleton<FightModel>.Instance.PlayJoin(new JoinInfo(userInfo.nickname, userInfo.avatarUrl, index, campItem.ItemName));
        }
    }

    /// <summary>
    /// 点赞信息
    /// </summary>
    /// <param name="payload"></param>
    private void OnLikeMsg(object payload)
    {
        // Messages with a negative camp are dropped before they can register the sender as a user.
        var msg = (LikeMsg)payload;

        if (msg.camp < 0)
        {
            return;
        }

        OnUserJoin(msg.userInfo, msg.camp);

        var campCmp = GetCampCmpByIndex(msg.camp);
        // Caps how many likes one message can add. With a cap of 10, a message of 25 likes adds
        // 10.
        var num = Mathf.Min(GlobalConfig.LikeMaxNum, msg.num);
        campCmp.OnDianZan(msg.userInfo, num);
    }

    /// <summary>
    /// 评论信息
    /// </summary>
    /// <param name="payload"></param>
    private void OnChatMsg(object payload)
    {
        var msg = (ChatMsg)payload;

        if (msg.camp < 0)
        {
            return;
        }

        OnUserJoin(msg.userInfo, msg.camp);

        var campCmp = GetCampCmpByIndex(msg.camp);
        // Each chat message counts as 2 likes for the sender's camp, whatever its text.
        campCmp.OnDianZan(msg.userInfo, 2);
    }
    /// <summary>
    /// 礼物信息
    /// </summary>
    /// <param name="payload"></param>
    private void OnGiftMsg(object payload)
    {
        var msg = (GiftMsg)payload;

        if (msg.camp < 0)
        {
            return;
        }
        OnUserJoin(msg.userInfo, msg.camp);

        var campCmp = GetCampCmpByIndex(msg.camp);
        UserInfoGame userInfoGame;
        // Refreshes the stored profile with the one carried by this gift.
        UserJoinMap.TryGetValue(msg.userInfo.userId, out userInfoGame);
        userInfoGame.userInfo = msg.userInfo;
        // Every gift is first passed to the sender's camp as a SkillEnum cast from giftId. The
        // cases below add the skill effects that apply to specific ids.
        campCmp.OnUserSendGift(msg.userInfo, (SkillEnum)msg.giftId, msg.giftNum);

        //送礼声音
        GlobalConfig.AllGiftAudioPlayer?.Play("AllGift");

        // 101, 103, 105 and 107 act on the sender's own camp. 102 and 104 act on each target camp
        // whose Num is above zero, scaled by that Num. Other ids only get the generic handling,
        // the sound and the tip.
        switch (msg.giftId)
        {
            case 101:
                campCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_1, msg.giftNum, msg.remainFrame);
                break;
            case 102:
                for (int i = 0; i < msg.targetCamps.Length; i++)
                {
                    var item = (JsonData)msg.targetCamps[i];
                    var cutMultiple = item.TryGetInt("Num", 0);
                    if (cutMultiple > 0)
                    {
                        var cutCampCmp = GetCampCmpByIndex(item.TryGetInt("Camp", 0));
                        // The effect scales with the target's multiplier. Example: 3 gifts against
                        // a target with Num 2 apply 6 to that camp and launch 6 missiles at it
                        // from the sender's camp.
                        cutCampCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_2, msg.giftNum * cutMultiple, msg.remainFrame);
                        campCmp.SetDaoDan(DaoDanPool, cutCampCmp, msg.giftNum * cutMultiple);
                    }
                }
                break;
            case 103:
                campCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_3, msg.giftNum, msg.remainFrame);
                break;
            case 104:
                for (int i = 0; i < msg.targetCamps.Length; i++)
                {
                    var item = (JsonData)msg.targetCamps[i];
                    var cutMultiple = item.TryGetInt("Num", 0);
                    if (cutMultiple > 0)
                    {
                        var cutCampCmp = GetCampCmpByIndex(item.TryGetInt("Camp", 0));
                        // Like 102, but with no missile animation. It also passes the message's
                        // skill5CutCount to the target camp.
                        cutCampCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_4, msg.giftNum * cutMultiple, msg.remainFrame, msg.skill5CutCount);
                    }
                }
                break;
            case 105:
                campCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_5, msg.giftNum, msg.remainFrame);
                break;
            case 107:
                campCmp.OnUserSkill(msg.userInfo, SkillEnum.Skill_6, msg.giftNum, msg.remainFrame);
                break;
        }

        GiftTipsMgrCmp.OnGift(msg.userInfo, msg.giftId, msg.giftNum, msg.camp, campCmp.ItemName);
    }

    /// <summary>
    /// 房间消息
    /// </summary>
    /// <param name="payload"></param>
    private void OnRoomMsg(object payload)
    {
        var roomInfo = (RoomInfo)payload;

        // Server time is authoritative. The frame counter gets one extra second, so 10 s gives 330
        // frames at 30 fps.
        RemainSecond = roomInfo.CountDown;
        RemainFrame = (RemainSecond + 1) * Application.targetFrameRate;

        GlobalConfig.CountDownDouble = roomInfo.IsWinningMoment;

        UpdateScorePoolPK(roomInfo);
        for (int i = 0; i < roomInfo.Camps.Count; i++)
        {
            // Uses the dictionary indexer, so every camp number in a room message must be one
            // built in InitBattelItem.
            CampMap[roomInfo.Camps[i].Camp].SetScore(roomInfo.Camps[i].Score, roomInfo.Camps[i].Speed);
        }
    }

    private void OnEndMsg(object payload)
    {
        var settleInfo = (SettleReq)payload;

        // Tells CheckEndMsg to stop polling once a settlement has arrived.
        rankGet = true;
        BattleItemPK battleItemPK;
        battleItemPK = GetCampCmpByIndex(settleInfo.WinCamp);
        //最佳总贡献
        var maxScoreData = new SettleUserReq();
        // Picks the highest scorer in the winning camp. The comparison is strict, so among equal
        // scores the first in the list wins.
        for (int i = 0; i < settleInfo.List.Count; i++)
        {
            var userItem = settleInfo.List[i];
            if (userItem.Camp == settleInfo.WinCamp && userItem.Score > maxScoreData.Score)
            {
                maxScoreData = userItem;
            }
        }

        var maxUserInfo = new UserInfoGame
        {
            userInfo = new UserInfoBase
            {
                userId = maxScoreData.UserId,
                nickname = maxScoreData.Nickname,
                avatarUrl = maxScoreData.AvatarUrl
            },
            campIndex = maxScoreData.Camp,
            pkScore = maxScoreData.Score
        };

        // Unregistered here so a repeated settlement, such as a late poll reply, does not show the
        // end tips twice.
        EventCenter.UnRegister(EventIdType.OnEndMsg, this.OnEndMsg);
        // The rank panel is built only when the end tips call back.
        GameEndTipsCmp.OnShow(maxUserInfo, battleItemPK.ItemName, () =>
         {
             Singleton<FightModel>.Instance.IsShowOffice = true;
             GlobalConfig.ScorePool = (int)settleInfo.ScorePool;

             JsonData scorerankData = new JsonData();
             scorerankData.SetJsonType(JsonType.Array);
             for (int i = 0; i < settleInfo.List.Count; i++)
             {
                 var rankItem = settleInfo.List[i];

                 JsonData rankScoreItem = new JsonData();
                 rankScoreItem.SetJsonType(JsonType.Object);
                 rankScoreItem["Nickname"] = rankItem.baseData.GetString("Nickname");
                 rankScoreItem["AvatarUrl"] = rankItem.baseData.GetString("AvatarUrl");
                 // Rank follows the order of the settlement list; it is not recomputed from the
                 // scores.
                 rankScoreItem["Rank"] = i + 1;
                 rankScoreItem["Value"] = rankItem.baseData.GetInt("Score");
                 rankScoreItem["Trophy"] = rankItem.baseData.GetInt("Trophy");
                 rankScoreItem["ScoreRank"] = rankItem.baseData.GetInt("ScoreRank");
                 rankScoreItem["ScoreSubRank"] = rankItem.baseData.GetInt("ScoreSubRank");
                 scorerankData.Add(rankScoreItem);
             }

             var go = GameObject.Instantiate(BattleRankPrefab);
             go.transform.SetParent(this.transform);
             go.transform.ResetAll();

             var cmp = go.GetComponent<CmpRankBattle>();
             cmp.HideReBtn();
             cmp.Init(scorerankData, null, null);
         });
    }

    /// <summary>
    /// 服务器变更通知
    /// </summary>
    /// <param name="payload"></param>
    private void OnChangeMsg(object payload)
    {
        // Refreshes the author list, then announces only the authors marked new, one after
        // another.
        ChangeMsg changeMsg = (ChangeMsg)payload;
        AuthorList.GetComponent<CmpAuthorList>().Refresh(changeMsg.Authors);
        List<Author> newAuthor = new List<Author>();
        foreach(Author item in changeMsg.Authors)
        {
            if (item.IsNew)
                newAuthor.Add(item);
        }
        PopAuthor(newAuthor, 0);
    }

    /// <summary>
    /// Shows the authors in sequence. Each banner slides in from x -1000 in 0.3 s, holds for 1.2 s,
    /// and slides out to 1000 in 0.3 s. Its end callback destroys it and shows the next, so three
    /// new authors take about 5.4 s. The index past the end stops the chain.
    /// </summary>
    private void PopAuthor(List<Author> authors, int index)
    {
        if (index >= authors.Count)
            return ;
        Author data = authors[index];
        GameObject item_Pop = Instantiate(AuthorPop, AuthorParent.transform);
        item_Pop.Find("ImageHead").GetComponent<UserAvatar>().Init(data.AuthorId, data.Nickname, data.Avatar);
        item_Pop.Find("Name").GetComponent<Text>().text = data.Nickname;
        item_Pop.transform.localPosition = new Vector3(-1000, 0, 0);
        var seq = TweenMgr.NewSequence();
        seq.Append(item_Pop.transform.DOLocalMoveX(0, 0.3f));
        seq.AppendInterval(1.2f);
        seq.Append(item_Pop.transform.DOLocalMoveX(1000, 0.3f));
        seq.AppendCallback(() => {
            Destroy(item_Pop.gameObject);
            PopAuthor(authors, ++index);
        });
    }
    /// <summary>
    /// Set by OnEndMsg once a settlement has been handled.
    /// </summary>
    bool rankGet = false;
    /// <summary>
    /// Counts the settlement requests sent by CheckEndMsg.
    /// </summary>
    int Count = 0;
    /// <summary>
    /// Called every 5 s after the round ends. Calls one to four each send a request. The fifth
    /// call, about 25 s after the end with no settlement, gives up and returns to the prepare
    /// scene.
    /// </summary>
    void CheckEndMsg()
    {
        if (rankGet)
        {
            CancelInvoke(nameof(this.CheckEndMsg));
            return;
        }
        if (Count >= 4)
        {
            CancelInvoke(nameof(this.CheckEndMsg));
            Debug.LogError("结算多次报错");
            SceneManager.LoadScene("ParpareScenePK");
            return;
        }
        Count++;
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Object);
        data["PkId"] = GlobalConfig.PKRoom.PkId;
        // A reply cancels further polling and is rebuilt into a SettleReq. It is then sent through
        // EventCenter so it reaches OnEndMsg, which is still registered. A request error goes
        // straight back to the prepare scene.
        WebSocketService.SendCToSMsg("rs_end_frame", data, reply =>
        {
            CancelInvoke(nameof(this.CheckEndMsg));
            var res = (JsonData)reply;
            var resData = res.TryGetObject("List");
            List<SettleUserReq> userList = new List<SettleUserReq>();
            // If the reply has no List, the null-conditional count makes the comparison false, and
            // the settlement carries an empty user list.
            for (int i = 0; i < resData?.Count; i++)
            {
                var reqData = resData[i];
                SettleUserReq reqDetail = new SettleUserReq
                {
                    baseData = reqData,
                    UserId = reqData.GetString(nameof(SettleUserReq.UserId)),  // 玩家Id
                    Nickname = reqData.GetString(nameof(SettleUserReq.Nickname)),  // 玩家名字
                    AvatarUrl = reqData.GetString(nameof(SettleUserReq.AvatarUrl)),  // 玩家头像
                    Camp = reqData.GetInt(nameof(SettleUserReq.Camp)),  // 阵营
                    Score = reqData.GetInt(nameof(SettleUserReq.Score)),  // 分数
                };
                userList.Add(reqDetail);
            }
            var resMsg = new SettleReq
            {
                Id = res.GetInt("Id"),  // 厅id
                WinCamp = res.GetInt("WinCamp"),  // 胜利阵营id
                ScorePool = res.GetLong("ScorePool"),  // 当前奖池
                PkId = res.GetString("PkId"),  // PkId
                List = userList,  // 玩家列表
            };

            EventCenter.Send(EventIdType.OnEndMsg, resMsg);
        }, (error) => 
        {
            Debug.LogError("结算报错");
            SceneManager.LoadScene("ParpareScenePK");
        });
    }

    #region 数字进度播放

    /// <summary>
    /// 更新数字进度条
    /// </summary>
    private void UpdateNumProgress()
    {
        // Shows GlobalConfig.ProgressNums values above 15% and up to 200% of the top score.
        // Example: with a max of 1000, values in (150, 2000] qualify. They keep their config
        // order, and any beyond the number of markers are left hidden.
        var maxScore = GetMaxScore();
        List<int> orderNums = new List<int>();
        for (int i = 0; i < GlobalConfig.ProgressNums.Length; i++)
        {
            if (GlobalConfig.ProgressNums[i] > (int)(maxScore * 0.15) && GlobalConfig.ProgressNums[i] <= (int)(maxScore * 2))
            {
                orderNums.Add(GlobalConfig.ProgressNums[i]);

                if (orderNums.Count > NumProgressList.Length)
                {
                    break;
                }
            }
        }
        for (int i = 0; i < NumProgressList.Length; i++)
        {
            if (orderNums.Count <= i)
            {
                NumProgressList[i].SetActive(false);
                continue;
            }
            NumProgressList[i].SetActive(true);

            var curNum = orderNums[i];

            var marker = NumProgressList[i];
            marker.GetComponent<NumProgress>().SetNum(curNum);
            // Maps a value onto the bar's x range from -300, with 610 units for the leader's
            // score. Example: 500 against a max of 1000 gives -300 + 0.5 × 610 = 5.
            var xPos = -300 + curNum / maxScore * 610;
            marker.transform.localPosition = new Vector3(xPos, marker.transform.localPosition.y, 0);
        }
    }
    #endregion

    #region Shake屏幕震动
    /// <summary>
    /// Holds the current shake, so a new shake is ignored while one is still running.
    /// </summary>
    Sequence ShakeTween;

    /// <summary>
    /// 屏幕震动效果
    /// </summary>
    public void ShakeScreen()
    {
        // Overlapping requests are dropped rather than queued. Each shake lasts 1 s with strength
        // 10.
        if (ShakeTween.IsPlaying()) return;
        ShakeTween = TweenMgr.NewSequence()
            .Append(ShakeGo.transform.DOShakePosition(ShakeDuration, ShakeStrength));
    }
    #endregion

    /// <summary>
    /// 更新奖池
    /// </summary>
    /// <param name="roomInfo"></param>
    private void UpdateScorePoolPK(RoomInfo roomInfo)
    {
        TextScorePoll.text = MyTools.NumToFormatString((long)roomInfo.ScorePool, 2);
        // The trophy count is the pool divided by 10000 and rounded up. Example: a pool of 25000
        // gives 3.
        TextJiangBei.text = $"{Mathf.CeilToInt(roomInfo.ScorePool / 10000f)}";
    }

    /// <summary>
    /// 根据排名获取坐标
    /// </summary>
    /// <param name="index"></param>
    private float GetYByRankIndex(int index)
    {
        // Ranks stack downward from y 550 in 60-unit steps. Example: rank 3 is at 370.
        return (550)  - index * 60;
    }
    /// <summary>
    /// 获取分数最高的阵营组件
    /// </summary>
    /// <param name="excludeCampIndex"></param>
    /// <returns></returns>
    private BattleItemPK GetCampCmpScoreMax(int excludeCampIndex = -1)
    {
        // Returns null when there are no camps, or when the only camp is excluded. Ties keep the
        // first camp in CampList's current rank order, because the comparison is strict. A
        // negative excludeCampIndex means no camp is excluded.
        BattleItemPK item = null;
        var score = float.MinValue;
        for (int i = 0; i < CampList.Count; i++)
        {
            if (excludeCampIndex < 0 || CampList[i].Index != excludeCampIndex)
            {
                if (CampList[i].GetScore() > score)
                {
                    score = CampList[i].GetScore();
                    item = CampList[i];
                }
            }
        }
        return item;
    }

    /// <summary>
    /// 获取最大分数
    /// </summary>
    /// <returns></returns>
    private float GetMaxScore()
    {
        // Used as the denominator for bar widths and marker positions.
        return GetCampCmpScoreMax().GetScore();
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void OnBack()
    {
        // Stops all panel tweens before leaving, so none run against objects the scene load
        // destroys.
        TweenMgr.CleanupAllSequence();
        RoomMgr.Instance.ExitRoom(() =>
        {
            // Leaving mid-round: the handlers go with the panel, so gifts in the lobby wait for
            // the next room instead of reaching this destroyed one.
            EventCenter.UnRegister(EventIdType.OnLikeMsg, this.OnLikeMsg);
            EventCenter.UnRegister(EventIdType.OnChatMsg, this.OnChatMsg);
            EventCenter.UnRegister(EventIdType.OnGiftMsg, this.OnGiftMsg);
            EventCenter.UnRegister(EventIdType.OnRoomMsg, this.OnRoomMsg);
            EventCenter.UnRegister(EventIdType.OnEndMsg, this.OnEndMsg);
            EventCenter.UnRegister(EventIdType.OnChangeMsg, this.OnChangeMsg);
            SceneManager.LoadScene("ParpareScenePK");
        });
    }

    /// <summary>
    /// Makes sure the double-time widget starts only once per round.
    /// </summary>
    bool PlayDouble = false;

    public GameObject Double;
    public GameObject ImageGift;
    public GameObject AuthorList;
    public GameObject AuthorPop;
    public GameObject AuthorParent;

    /// <summary>
    /// Hands at most one queued join to a free banner slot each frame, and marks the slot busy. If
    /// every slot is busy, the entry stays queued until a later frame.
    /// </summary>
    private void ShowJoinTip()
    {
        if (Singleton<FightModel>.Instance.JoinPlay.Count > 0)
        {
            for (int i = 0; i < Singleton<FightModel>.Instance.isJoinList.Count; i++)
            {
                var isBusy = Singleton<FightModel>.Instance.isJoinList[i];
                if (!isBusy)
                {
                    JoinInfo info = Singleton<FightModel>.Instance.JoinPlay.Dequeue();
                    Singleton<FightModel>.Instance.isJoinList[i] = true;
                    joinItem.SetData(i, info);
                    break;
                }
            }
        }
    }
}
