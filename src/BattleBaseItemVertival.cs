/*
 * A per-team column in a vertical race battle view: it accumulates the team score, animates a
 * progress bar and car, ranks the joined users' avatars and shows skill effects and missiles. Each
 * frame while the game is started, the score grows, and the bar eases toward BarTargetHeight while
 * the item slides toward TargetX. In PK mode the per-frame gain comes from SetScore; otherwise it
 * is base speed plus the SkillMgr bonus plus a per-user bonus. Every 15 frames the avatars are
 * re-sorted by score and the skill indicators refreshed. Missiles queued by SetDaoDan go out on
 * three of every five frames, and Init must run before Update because Update reads TweenMgr.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeNix;
using RaldeNix.Extensions;
using RaldeNix.Tools;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleBaseItemVertival : MonoBehaviour
{
    #region 常量
    /// <summary>
    /// Multiplies the per-frame height step from CompareBarWidth in UpdateBarAndScore.
    /// </summary>
    public static float BarAddPreFrame = 1f;
    public static float YChangePreFrame = 2;

    /// <summary>
    /// Divisor for the x slide: each frame covers 1/16 of the remaining distance, so a 160-unit gap
    /// moves 10, then 9.375, and so on, easing out.
    /// </summary>
    public static int YChangeFrame = 16;

    /// <summary>
    /// Count thresholds for the Skill_1 children: child Skill_1_JiaSu_1_{i+1} is shown when the
    /// count reaches entry i, so a count of 60 shows children 1 to 3.
    /// </summary>
    public static int[] Skill_1_ShowCfg = new[] { 1, 10, 50, 200 };
    #endregion

    #region 组件
    [SerializeField] public TMP_Text TMPCampName;
    [SerializeField] public Text TextScore;
    [SerializeField] public Text TextSuDu;
    [SerializeField] public GameObject ProgerssBar;
    [SerializeField] public GameObject AvararParent;
    [SerializeField] public GameObject AvararPrefab;
    [SerializeField] public GameObject ShowPoint;
    [SerializeField] public GameObject TailPos;
    [SerializeField] public GameObject HeadPos;
    [SerializeField] public Image Car;
    [SerializeField] public Image CarHead;
    [SerializeField] public SkeletonGraphic Skill7_JiJiaSkeleton;
    [SerializeField] public SkeletonGraphic Skill4_ShenZhangSkeleton;

    /// <summary>
    /// Receives PlayByJiJia pushes from the hit events of the Skill 7 Spine animation.
    /// </summary>
    public CarMove CmpCarMove;
    //技能表现
    [SerializeField] public GameObject Skill_1_Obj;
    [SerializeField] public GameObject Skill_2_Obj;
    [SerializeField] public GameObject Skill_3_Obj;
    [SerializeField] public GameObject Skill_4_Obj;
    [SerializeField] public GameObject Skill_5_Obj;
    [SerializeField] public GameObject Skill_6_Obj;
    [SerializeField] public GameObject Skill_7_Obj;
    [SerializeField] public GameObject Skill_DianZan;
    [SerializeField] public GameObject Skill_DaoDan;

    [SerializeField] public GameObject AvararDianZanPrefab;
    [SerializeField] public GameObject AvararDianZanParent;
    #endregion

    #region 参数
    // 每帧增加的分数
    private float ScoreSpeed;

    // 总分数
    private float TotalScore;

    //队伍序号
    public int Index;

    //队伍名字
    public string ItemName;

    //游戏开始
    private bool IsGameStart = false;

    /// <summary>
    /// Bar height over the maximum height, floored at 0.3 and recomputed every started frame;
    /// UpdateSkillStatus uses it as the Y scale of the Skill_5 tuowei child.
    /// </summary>
    public float TuoWeiRate = 1;

    //目标x
    private float TargetX = 0;

    //当前帧，弹幕管理用
    private int FrameIndex = 0;

    //队伍用户
    private Dictionary<string, UserInfoGame> JoinUserMap = new Dictionary<string, UserInfoGame>();

    /// <summary>
    /// Holds the active skills stamped with FrameIndex; it is queried for the speed bonus, the
    /// per-skill counts and the Skill_5 deduction.
    /// </summary>
    private GameSkillMgr SkillMgr = new GameSkillMgr();

    //头像
    private List<UserAvatar> userAvatarList = new List<UserAvatar>();

    //技能图标朝向
    private Dictionary<int, float> SkillNumScale = new Dictionary<int, float>();

    /// <summary>
    /// Starts at the minimum so the bar begins short until SetTargetBarHeight is called.
    /// </summary>
    private float BarTargetHeight = GlobalConfig.ProgressBarHeightMin;

    //弹幕发射池
    private ShootPool DaoDanPool;
    /// <summary>
    /// Missiles still to fire at each target item; DoDaoDan removes one per shot and drops the
    /// entry when it reaches zero.
    /// </summary>
    private Dictionary<BattleBaseItemVertival, int> RemainDaoDan = new Dictionary<BattleBaseItemVertival, int>();
    #endregion

    #region 变量
    private BattleBase Battle;
    public TweenMgr TweenMgr;
    public Sequence ShakeTween;
    private bool PlaySkill7 = false;
    /// <summary>
    /// Id last shown on CarHead, so CarHead is re-initialised only when the leader changes.
    /// </summary>
    private string NowFristId;
    #endregion

    #region 属性
    // 获取当前战斗类型
    private BattleType battleType;
    bool Is_V
    {
        get { return battleType == BattleType.Battle_V || battleType == BattleType.Battle_V_PK; }
    }

    /// <summary>
    /// True for both PK types; it selects AddScorePK and the extra GetSuDuAdd call in Update.
    /// </summary>
    bool Is_PK
    {
        get { return battleType == BattleType.Battle_H_PK || battleType == BattleType.Battle_V_PK; }
    }
    #endregion

    #region 生命周期
    void Awake()
    {
        // The battle type is read once, so later changes to GlobalConfig.BattleType do not affect
        // this item.
        battleType = GlobalConfig.BattleType;
        // Subscribes to the Skill 7 Spine events; OnDestroy removes the same handler.
        Skill7_JiJiaSkeleton.AnimationState.Event += OnSpineEventSkill7;
    }

    private void OnDestroy()
    {
        Skill7_JiJiaSkeleton.AnimationState.Event -= OnSpineEventSkill7;
    }

    void Update()
    {
        // Counts Update calls, not time, so every cadence here (15-frame refresh, missile slots,
        // skill frames passed to SkillMgr) depends on frame rate.
        FrameIndex += 1;

        //加分
        if (IsGameStart)
        {
            if (Is_PK)
            {
                AddScorePK();
            }
            else
            {
                AddScore();
            }
            UpdateBarAndScore();
        }

        //更新技能展示
        if (FrameIndex % 15 == 0)
        {
            // Runs on every 15th frame, which keeps the sorting and Find calls off most frames.
            UpdateSkillStatus();
            UpdateUserHead();
        }


        // 强制结束 清楚后续堆叠
        if (this.TweenMgr.Stop)
        {
            // When TweenMgr reports Stop, queued missiles are dropped before DoDaoDan runs, so
            // none fire.
            RemainDaoDan = new Dictionary<BattleBaseItemVertival, int>();
        }
        DoDaoDan();

        if (Is_PK)
        {
            // In PK mode the score speed comes from SetScore, so the return value is unused; the
            // call still passes the current frame with reduce set to true.
            SkillMgr.GetSuDuAdd(FrameIndex, true);
        }
    }
    #endregion

    public void Init(int index, string Name, TweenMgr tweenMgr, BattleBase battle)
    {
        Index = index;
        ItemName = Name;
        this.TweenMgr = tweenMgr;
        this.ShakeTween = this.TweenMgr.NewSequence();
        this.Battle = battle;

        // Colours cycle every 10 teams, so index 12 uses Colors[2]. A name longer than one
        // character goes on its own line under "13.".
        string color = ProgressColor.Colors[index % 10];
        var outputtext = Name.Length > 1 ? "\n" + Name : Name;
        TMPCampName.text = $"<color={color}>{index + 1}.{outputtext}</color>";

        // Sprite numbers are 1-based and wrap at CarNumVertival; with 4 cars, index 5 loads sprite
        // 2.
        var spritePath = $"GameUI/ProgressBarV/img_car_progress{index % GlobalConfig.CarNumVertival + 1}";
        var sprite = UnityEngine.Resources.Load<Sprite>(spritePath);
        ProgerssBar.transform.Find("Image").GetComponent<Image>().sprite = sprite;
        string CarSprite = $"GameUI/CarV/img_colour_car{index % GlobalConfig.CarNumVertival + 1}";
        Car.sprite = UnityEngine.Resources.Load<Sprite>(CarSprite);

        // The target starts at the current x, so nothing slides until SetTargetX is called.
        TargetX = this.transform.localPosition.x;

        TMPCampName.ForceMeshUpdate();
    }

    public void SetShowPoint(bool b)
    {
        ShowPoint.SetActive(b);
    }

    public void OnGameStart()
    {
        IsGameStart = true;

        TextScore.gameObject.SetActive(true);
    }

    public void OnGameEnd()
    {
        IsGameStart = false;
    }

    public void SetTargetBarHeight(float percent)
    {
        // Scales the fraction by the maximum height, and the next line raises it to at least the
        // minimum; a percent of 0 gives the minimum height, and there is no upper clamp.
        BarTargetHeight = GlobalConfig.ProgressBarHeightMax * percent;
        BarTargetHeight = Mathf.Max(BarTargetHeight, GlobalConfig.ProgressBarHeightMin);
    }

    public void SetTargetX(float x)
    {
        this.TargetX = x;
    }

    public void OnUserJoin(string userId, string nickname, string avatarUrl)
    {
        // A repeated join is ignored, so a user never gets a second avatar or a second per-user
        // speed bonus.
        if (JoinUserMap.ContainsKey(userId))
        {
            return;
        }
        JoinUserMap.Add(userId, new UserInfoGame()
        {
            userInfo = new UserInfoBase()
            {
                userId = userId,
                nickname = nickname,
                avatarUrl = avatarUrl
            },
            campIndex = Index,
            addGiftScore = 0,
            contentScore = 0,
            dianZhanScore = 0
        });

        GameObject obj = Instantiate(AvararPrefab);
        obj.transform.SetParent(this.AvararParent.transform);
        obj.transform.ResetAll();

        var rectTrans = obj.GetComponent<RectTransform>();
        // Avatars stack downward by 0.45 of the prefab width per user, so with a width of 100 the
        // third user sits at y = -135. Sibling index 0 draws each newer avatar behind the earlier
        // ones.
        obj.transform.localPosition = new Vector3(0, -JoinUserMap.Count * rectTrans.rect.width * 0.45f, 0);

        obj.transform.SetSiblingIndex(0);
        var compAvatar = obj.GetComponent<UserAvatar>();
        compAvatar.Init(userId, nickname, avatarUrl);
        // The list is in join order, but UpdateUserHead re-initialises its slots in score order,
        // so slot i shows the i-th ranked user.
        userAvatarList.Add(compAvatar);
    }

    public void OnUserUpdateScore(UserInfoGame userInfoGame)
    {
        //重加
        JoinUserMap.Remove(userInfoGame.userInfo.userId);
        // Replaces the stored record. For an id that never joined, this adds it without an avatar,
        // which still raises JoinUserMap.Count and so the per-user bonus in GetSuDu.
        JoinUserMap.Add(userInfoGame.userInfo.userId, userInfoGame);
    }


    // 更根据积分排名，更新头像
    private void UpdateUserHead()
    {
        List<UserInfoGame> list = new List<UserInfoGame>();
        foreach (KeyValuePair<string, UserInfoGame> userKv in JoinUserMap)
        {
            userKv.Deconstruct(out var _, out var userInfo);
            list.Add(userInfo);
        }
        // Sorts in descending order of GetScore, so the top scorer goes into avatar slot 0.
        list.Sort((a, b) =>
        {
            return b.GetScore().CompareTo(a.GetScore());
        });

        for (int i = 0; i < list.Count; i++)
        {
            // There can be more records than avatars, because OnUserUpdateScore can add users
            // without one. The extra ranked users are logged and skipped.
            if (userAvatarList.Count <= i)
            {
                MyDebug.LogWarning(string.Format("实际显示头像小于数据 {0}, {1}", userAvatarList.Count, list.Count));
                break;
            }
            var userInfo = list[i].userInfo;
            userAvatarList[i].Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }

        // CarHead mirrors the leading avatar and is hidden when there are no avatars.
        CarHead.SetActive(userAvatarList.Count > 0);
        if (userAvatarList.Count > 0)
        {
            var first = userAvatarList[0].GetUserId();
            if (first != this.NowFristId)
            {
                this.NowFristId = first;
                CarHead.GetComponent<UserAvatar>().Init(userAvatarList[0]);
            }
        }
    }

    public void OnUserSendGift(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        // 正常积分
        for (int i = 0; i < userAvatarList.Count; i++)
        {
            // Matches on the user id currently in each slot, which after ranking may not be the
            // slot's original user.
            if (userAvatarList[i].GetUserId() == userInfo.userId)
            {
                userAvatarList[i].OnGift(skillEnum, num);
            }
        }
    }

    //玩家触发技能
    public void OnUserSkill(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        // 增加技能效果
        SkillMgr.AddSkill(skillEnum, userInfo.userId, this.FrameIndex, num);
        //技能表现
        OnSkillShow(skillEnum);
    }

    //玩家触发技能
    public void OnUserSkillPK(UserInfoBase userInfo, SkillEnum skillEnum, int num, int remainFrame, int skill5Cut = 0)
    {
        // 增加技能效果
        SkillMgr.AddSkill(skillEnum, userInfo.userId, this.FrameIndex, num, true, remainFrame, skill5Cut);
        //技能表现
        OnSkillShow(skillEnum);
    }

    //技能表现
    private void OnSkillShow(SkillEnum skillEnum)
    {
        switch (skillEnum)
        {
            case SkillEnum.Skill_3:
                DoScaleSkillNum(Skill_3_Obj.transform.Find("Image"));
                break;
            case SkillEnum.Skill_4:
                DoScaleSkillNum(Skill_4_Obj.transform.Find("Image"));
                break;
            case SkillEnum.Skill_5:
                DoScaleSkillNum(Skill_5_Obj.transform.Find("Image"));
                break;
        }
    }

    // 点赞
    public void OnDianZan(UserInfoBase userInfo, int num)
    {
       
        // A like is stored as a Skill_DianZan entry in SkillMgr, so it feeds the same frame-based
        // bonus as gift skills.
        SkillMgr.AddSkill(SkillEnum.Skill_DianZan, userInfo.userId, this.FrameIndex, num, true);

        Skill_DianZan.SetActive(true);

        var skeletonGraphic = Skill_DianZan.GetComponent<SkeletonGraphic>();
        string animationName = "idle";
        // Each like restarts the one-shot animation on track 0.
        skeletonGraphic.AnimationState.SetAnimation(0, animationName, loop: false);

        // Hides the like effect when the one-shot "idle" animation ends, and removes itself.
        void Complete(Spine.TrackEntry trackEntry)
        {
            if (trackEntry.Animation.Name == animationName)
            {
                Skill_DianZan.SetActive(false);
                skeletonGraphic.AnimationState.Complete -= Complete;
            }
        }

        skeletonGraphic.AnimationState.Complete += Complete;

        var avatarGo = GameObject.Instantiate(AvararDianZanPrefab, this.AvararDianZanParent.transform);
        var avatar = avatarGo.GetComponent<UserAvatar>();
        if (avatar)
        {
            avatar.Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }
        //点赞头像缩小
        avatarGo.transform.localScale = Vector3.one * 0.8f;
        avatarGo.transform.Find("dz").localPosition = new Vector3(0, 50);
        avatarGo.transform.Find("dz").SetActive(true);

        var rect = ProgerssBar.GetComponent<RectTransform>().rect;
        var startPos = new Vector3(0, -rect.height / 2, 0);
        // The avatar rises from the bar bottom to 60 below its top at 200 units per second; for an
        // 800-high bar that is 740 units over 3.7 s, and then it is destroyed.
        var endPos = new Vector3(0, rect.height / 2 - 60, 0);

        avatarGo.transform.localPosition = startPos;
        var time = (endPos.y - startPos.y) / 200;
        var tween = this.TweenMgr.NewSequence();
        tween.Append(avatarGo.transform.DOLocalMove(endPos, time).OnComplete(() =>
        {
            GameObject.Destroy(avatarGo);
        }));
    }

    #region 弹幕相关
    public void SetDaoDan(ShootPool pool, BattleBaseItemVertival target, int num)
    {
        this.DaoDanPool = pool;
        // Repeated calls for the same target add to its remaining count.
        if (this.RemainDaoDan.ContainsKey(target))
        {
            this.RemainDaoDan[target] += num;
        }
        else
        {
            this.RemainDaoDan.Add(target, num);
        }
    }

    private void DoDaoDan()
    {
        if (this.RemainDaoDan.Count == 0)
        {
            return;
        }
        // The slot value 1, 2 or 3 picks which entry of RemainDaoDan fires this frame, so at most
        // one missile goes out per frame. Only the first three entries in iteration order are ever
        // served.
        int clickframe = JudgeFarmeShoot();
        if (clickframe == -1)
        {
            return;
        }
        List<BattleBaseItemVertival> delList = new List<BattleBaseItemVertival>();
        System.Random random = new System.Random();
        int i = 0;
        foreach (var item in RemainDaoDan)
        {
            i++;
            // 差开每帧发射时间
            if (i == clickframe)
            {
                // 发射弹幕对象 (taken inactive: DoActive sets the path before it enables the missile)
                var go = DaoDanPool.GetObjectFromPool(false);
                // 目标x,y
                Vector3 startPos = new Vector3(this.transform.localPosition.x, this.TailPos.transform.localPosition.y - 90);
                Vector3 endPos = new Vector3(item.Key.transform.localPosition.x, item.Key.HeadPos.transform.localPosition.y - 110);
                // 发射时间 距离增加
                float height = 600f + Mathf.Abs((startPos.x - endPos.x) / 1f);
                height = Mathf.Min(height, 900f);
                // 抛射物
                float Xoffset = endPos.x > startPos.x ? endPos.x - 200 : endPos.x + 200;
                Vector3 centerPos = new Vector3(Xoffset, startPos.y + height);
                // 增加随机偏移
                startPos = new Vector3(startPos.x + random.Next(-10, 10), startPos.y + random.Next(-10, 10));
                endPos = new Vector3(endPos.x + random.Next(-10, 10), endPos.y + random.Next(-10, 10));
                // 中心点偏移
                centerPos = new Vector3(centerPos.x + random.Next(-50, 50), centerPos.y + random.Next(-50, 50));

                // When the missile lands, the screen shakes through Battle if one was passed to
                // Init.
                go.GetComponent<Shoot>().DoActive(this.TweenMgr, startPos, centerPos, endPos, DaoDanPool, 1f, () =>
                {
                    if (this.Battle != null)
                    {
                        this.Battle.ShakeScreen();
                    }
                });
                delList.Add(item.Key);
            }
        }
        var DelEndList = new List<BattleBaseItemVertival>();
        for (int index = 0; index < delList.Count; index++)
        {
            // Counts are decremented after the foreach because changing the dictionary during
            // enumeration would throw.
            RemainDaoDan[delList[index]] -= 1;
            if (RemainDaoDan[delList[index]] == 0)
            {
                DelEndList.Add(delList[index]);
            }
        }
        for (int index = 0; index < DelEndList.Count; index++)
        {
            RemainDaoDan.Remove(DelEndList[index]);
        }
    }

    public int JudgeFarmeShoot()
    {
        // FrameIndex % 5 maps 1 to slot 1, 3 to slot 2 and 0 to slot 3; remainders 2 and 4 are
        // idle frames.
        if (this.FrameIndex % 5 - 1 == 0)
        {
            return 1;
        }
        else if (this.FrameIndex % 5 - 3 == 0)
        {
            return 2;
        }
        else if (this.FrameIndex % 5 == 0)
        {
            return 3;
        }
        return -1; //空帧，无法射击
    }
    #endregion

    public float GetScore()
    {
        return TotalScore;
    }

    public void SetScore(float score, float speed)
    {
        // Overwrites the score and the per-frame gain; in PK mode AddScorePK then adds that speed
        // every started frame.
        TotalScore = score;
        ScoreSpeed = speed;
    }

    void AddScorePK()
    {
        if (!IsGameStart) return;
        // PK合并
        TotalScore += ScoreSpeed;
    }

    //增加得分
    void AddScore()
    {
        if (!IsGameStart) return;
        //60FPS 叠加
        var doubleScore = GlobalConfig.CountDownDouble ? 2 : 1;
        // GetSuDu is added once per frame and doubled while CountDownDouble is set.
        TotalScore += GetSuDu() * doubleScore;
        // Keeps the score from dropping below zero if the summed speed is negative.
        TotalScore = Mathf.Max(0, TotalScore);
    }

    // 获取整体速度
    public float GetSuDu(bool reduce = true)
    {
        // Sum of base speed, skill bonus and per-user bonus; with base 1, bonus 0.5 and 4 users at
        // 0.1 each, it is 1.9 per frame.
        return GlobalConfig.CampBaseSpeed + SkillMgr.GetSuDuAdd(FrameIndex, reduce) + GlobalConfig.AddSpeedPreUser * JoinUserMap.Count; // 用户加分
    }

    private static float CalYChangePreFrame(float now, float target)
    {
        // Returns 1/YChangeFrame of the gap, or 0 once within 1 unit, which stops the endless tiny
        // steps of the easing.
        var distance = target - now;
        if (Mathf.Abs(distance) < 1)
        {
            return 0;
        }
        return distance / YChangeFrame;
    }

    private static float CompareBarWidth(float now, float target)
    {
        // Returns 0 within 1 unit. When both heights are positive, the step is 1/30 of the gap but
        // at least 1, so 100 toward 400 moves 10 and a gap of 20 moves 1; otherwise it moves by 1.
        if (Mathf.Abs(target - now) < 1)
        {
            return 0;
        }
        if (now > 0 && target > 0)
        {
            return Mathf.Max(Mathf.Abs(target - now) / 30, 1) * (target > now ? 1 : -1);
        }
        return target > now ? 1 : -1;
    }

    private void UpdateBarAndScore()
    {
        // Rounds to two decimals, then truncates to a whole number for display.
        TextScore.text = $"{(int)TotalScore.MathFlotRound(2)}";
        var rect = ProgerssBar.GetComponent<RectTransform>();

        var addHeight = CompareBarWidth(rect.rect.height, BarTargetHeight) * BarAddPreFrame;
        float Height = rect.rect.height + addHeight;
        TuoWeiRate = Mathf.Max(0.3f, Height / GlobalConfig.ProgressBarHeightMax);
        // The head marker sits 30 above the bar top, so missiles aimed at HeadPos follow the bar
        // height.
        rect.SetSizeHeight(Height);

        // 设置头顶距离
        HeadPos.transform.localPosition = new Vector3(HeadPos.transform.localPosition.x, rect.transform.localPosition.y + Height + 30);

        // 设置x轴
        var xChange = CalYChangePreFrame(this.transform.localPosition.x, TargetX);
        // Applies the eased step; y is left unchanged.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x + xChange, this.transform.localPosition.y);
    }

    // 更新技能展示
    void UpdateSkillStatus()
    {
        // 一键火箭
        var rachetRockCount = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_1);
        Skill_1_Obj.SetActive(rachetRockCount > 0);
        for (int i = 0; i < Skill_1_ShowCfg.Length; i++)
        {
            var tran = Skill_1_Obj.transform.Find($"Skill_1_JiaSu_1_{i + 1}");
            if (tran)
            {
                tran.gameObject.SetActive(rachetRockCount >= Skill_1_ShowCfg[i]);
            }
        }

        // 核弹
        var nuclearCount = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_2);
        Skill_2_Obj.SetActive(nuclearCount > 0);

        // 静电
        var staticCouunt = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_3);
        Skill_3_Obj.SetActive(staticCouunt > 0);

        Skill_3_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{staticCouunt}";

        // 伸展
        var deduct = SkillMgr.GetSkillDeduct(SkillEnum.Skill_5);
        // The Skill_4 display count includes the Skill_5 deduction returned by GetSkillDeduct.
        var shenZhanCount = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_4);
        shenZhanCount += deduct;
        Skill_4_Obj.SetActive(shenZhanCount > 0);

        //抖动展示
     
        Skill_4_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{shenZhanCount}";

        // Shakes the item while the Skill_4 count is positive.
        OnSpineShakeSkill4(shenZhanCount > 0);

        // For each deducted unit, a copy of Skill_5_Obj with its Image and tuowei hidden spins and
        // falls 1200 units over 1 s, then is destroyed.
        for (int i = 0; i < deduct; i++)
        {
            var obj = GameObject.Instantiate(Skill_5_Obj, Skill_5_Obj.transform.parent);
            obj.Find("Image").SetActive(false);
            obj.Find("tuowei").SetActive(false);
            obj.SetActive(true);
            this.TweenMgr.NewSequence().Append(obj.transform.DOLocalRotate(new Vector3(0, 0, 360), 0.3f).SetLoops(-1).SetRelative(true))
                .Append(obj.transform.DOLocalMoveY(-1200, 1f).OnComplete(() => { GameObject.Destroy(obj); }));
        }

        // 门板
        var reduceCount = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_5);
        Skill_5_Obj.SetActive(reduceCount > 0);
        // This count badge is on the original object; the falling copies hide their Image.
        Skill_5_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{reduceCount}";

        // 拖位
        Skill_5_Obj.Find("tuowei").localScale = new Vector3(1, TuoWeiRate, 1);

        // 发射时间压缩
        var fireCount = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_6);
        Skill_6_Obj.SetActive(fireCount > 0);
    }

    private void OnSpineEventSkill7(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        switch (e.Data.Name)
        {
            case "hit1":
                // The three hit events push the car by 20, 40 and 60 through CarMove.
                CmpCarMove.PlayByJiJia(20);
                break;
            case "hit2":
                CmpCarMove.PlayByJiJia(40);
                break;
            case "hit3":
                CmpCarMove.PlayByJiJia(60);

                break;
        }
    }

    void OnSpineShakeSkill4(bool shake)
    {
        // Skips when there is nothing to shake or PlaySkill7 is set.
        if (!shake || this.PlaySkill7)
        {
            return;
        }
        // Waits for the running shake to end so that shakes never stack. The first ShakeTween
        // comes from Init.
        if (this.ShakeTween.IsPlaying())
        {
            return;
        }
        this.ShakeTween = this.TweenMgr.NewSequence();
        this.ShakeTween.Append(this.transform.DOShakePosition(0.1f, 10, 10, 90));
    }

    void DoScaleSkillNum(Transform tran)
    {
        // Caches each transform's first scale by instance id, so calls made mid-pulse return to
        // the true size rather than compounding. The pulse goes to 2x and back, twice, taking 0.8
        // s.
        var key = tran.GetInstanceID();
        float scaleX = tran.localScale.x;
        if (!this.SkillNumScale.TryGetValue(key, out scaleX))
        {
            scaleX = tran.localScale.x;
            this.SkillNumScale.Add(key, tran.localScale.x);
        }
        this.TweenMgr.NewSequence().Append(tran.DOScale(scaleX * 2, 0.2f)).Append(tran.DOScale(scaleX, 0.2f)).SetLoops(2);
    }

    public void SetProgressWeight(bool isFrist)
    {
        // The leading bar is drawn 120 wide; the others are 60.
        this.ProgerssBar.GetComponent<RectTransform>().SetSizeWidth(isFrist ? 120 : 60);
    }
}
