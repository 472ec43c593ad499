/*
 * Drives one team lane in a vertical race view. While the game runs, each Update adds the lane's
 * speed to its score, grows the progress bar toward a target height and slides the lane toward a
 * target X. Every 15th frame it refreshes the skill indicators and re-ranks the user avatars by
 * score. Missiles queued through SetDaoDan are launched on set frames of a five-frame cycle. Init
 * supplies TweenMgr and ShakeTween, which the periodic skill refresh and the shake logic rely on.
 */
using System;
using System.Collections.Generic;
using RaldeNix.Extensions;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleItemVertival : MonoBehaviour
{
    public TMP_Text TMPCampName;
    public Text TextScore;
    public Text TextSuDu;
    public GameObject ProgerssBar;
    public GameObject AvararParent;
    public GameObject AvararPrefab; //头像预制体
    public GameObject ShowPoint;//显示点的物体
    public GameObject TailPos;
    public GameObject HeadPos;
    public Image Car;
    public GameObject CarHead;
    public Spine.Unity.SkeletonGraphic Skill7_JiJiaSkeleton;
    public Spine.Unity.SkeletonGraphic Skill4_ShenZhangSkeleton;//技能4 伸长
    public CarMove CmpCarMove;

    private float TotalScore;
    /// <summary>
    /// The goal height that UpdateBarAndScore moves the bar toward step by step. SetTargetBarHeight
    /// changes it, and it never goes below the minimum.
    /// </summary>
    private float BarTargetHeight = GlobalConfig.ProgressBarHeightMin; //进度条的目标高度
    /// <summary>
    /// The current bar height divided by the maximum, floored at 0.3. It is applied as the Y scale
    /// of Skill_5's "tuowei" child.
    /// </summary>
    private float TuoWeiRate = 1; //把进度条当成火箭，火焰强度与快慢
    public int Index; //第几队
    public string ItemName; //队名
    //--- 跳入成功的用户集合
    private Dictionary<string, UserInfoGame> JoinUserMap = new Dictionary<string, UserInfoGame>();

    //---
    public static float BarAddPreFrame = 1; //每帧队伍增加的像素
    public static float YChangePreFrame = 2; //每帧位置移动的数据
    /// <summary>
    /// Divisor for horizontal movement: each frame covers 1/16 of the remaining distance to
    /// TargetX.
    /// </summary>
    public static int YChangeFrame = 16; //位置更新间隔


    private GameSkillMgr SkillMgr = new GameSkillMgr();

    //-- 技能起始位置
    public GameObject Skill_1_Obj;
    public GameObject Skill_2_Obj;
    public GameObject Skill_3_Obj;
    public GameObject Skill_4_Obj;
    public GameObject Skill_5_Obj;
    public GameObject Skill_6_Obj;
    public GameObject Skill_DianZan;
    public GameObject Skill_DaoDan;
    public GameObject AvararDianZanPrefab;
    public GameObject AvararDianZanParent;
    //--
    private bool IsGameStart;

    /// <summary>
    /// One avatar per joined user, in join order. UpdateUserHead re-initializes each slot by score
    /// rank instead of reordering the objects.
    /// </summary>
    private List<UserAvatar> userAvatarList = new List<UserAvatar>();

    //限速技能显示
    public static int[] Skill_1_ShowCfg =
    {
        1, 10, 50, 200
    };

    /// <summary>
    /// Holds the original scale of each pulsed transform, keyed by instance id, so overlapping
    /// pulses don't compound.
    /// </summary>
    private Dictionary<int, float> SkillNumScale = new Dictionary<int, float>();

    private float TargetX;
    /// <summary>
    /// Counts Update calls. It drives the 15-frame refresh and the missile cadence, and is passed
    /// to SkillMgr as the current time.
    /// </summary>
    private int FrameIndex;

    private ShootPool DaoDanPool;
    private BattleVertival BattleVertival;


    /// <summary>
    /// Missiles still to fire, counted per target lane.
    /// </summary>
    private Dictionary<BattleItemVertival, int> RemainDaoDan = new Dictionary<BattleItemVertival, int>();

    private Sequence ShakeTween;
    public TweenMgr TweenMgr;
    /// <summary>
    /// Set from the Skill_6 total on each refresh; it suppresses the Skill_4 shake.
    /// </summary>
    private bool PlaySkill7;

    private void Start()
    {
        // Subscribed here and removed in OnDestroy, so the handler doesn't outlive this object.
        Skill7_JiJiaSkeleton.AnimationState.Event += OnSpineEventSkill7;
    }

    void OnDestroy()
    {
        Skill7_JiJiaSkeleton.AnimationState.Event -= OnSpineEventSkill7;
    }

    private void Update()
    {
        FrameIndex++;

        if (IsGameStart)
        {
            AddScore();
            UpdateBarAndScore();
        }


        // Skill indicators and avatar ranking are refreshed only on every 15th frame.
        if (FrameIndex % 15 == 0)
        {
            UpdateSkillStatus();
            UpdateUserHead();
        }

        // While tweens are stopped, all pending missiles are discarded on every frame.
        if (TweenMgr.Stop)
        {
            RemainDaoDan = new();
        }

        DoDaoDan();
    }

    public void Init(int index, string Name, TweenMgr tweenMgr, BattleVertival battleVertival)
    {
        Index = index;
        ItemName = Name;
        this.BattleVertival = battleVertival;
        TweenMgr = tweenMgr;
        // Created here so that OnSpineShakeSkill4 can check IsPlaying before any shake has
        // started.
        ShakeTween = TweenMgr.NewSequence();
        // Colors cycle through the palette by index. Names longer than one character move to their
        // own line under the number.
        string color = ProgressColor.Colors[index % ProgressColor.Colors.Length];
        string campName = Name.Length > 1 ? ("\n" + Name) : Name;
        TMPCampName.text = $"<color={color}>{index + 1}.{campName}</color>";
        // The sprite suffix runs from 1 to CarNumVertival. For example, with 4 variants, index 5
        // loads variant 2.
        Sprite progressSprite = Resources.Load<Sprite>($"GameUI/ProgressBarV/img_car_progress{index % GlobalConfig.CarNumVertival + 1}");
        this.ProgerssBar.transform.Find("Image").GetComponent<Image>().sprite = progressSprite;
        string carPath = $"GameUI/CarV/img_colour_car{index % GlobalConfig.CarNumVertival + 1}";
        Car.sprite = Resources.Load<Sprite>(carPath);
        // The lane stays where it is until SetTargetX gives it a new target.
        TargetX = transform.localPosition.x;
        TMPCampName.ForceMeshUpdate();
    }


    public void SetShowPoint(bool b)
    {
        ShowPoint.SetActive(b);
    }

    public void OnGameStart()
    {
        IsGameStart = true;
        this.TextScore.gameObject.SetActive(true);
    }

    public void OnGameEnd()
    {
        IsGameStart = false;
    }

    public void SetTargetBarHeight(float percent)
    {
        // Percent is scaled to the maximum height and clamped to the minimum, so a percent of 0
        // yields the minimum height.
        BarTargetHeight = GlobalConfig.ProgressBarHeightMax * percent;
        BarTargetHeight = Mathf.Max(BarTargetHeight, GlobalConfig.ProgressBarHeightMin);
    }

    public void SetTargetX(float x)
    {
        TargetX = x;
    }


    public void OnUserJoin(string userId, string nickname, string avatarUrl)
    {
        // Duplicate joins are ignored, so each user gets only one avatar.
        if (JoinUserMap.ContainsKey(userId))
        {
            return;
        }

        JoinUserMap.Add(userId, new UserInfoGame
        {
            userInfo = new UserInfoBase
            {
                userId = userId,
                nickname = nickname,
                avatarUrl = avatarUrl,
            },
            campIndex = Index,
            addGiftScore = 0,
            contentScore = 0,
            dianZhanScore = 0
        });

        //头像
        GameObject go = Instantiate(AvararPrefab);
        go.transform.SetParent(AvararParent.transform);
        go.transform.ResetAll();
        var rTrans = go.GetComponent<RectTransform>();
        // Avatars stack downward by 0.45 of their width per user. With a width of 100, the third
        // user sits at y = -135.
        go.transform.localPosition = new Vector3(0, -(JoinUserMap.Count * rTrans.rect.width * 0.45f), 0);
        // Moving to sibling 0 draws the newest avatar behind the earlier ones.
        go.transform.SetSiblingIndex(0);
        UserAvatar userAvatar = go.GetComponent<UserAvatar>();
        userAvatar.Init(userId, nickname, avatarUrl);
        userAvatarList.Add(userAvatar);
    }

    public void OnUserUpdateScore(UserInfoGame userInfoGame)
    {
        // Remove does nothing for an unknown id, so this both replaces known entries and adds
        // unknown users, though without an avatar.
        JoinUserMap.Remove(userInfoGame.userInfo.userId);
        JoinUserMap.Add(userInfoGame.userInfo.userId, userInfoGame);
    }


    private void UpdateUserHead()
    {
        var userInfoGames = new List<UserInfoGame>();
        foreach (var (key, value) in JoinUserMap)
        {
            userInfoGames.Add(value);
        }

        // Sorts by score, highest first.
        userInfoGames.Sort((a, b) => b.GetScore().CompareTo(a.GetScore()));


        for (var i = 0; i < userInfoGames.Count; i++)
        {
            // Stops when there are more ranked users than avatar slots.
            if (userAvatarList.Count <= i)
            {
                MyDebug.LogWarning($"实际显示头像小于数据 {userAvatarList.Count}, {userInfoGames.Count}");
                break;
            }

            var userInfoBase = userInfoGames[i].userInfo;
            userAvatarList[i].Init(userInfoBase.userId, userInfoBase.nickname, userInfoBase.avatarUrl);
        }

        CarHead.SetActive(userAvatarList.Count > 0);
        if (userAvatarList.Count > 0)
        {
            var userId = userAvatarList[0].GetUserId();
            // CarHead is re-initialized only when the leader changes.
            if (userId != NowFristId)
            {
                NowFristId = userId;
                CarHead.GetComponent<UserAvatar>().Init(userAvatarList[0]);
            }
        }
    }

    /// <summary>
    /// Id of the user currently shown in CarHead.
    /// </summary>
    private string NowFristId;

    public void OnUserSendGift(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        // There is no break, so every avatar with a matching id receives the gift effect.
        for (var i = 0; i < userAvatarList.Count; i++)
        {
            if (userAvatarList[i].GetUserId() == userInfo.userId)
            {
                userAvatarList[i].OnGift(skillEnum, num);
            }
        }
    }

    public void OnUserSkill(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        // Every skill is recorded with the current frame. Only Skills 3 to 6 pulse their counter
        // here; the indicators update on the next 15-frame refresh.
        SkillMgr.AddSkill(skillEnum, userInfo.userId, FrameIndex, num, false);
        switch (skillEnum)
        {
            case SkillEnum.Skill_1:
                break;
            case SkillEnum.Skill_2:
                break;
            case SkillEnum.Skill_3:
                DoScaleSkillNum(Skill_3_Obj.transform.Find("Image"));
                break;
            case SkillEnum.Skill_4:
                DoScaleSkillNum(Skill_4_Obj.transform.Find("Image"));
                break;
            case SkillEnum.Skill_5:
                DoScaleSkillNum(Skill_5_Obj.transform.Find("Image"));
                break;
            case SkillEnum.Skill_6:
                DoScaleSkillNum(Skill_6_Obj.transform.Find("Image"));
                break;
        }
    }


    public void OnDianZan(UserInfoBase userInfo, int num)
    {
        // A like is recorded as a skill too, so it can affect speed through SkillMgr.
        SkillMgr.AddSkill(SkillEnum.Skill_DianZan, userInfo.userId, FrameIndex, num, false);

        Skill_DianZan.SetActive(true);
        var skeletonGraphic = Skill_DianZan.GetComponent<Spine.Unity.SkeletonGraphic>();
        string animationName = "idle";
        // Restarts the like effect from its start, even if it is already playing.
        skeletonGraphic.AnimationState.SetAnimation(0, animationName, false);
        // Hides the effect when the idle animation ends; the handler then removes itself.
        Spine.AnimationState.TrackEntryDelegate complete = null;
        complete = (trackEntry) =>
        {
            if (trackEntry.Animation.Name == animationName)
            {
                Skill_DianZan.SetActive(false);
                skeletonGraphic.AnimationState.Complete -= complete;
            }
        };
        skeletonGraphic.AnimationState.Complete += complete;

        // Each like spawns its own avatar, which is destroyed when its move finishes.
        GameObject avatarGo = Instantiate(AvararDianZanPrefab, AvararDianZanParent.transform);

        UserAvatar userAvatar = avatarGo.GetComponent<UserAvatar>();
        if (userAvatar)
        {
            userAvatar.Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }

        avatarGo.transform.localScale = Vector3.one * 0.8f;
        avatarGo.transform.Find("dz").localPosition = new Vector3(0, 50);
        avatarGo.transform.Find("dz").SetActive(true);

        Rect rect = this.ProgerssBar.GetComponent<RectTransform>().rect;
        // The avatar rises from the bar's bottom edge to 60 below its top edge.
        Vector3 start = new Vector3(0, -rect.height / 2);
        Vector3 end = new Vector3(0, rect.height / 2 - 60);
        avatarGo.transform.localPosition = start;

        // Constant speed of 200 units per second. For a 400-high bar, it travels 340 units in 1.7
        // seconds.
        float time = (end.y - start.y) / 200;

        Sequence s = TweenMgr.NewSequence();
        s.Append(avatarGo.transform.DOLocalMove(end, time).OnComplete(() =>
        {
            Destroy(avatarGo);
        }));
    }


    public void SetDaoDan(ShootPool pool, BattleItemVertival target, int num)
    {
        // The most recent pool is used for all queued missiles.
        DaoDanPool = pool;
        if (RemainDaoDan.ContainsKey(target))
        {
            RemainDaoDan[target] += num;
        }
        else
        {
            RemainDaoDan.Add(target, num);
        }
    }

    private void DoDaoDan()
    {
        if (RemainDaoDan.Count == 0) return;
        // The result 1, 2 or 3 picks which entry of RemainDaoDan fires this frame; -1 means none
        // fires.
        int value = JudgeFarmeShoot();
        if (value == -1)
        {
            //此帧不发射子弹
            return;
        }


        List<BattleItemVertival> rm = new List<BattleItemVertival>();
        System.Random rd = new System.Random();
        int idx = 0;

        // Only the entry at position value in enumeration order fires. With two targets, frames
        // that return 3 fire nothing.
        foreach (var (key, v) in RemainDaoDan)
        {
            idx++;
            if (idx == value)
            {
                var shootObj = DaoDanPool.GetObjectFromPool();
                // Each missile starts below this lane's tail and ends below the target lane's
                // head.
                var start = new Vector3(transform.localPosition.x, TailPos.transform.localPosition.y - 90, 0);
                var end = new Vector3(key.transform.localPosition.x, key.HeadPos.transform.localPosition.y - 110, 0);

                // The arc height is 600 plus the horizontal distance, capped at 900. A distance of
                // 200 gives 800, and a distance of 500 is capped at 900. The control point sits
                // 200 units back toward the start.
                float middleY = 600 + Mathf.Abs((start.x - end.x) / 1);
                middleY = Mathf.Min(middleY, 900);
                float middleX = end.x > start.x ? end.x - 200 : end.x + 200;
                var middle = new Vector3(middleX,start.y + middleY);
                
                // Next excludes its upper bound, so the endpoints shift by -10 to 9 and the
                // control point by -50 to 49.
                start = new Vector3(start.x + rd.Next(-10, 10), start.y + rd.Next(-10, 10));
                end = new Vector3(end.x + rd.Next(-10, 10), end.y + rd.Next(-10, 10));
                middle = new Vector3(middle.x + rd.Next(-50, 50), middle.y + rd.Next(-50, 50));

                var shoot = shootObj.GetComponent<Shoot>();
                shoot.DoActive(TweenMgr, start, middle, end, DaoDanPool, 1, () =>
                {
                    BattleVertival?.ShakeScreen();
                });
                // Counts are decremented after the loop, because changing the dictionary during
                // foreach would throw.
                rm.Add(key);
            }
        }


        List<BattleItemVertival> rmValue = new();
        for (int i = 0; i < rm.Count; i++)
        {
            RemainDaoDan[rm[i]] -= 1;
            if (RemainDaoDan[rm[i]] == 0)
            {
                rmValue.Add(rm[i]);
            }
        }

        // Targets that reach zero are removed in a separate pass for the same reason.
        for (int i = 0; i < rmValue.Count; i++)
        {
            RemainDaoDan.Remove(rmValue[i]);
        }
    }


    /**
     * 判断此帧是否发射导弹 返回发射次数 数量决定子弹候选人
     */
    public int JudgeFarmeShoot()
    {
        // By FrameIndex % 5: 1 returns 1, 3 returns 2, 0 returns 3, and 2 or 4 return -1. That
        // allows at most three launches per five frames.
        if (FrameIndex % 5 - 1 == 0) return 1;
        if (FrameIndex % 5 - 3 == 0) return 2;
        if (FrameIndex % 5 == 0) return 3;
        return -1;
    }


    public float GetSuDu(bool reduce = true)
    {
        // Base speed plus the skill bonus at this frame plus a bonus per joined user. The reduce
        // flag is passed on to SkillMgr.
        return GlobalConfig.CampBaseSpeed + SkillMgr.GetSuDuAdd(FrameIndex, reduce) + GlobalConfig.AddSpeedPreUser * JoinUserMap.Count;
    }

    public float GetScore()
    {
        return this.TotalScore;
    }

    private void AddScore()
    {
        if (!IsGameStart) return;
        // While CountDownDouble is set, each frame adds twice the speed.
        int doubleScore = GlobalConfig.CountDownDouble ? 2 : 1;
        this.TotalScore += GetSuDu(reduce: true) * doubleScore;
        // Clamps at zero, so a negative speed cannot push the score below zero.
        this.TotalScore = Mathf.Max(0, this.TotalScore);
    }

    private void UpdateBarAndScore()
    {
        // Rounded to two decimals, then truncated to an int for display.
        this.TextScore.text = $"{(int)MyTools.MathFlotRound(this.TotalScore, 2)}";

        var rect = this.ProgerssBar.GetComponent<RectTransform>().rect;
        float addNum = CompareBarWidth(rect.height, BarTargetHeight) * BarAddPreFrame;

        var targetH = rect.height + addNum;
        TuoWeiRate = Mathf.Max(0.3f, targetH / GlobalConfig.ProgressBarHeightMax);
        this.ProgerssBar.GetComponent<RectTransform>().SetSizeHeight(targetH);
        // Keeps HeadPos 30 units above the top of the bar.
        HeadPos.transform.localPosition = new Vector3(HeadPos.transform.localPosition.x,
            this.ProgerssBar.transform.localPosition.y + targetH + 30);
        // Despite the method name, this moves the lane along X toward TargetX.
        float xOffset = CalYChangePreFrame(transform.localPosition.x, TargetX);
        transform.localPosition = new Vector3(transform.localPosition.x + xOffset, transform.localPosition.y);
        
        // Shows the speed with reduce false, so the displayed value can differ from the one that
        // adds score.
        this.TextSuDu.text = $"{MyTools.MathFlotRound(GetSuDu(reduce: false), 2)}";
    }

    private void UpdateSkillStatus()
    {
        //技能1 加速
        var skill1Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_1);
        Skill_1_Obj.SetActive(skill1Num > 0);
       
        for (var i = 0; i < Skill_1_ShowCfg.Length; i++)
        {
            var uiSkillBg = Skill_1_Obj.transform.Find($"Skill_1_JiaSu_1_{i + 1}");
            if (uiSkillBg)
            {
                uiSkillBg.gameObject.SetActive(skill1Num >= Skill_1_ShowCfg[i]);
            }
        }

        //技能2 减速
        var skill2Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_2);
        Skill_2_Obj.SetActive(skill2Num > 0);
        //技能3 闪光
        var skill3Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_3);
        Skill_3_Obj.SetActive(skill3Num > 0);
        Skill_3_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill3Num}";

        //技能5 伸长
        var RemoveNum = SkillMgr.GetSkillDeduct(SkillEnum.Skill_5);
        var skill4Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_4);
        skill4Num += RemoveNum;
        Skill_4_Obj.SetActive(skill4Num > 0);
        Skill_4_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill4Num}";
        // Uses PlaySkill7 from the previous refresh, because it is assigned only at the end of
        // this method.
        OnSpineShakeSkill4(skill4Num > 0);


        for (int i = 0; i < RemoveNum; i++)
        {
            // The clone hides its Image and tuowei children. It spins six 0.3-second turns while
            // dropping to y = -1200 over 2 seconds, then is destroyed.
            GameObject obj = Instantiate(Skill_5_Obj, Skill_5_Obj.transform.parent);
            obj.transform.Find("Image").SetActive(false);
            obj.transform.Find("tuowei").SetActive(false);
            obj.SetActive(true);
            Sequence s = TweenMgr.NewSequence();
            s.Append(obj.transform.DOLocalRotate(new Vector3(0, 0, 360), 0.3f, RotateMode.Fast)
                .SetRelative().SetLoops(6));
            s.Join(obj.transform.DOLocalMoveY(-1200, 2).OnComplete(() =>
            {
                Destroy(obj);
            }));
        }

        //技能6 缩短
        var skill5Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_5);
        Skill_5_Obj.SetActive(skill5Num > 0);
        Skill_5_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill5Num}";
        var rootTran = Skill_5_Obj.transform.Find("tuowei");
        // The tail scales with bar height through TuoWeiRate.
        rootTran.localScale = new Vector3(1, TuoWeiRate, 1);
        //技能7 吉吉
        var skill6Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_6);
        Skill_6_Obj.SetActive(skill6Num > 0);
        Skill_6_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill6Num}";

        PlaySkill7 = skill6Num > 0;
    }


    /**
     * 计算当前帧队伍y方向的变化数据
     */
    static float CalYChangePreFrame(float now, float target)
    {
        // Moves 1/16 of the gap and snaps to zero under 1 unit. For example, a gap of 160 gives
        // 10.
        var chaZhi = target - now;
        if (Mathf.Abs(chaZhi) < 1)
        {
            return 0;
        }

        return chaZhi / YChangeFrame;
    }

    /**
     * 对比两个数据具体大小
     */
    static float CompareBarWidth(float now, float target)
    {
        // Returns zero within 1 unit. When both values are positive, the step is the gap divided
        // by 30, but at least 1: from 100 to 400 gives 10, and from 390 to 400 gives 1. Otherwise
        // the step is plus or minus 1.
        if (Mathf.Abs(target - now) < 1)
        {
            return 0;
        }

        if (now > 0 && target > 0)
        {
            return Mathf.Max(Mathf.Abs(target - now) / 30, 1) * (target > now ? 1 : -1);
        }

        return (target > now ? 1 : -1);
    }


    /**
     * 吉吉动画
     */
    void OnSpineEventSkill7(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        //减速
        switch (e.Data.Name)
        {
            // Each hit event passes a larger value to PlayByJiJia: 20, 40, then 80.
            case "hit1":
                CmpCarMove.PlayByJiJia(20);
                break;
            case "hit2":
                CmpCarMove.PlayByJiJia(40);
                break;
            case "hit3":
                CmpCarMove.PlayByJiJia(80);
                break;
        }
    }

    void OnSpineShakeSkill4(bool shake)
    {
        //伸长
        if (!shake) return;
        // No shake while the Skill_6 animation is active.
        if (PlaySkill7)
        {
            return;
        }

        // Shakes are never stacked; a new one starts only after the previous one ends.
        if (ShakeTween.IsPlaying())
        {
            return;
        }

        ShakeTween = TweenMgr.NewSequence();
        ShakeTween.Append(transform.DOShakePosition(0.1f, 10, 10, 90, false, true));
    }


    /**
     * 放大缩小显示数字
     */
    private void DoScaleSkillNum(Transform tran)
    {
        var id = tran.GetInstanceID();
        float scale = tran.localScale.x;
        // The first call caches the current scale. Later calls reuse the cached value, so a pulse
        // that starts mid-scale still returns to the original size.
        if (!SkillNumScale.TryGetValue(id, out scale))
        {
            scale = tran.localScale.x;
            SkillNumScale.Add(id, tran.localScale.x);
        }

        Sequence seq = TweenMgr.NewSequence();

        // Scales to double and back twice, 0.8 seconds in total.
        seq.Append(tran.DOScale(scale * 2, 0.2f)).Append(tran.DOScale(scale, 0.2f)).SetLoops(2);
    }

    public void SetProgressWeight(bool isFrist)
    {
        // The bar is 120 wide for the first lane and 60 for the others.
        ProgerssBar.GetComponent<RectTransform>().SetSizeWidth(isFrist ? 120 : 60);
    }
}
