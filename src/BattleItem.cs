/*
 * Drives one camp's row in a live battle race. While the game runs, each frame adds speed-based
 * score, grows the progress bar toward its target width and slides the row toward its target
 * height. Every 15 frames it refreshes the skill badges and reassigns avatars by score. Missiles
 * queued with SetDaoDan fire on frames chosen by JudgeFarmeShoot, at most one per frame. Init
 * supplies the TweenMgr that Update reads every frame, so Init has to run before the first Update.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Serialization;
using TMPro;
using RaldeNix.Extensions;
using DG.Tweening;
using Spine;
using UnityEngine.UI;

public class BattleItem : MonoBehaviour
{
    /// <summary>
    /// Scales the signed step that CompareBarWidth returns before it is added to the bar width.
    /// </summary>
    public static float BarAddPreFrame = 1f;

    public static float YChangePreFrame = 2f;
    /// <summary>
    /// Divisor in CalYChangePreFrame: the row covers one sixteenth of its remaining gap each frame,
    /// so it eases in and slows near the target.
    /// </summary>
    public static int YChangeFrame = 16;

    public TMP_Text   TMPCampName;
    public Text       TextScore;
    public Text       TextSuDu;
    public GameObject ProgerssBar;
    public GameObject AvararParent;
    public GameObject AvararPrefab;

    public GameObject AvararDianZanParent;
    public GameObject AvararDianZanPrefab;


    public Text TipText;

    public Image TipHeadImg;
    public GameObject ShowPoint;

    public SkeletonGraphic Skill4_ShenZhangSkeleton;

    public GameObject TailPos;

    public GameObject HeadPos;



    /// <summary>
    /// Keyed by userId. Its count feeds the per-user speed bonus in GetSuDu and the avatar offset
    /// in OnUserJoin.
    /// </summary>
    private Dictionary<string, UserInfoGame> JoinUserMap = new Dictionary<string, UserInfoGame>();

    /// <summary>
    /// Grows each frame by the current speed in AddScore and is clamped there so it never goes
    /// below zero.
    /// </summary>
    private float TotalScore = 0;

    private GameSkillMgr SkillMgr = new GameSkillMgr();

    public int    Index;
    public string ItemName;

    public GameObject Skill_1_Obj;
    public GameObject Skill_2_Obj;
    public GameObject Skill_3_Obj;
    public GameObject Skill_4_Obj;
    public GameObject Skill_5_Obj;
    public GameObject Skill_6_Obj;
    public GameObject Skill_DianZan;
    public GameObject Skill_DaoDan;

    /// <summary>
    /// Thresholds for the Skill_1 speed-up layers: child i is shown once the Skill_1 total reaches
    /// entry i, so a total of 60 shows the first three.
    /// </summary>
    public static int[] Skill_1_ShowCfg =
    {
        1,
        10,
        50,
        200
    };

    private bool IsGameStart = false;

    /// <summary>
    /// Starts at the row's own y in Init and is later moved by SetTargetY.
    /// </summary>
    private float TargetY;
    /// <summary>
    /// Counts Update calls. It is the time base passed to SkillMgr and drives the 15-frame refresh
    /// and the missile schedule.
    /// </summary>
    private int   FrameIndex = 0;

    /// <summary>
    /// Stays at 100 until SetTargetBarWidth is called.
    /// </summary>
    private  float           BarTargetWhdth = 100f;
    private  ShootPool       DaoDanPool;
    private  Battle          Battle;
    private  TweenMgr        TweenMgr;
    private  List<UserAvatar> userAvatarList  = new List<UserAvatar>();

    /// <summary>
    /// Keeps the latest shake so a new shake is not started while one is still playing.
    /// </summary>
    private Sequence ShakeTween;

    const float ShakeDuration = 0.5f;
    const float ShakeStrength = 8f;

    const float DaoDanShowSecond = 1.5f;


    private void Update()
    {
        // Counted even before the game starts, so the badge refresh and missile firing run in
        // every phase.
        FrameIndex++;
        if (IsGameStart)
        {
            AddScore();
            UpdateBarAndScore();
        }

        // Badge and avatar-rank refresh runs every 15th frame rather than every frame.
        if (FrameIndex % 15 == 0)
        {
            UpdateSkillStatus();
            UpdateUserHead();
        }

        //游戏SKIP
        if (TweenMgr.Stop)
        {
            // Replacing the queue before DoDaoDan runs drops every pending missile, so none fire
            // once tweens are stopped.
            RemainDaoDan = new Dictionary<BattleItem, int>();
        }

        DoDaoDan();
    }

    private void Awake()
    {
        // Paired with the unsubscribe in OnDestroy so the handler does not outlive this object.
        Skill4_ShenZhangSkeleton.AnimationState.Event += OnSpineEventSkill4;
    }

    private void OnDestroy()
    {
        Skill4_ShenZhangSkeleton.AnimationState.Event -= OnSpineEventSkill4;
    }

    public void Init(int index, string Name, TweenMgr tweenMgr, Battle battle)
    {
        Index    = index;
        ItemName = Name;

        Battle    = battle;
        TweenMgr  = tweenMgr;
        // Gives ShakeTween an object up front so ShakeItemByShenZhang can call IsPlaying on its
        // first use.
        ShakeTween = TweenMgr.NewSequence();
        
        TMPCampName.text = $"{index + 1}.{Name}";
        // Bar sprites cycle over 25 images. For example, index 27 loads image number 3.
        var img = Resources.Load<Sprite>($"GameUI/ProgressBar/img_pmgressbar{index % 25 + 1}");
        ProgerssBar.transform.Find("Image").GetComponent<Image>().sprite = img;

        TargetY = transform.localPosition.y;

        // Forces a mesh rebuild so textBounds reflects the new name right away. The avatar row is
        // then placed the name's width plus 20 to the left of the name's x.
        TMPCampName.ForceMeshUpdate();
        var w = TMPCampName.textBounds.size.x;
        var x = TMPCampName.gameObject.transform.localPosition.x - w - 20;
        AvararParent.transform.localPosition = new Vector3(x, 0, 0);

        // The join tip stays hidden until someone joins.
        TipText.transform.parent.gameObject.SetActive(false);
    }

    public void SetShowPoint(bool b)
    {
        ShowPoint.SetActive(b);
    }

    public void OnGameStart()
    {
        IsGameStart = true;
        TextScore.gameObject.SetActive(true);
        TipText.transform.parent.gameObject.SetActive(false);
    }

    public void OnGameEnd()
    {
        IsGameStart = false;
    }

    public void SetTargetBarWidth(float percent)
    {
        // The target is a fraction of the maximum width, raised to at least the minimum, so a
        // percent of 0 still shows the minimum width.
        BarTargetWhdth = GlobalConfig.ProgressBarWidthMax * percent;
        BarTargetWhdth = Mathf.Max(BarTargetWhdth, GlobalConfig.ProgressBarWidthMin);
    }

    /// <summary>
    /// Returns one sixteenth of the remaining gap, or 0 once within one unit. For example, now 0
    /// and target 160 give a step of 10.
    /// </summary>
    private static float CalYChangePreFrame(float now, float target)
    {
        var change = target - now;
        if (Mathf.Abs(change) < 1)
        {
            return 0;
        }

        return change / YChangeFrame;
    }

    /// <summary>
    /// Returns a signed width step: 0 within one unit, otherwise one thirtieth of the gap with a
    /// floor of 1 when both widths are positive, else a step of 1. For example, 100 to 400 steps by
    /// 10, and 100 to 120 steps by 1.
    /// </summary>
    private static float CompareBarWidth(float now, float target)
    {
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


    public void SetTargetY(float y)
    {
        TargetY = y;
    }


    // Skill参与
    public void OnUserJoin(string userId, string nickname, string avatarUrl)
    {
        // A user who already joined is ignored, so there is no second avatar and no second speed
        // bonus.
        if (JoinUserMap.ContainsKey(userId))
            return;

        JoinUserMap.Add(userId, new UserInfoGame
        {
            userInfo = new UserInfoBase { userId = userId, nickname = nickname, avatarUrl = avatarUrl },
            campIndex = Index,
            addGiftScore = 0,
            contentScore = 0,
            dianZhanScore = 0,
        });
        var go = Instantiate(AvararPrefab);
        go.transform.SetParent(AvararParent.transform);
        go.transform.ResetAll();
        var avatarRectTran = go.GetComponent<RectTransform>();
        // Each new avatar sits further left by 36% of its width per joined user. With a width of
        // 100, the third joiner lands at -108. Sibling index 0 draws it behind the earlier
        // avatars.
        go.transform.localPosition = new Vector3(-(JoinUserMap.Count * (avatarRectTran.rect.width * 0.36f)), 0, 0);
        go.transform.SetSiblingIndex(0);
        var item = go.GetComponent<UserAvatar>();
        if (item)
        {
            item.Init(userId, nickname, avatarUrl);
        }

        // Avatars are kept in join order here; UpdateUserHead later relabels them by rank.
        userAvatarList.Add(item);
        // The join tip is shown only before the game starts.
        TipText.transform.parent.gameObject.SetActive(!IsGameStart);
        MyTools.FnLoadHeadImg(TipHeadImg, avatarUrl, 80);
        TipText.text =
                Localization.LangMng.GetData(Localization.Lang.Battle_Key13, MyTools.GetNameAcronym(nickname, 8, 4),
                    MyTools.GetNameAcronym(ItemName, 8, 4));
    }

    public void OnUserUpdateScore(UserInfoGame userInfoGame)
    {
        // Removing and then adding replaces the entry, and also inserts it if the user was never
        // in the map.
        JoinUserMap.Remove(userInfoGame.userInfo.userId);
        JoinUserMap.Add(userInfoGame.userInfo.userId, userInfoGame);
    }

    private void OnSpineEventSkill4(TrackEntry trackEntry, Spine.Event e)
    {
        // The shake and sound are tied to the animation's "hit3" event rather than to its start.
        if (e.Data.Name == "hit3")
        {
            ShakeItemByShenZhang();
            GlobalConfig.PlayAudio("Skill_4", 1f);
        }
    }

    /// <summary>
    /// 用户头像和游戏分数排行
    /// </summary>
    private void UpdateUserHead()
    {
        var list = new List<UserInfoGame>();
        foreach (var (id, userInfoGame) in JoinUserMap)
        {
            list.Add(userInfoGame);
        }

        // Descending order, so index 0 is the highest scorer.
        list.Sort((a, b) => b.GetScore().CompareTo(a.GetScore()));
        // Avatar objects stay in place; slot i is re-initialised with the user ranked i. Extra
        // users beyond the avatar count are logged and skipped.
        for (var i = 0; i < list.Count; i++)
        {
            if (userAvatarList.Count <= i)
            {
                MyDebug.LogWarning($"实际显示头像小于数据 {userAvatarList.Count}, {list.Count}");
                break;
            }

            var userInfo = list[i].userInfo;
            userAvatarList[i].Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }
    }

    /// <summary>
    /// 用户送礼显示，不收分数影响
    /// </summary>
    /// <param name="userInfo"></param>
    /// <param name="skillEnum"></param>
    /// <param name="num"></param>
    public void OnUserSendGift(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        //显示的用户
        for (var i = 0; i < userAvatarList.Count; i++)
        {
            // Only users who currently own an avatar show the gift; the score is unaffected.
            if (userAvatarList[i].GetUserId() == userInfo.userId)
            {
                userAvatarList[i].OnGift(skillEnum, num);
            }
        }
    }

    public void OnUserSkill(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        // FrameIndex is stored as the skill's timestamp, which GetSuDuAdd is later given with the
        // current frame.
        SkillMgr.AddSkill(skillEnum, userInfo.userId, FrameIndex, num);
        // Skill_4 shakes at once and again on the Spine "hit3" event; a second call is ignored
        // while a shake is still playing.
        if (skillEnum == SkillEnum.Skill_4)
        {
            ShakeItemByShenZhang();
        }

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
            case SkillEnum.Skill_6:
                DoScaleSkillNum(Skill_6_Obj.transform.Find("Image"));
                break;
        }
    }

    /// <summary>
    /// Caches each transform's resting scale by instance ID so a pulse started mid-pulse scales
    /// from the original size, not from an enlarged one.
    /// </summary>
    private Dictionary<int, float> SkillNumScale = new Dictionary<int, float>();

    /// <summary>
    /// 数值变化显示动效
    /// </summary>
    /// <param name="tran"></param>
    private void DoScaleSkillNum(Transform tran)
    {
        var instanceID = tran.GetInstanceID();
        var targetScale = tran.localScale.x;
        if (!SkillNumScale.TryGetValue(instanceID, out targetScale))
        {
            targetScale = tran.localScale.x;
            SkillNumScale.Add(instanceID, tran.localScale.x);
        }

        // Doubles the scale and returns it in 0.2 s each, looped twice, so one pulse takes 0.8 s.
        TweenMgr.NewSequence()
               .Append(tran.DOScale(targetScale * 2, 0.2f))
               .Append(tran.DOScale(targetScale, 0.2f))
               .SetLoops(2);
    }

    public void OnDianZan(UserInfoBase userInfo, int num)
    {
        // A like is recorded through the same skill manager as the gift skills.
        SkillMgr.AddSkill(SkillEnum.Skill_DianZan, userInfo.userId, FrameIndex, num);
        Skill_DianZan.SetActive(true);

        //数值变化显示动效
        var skeletonGraphic = Skill_DianZan.GetComponent<SkeletonGraphic>();
        var animationName = "idle";
        // Restarts the non-looping idle animation on track 0 for each like.
        skeletonGraphic.AnimationState.SetAnimation(0, animationName, false);
        // Hides the like effect when its idle animation completes; the handler then removes itself.
        Spine.AnimationState.TrackEntryDelegate complete = null;
        complete = trackEntry =>
        {
            if (trackEntry.Animation.Name == animationName)
            {
                Skill_DianZan.SetActive(false);
                skeletonGraphic.AnimationState.Complete -= complete;
            }
        };
        skeletonGraphic.AnimationState.Complete += complete;

        //头像弹出动效
        var avatarGo = Instantiate(AvararDianZanPrefab, AvararDianZanParent.transform);
        var item = avatarGo.GetComponent<UserAvatar>();
        if (item)
        {
            item.Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }

        avatarGo.transform.localScale = Vector3.one * 0.8f;

        avatarGo.transform.Find("dz").SetActive(true);

        var rect = ProgerssBar.GetComponent<RectTransform>().rect;
        // The avatar slides from 100 left of the bar's left edge to near its right end at 200
        // units per second. For a bar width of 600, it goes from -400 to 200 in 3 s and is then
        // destroyed.
        var beginPos = new Vector3(-rect.width / 2 - 100, 0, 0);
        var endPos = new Vector3((rect.width - 100) / 2 - 50, 0, 0);
        avatarGo.transform.localPosition = beginPos;

        var t = (endPos.x - beginPos.x) / 200;
        TweenMgr.NewSequence()
               .Append(avatarGo.transform.DOLocalMove(endPos, t)
                              .OnComplete(() => { Destroy(avatarGo); }))
               ;
    }

    /// <summary>
    /// Missiles still to fire, counted per target camp.
    /// </summary>
    private Dictionary<BattleItem, int> RemainDaoDan = new Dictionary<BattleItem, int>();

    public void SetDaoDan(ShootPool pool, BattleItem target, int num)
    {
        // The pool from the most recent call is used for every queued missile.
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
        if (RemainDaoDan.Count == 0)
        {
            return;
        }

        var farmeShoot = JudgeFarmeShoot();
        if (farmeShoot == -1)
        {
            return;
        }

        var usedList = new List<BattleItem>();
        System.Random random = new System.Random();
        int farme = 0;
        // Only the entry at the enumeration position picked by JudgeFarmeShoot fires, so at most
        // one missile launches per frame.
        foreach (var (item, num) in RemainDaoDan)
        {
            farme++;
            if (farme == farmeShoot)
            {
                var go = DaoDanPool.GetObjectFromPool();
                var start = new Vector3(TailPos.transform.localPosition.x, transform.localPosition.y - 90, 0);

                var target = new Vector3(item.HeadPos.transform.localPosition.x,
                    item.transform.localPosition.y - 100,
                    0);
                // The curve bulges sideways by 800 plus the vertical gap, capped at 1200. A gap of
                // 300 gives 1100, and a gap of 500 is capped at 1200. The control y sits 200 from
                // the target toward the start.
                var xOffset = 800 + Mathf.Abs((start.y - target.y) / 1.0f);
                xOffset = Mathf.Min(xOffset, 1200);
                var controlY = target.y > start.y ? target.y - 200 : target.y + 200;
                var control = new Vector3(start.x + xOffset, controlY, 0);

                // Random.Next excludes its upper bound, so endpoint jitter is -10 to 9 and control
                // jitter is -50 to 49.
                start = new Vector3(start.x + random.Next(-10, 10), start.y + random.Next(-10, 10));
                target = new Vector3(target.x + random.Next(-10, 10), target.y + random.Next(-10, 10));
                control = new Vector3(control.x + random.Next(-50, 50), control.y + random.Next(-50, 50));

                go.GetComponent<Shoot>()
                  .DoActive(TweenMgr, start, control, target, DaoDanPool, 1
                          , () => { Battle?.ShakeScreen(); });
                usedList.Add(item);
            }
        }

        //计数
        var used = new List<BattleItem>();
        // Counts are decremented after the loop because the dictionary cannot change while it is
        // being enumerated. Targets that reach zero are then removed.
        for (int i = 0; i < usedList.Count; i++)
        {
            RemainDaoDan[usedList[i]] -= 1;
            if (RemainDaoDan[usedList[i]] == 0)
            {
                used.Add(usedList[i]);
            }
        }

        for (int i = 0; i < used.Count; i++)
        {
            RemainDaoDan.Remove(used[i]);
        }
    }

    /// <summary>
    /// Maps FrameIndex mod 5 to a slot: remainder 1 gives 1, remainder 3 gives 2, remainder 0 gives
    /// 3, and remainders 2 and 4 give -1. Frame 13, for example, returns 2.
    /// </summary>
    public int JudgeFarmeShoot()
    {
        if (FrameIndex % 5 - 1 == 0)
        {
            return 1;
        }

        if (FrameIndex % 5 - 3 == 0)
        {
            return 2;
        }

        if (FrameIndex % 5 == 0)
        {
            return 3;
        }

        return -1;
    }

    /// <summary>
    /// Speed is the camp base speed, plus the skill bonus at the current frame, plus a fixed bonus
    /// per joined user. AddScore passes true and the speed label passes false.
    /// </summary>
    public float GetSuDu(bool reduce = true)
    {
        return GlobalConfig.CampBaseSpeed + SkillMgr.GetSuDuAdd(FrameIndex, reduce) +
               GlobalConfig.AddSpeedPreUser * JoinUserMap.Count;
    }

    public float GetScore()
    {
        return TotalScore;
    }

    /// <summary>
    /// 得分获取
    /// </summary>
    private void AddScore()
    {
        if (!IsGameStart)
        {
            return;
        }

        // While CountDownDouble is set, each frame adds twice the speed.
        var speedDouble = GlobalConfig.CountDownDouble ? 2 : 1;

        TotalScore += GetSuDu(true) * speedDouble;

        // Keeps the score from dropping below zero when the summed speed is negative.
        TotalScore = Mathf.Max(0, TotalScore);
    }

    /// <summary>
    ///UI游戏过程变化显示 
    /// </summary>
    private void UpdateBarAndScore()
    {
        TextScore.text = $"{MyTools.MathFlotRound(TotalScore)}";

        var rectTransform     = ProgerssBar.GetComponent<RectTransform>();
        var progerssBarChange = CompareBarWidth(rectTransform.rect.width, BarTargetWhdth) * BarAddPreFrame;
        var progerssBarWidth  = rectTransform.rect.width + progerssBarChange;

        // The score text and HeadPos follow the bar's right end minus 40; other camps aim their
        // missiles at HeadPos.
        rectTransform.SetSizeWidth(progerssBarWidth);
        TextScore.transform.localPosition =
                new Vector3(ProgerssBar.transform.localPosition.x + progerssBarWidth - 40,
                    TextScore.transform.localPosition.y);
        HeadPos.transform.localPosition = new Vector3(ProgerssBar.transform.localPosition.x + progerssBarWidth - 40,
                HeadPos.transform.localPosition.y);

        // Moves the row by the eased step toward TargetY.
        var yChange = CalYChangePreFrame(transform.localPosition.y, TargetY);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + yChange);

        TextSuDu.text = $"{MyTools.MathFlotRound(GetSuDu(false))}";
    }

    /// <summary>
    /// 技能触发显示
    /// </summary>
    private void UpdateSkillStatus()
    {
        //技能1
        var num1 = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_1);
        Skill_1_Obj.SetActive(num1 > 0);
        //jiasu多次拉起
        for (var i = 0; i < Skill_1_ShowCfg.Length; i++)
        {
            var trans = Skill_1_Obj.transform.Find($"Skill_1_JiaSu_1_{i + 1}");

            if (trans)
            {
                trans.gameObject.SetActive(num1 >= Skill_1_ShowCfg[i]);
            }
        }

        //技能2
        var num2 = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_2);
        Skill_2_Obj.SetActive(num2 > 0);
        //技能3
        var num3 = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_3);
        Skill_3_Obj.SetActive(num3 > 0);
        Skill_3_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{num3}";
        //技能4
        var skill5_d_num = SkillMgr.GetSkillDeduct(SkillEnum.Skill_5);
        var num4 = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_4);
        num4 += skill5_d_num;
        Skill_4_Obj.SetActive(num4 > 0);
        Skill_4_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{num4}";
        
        // Each Skill_5 deduction spawns a clone without its number image. The clone spins six 0.3
        // s turns while drifting left for 2 s, then is destroyed.
        for (var i = 0; i < skill5_d_num; i++)
        {
            var obj = Instantiate(Skill_5_Obj, Skill_5_Obj.transform.parent);
            obj.transform.Find("Image").SetActive(false);
            obj.SetActive(true);
            TweenMgr.NewSequence()
                   .Append(obj.transform.DOLocalRotate(new Vector3(0, 0, 360), 0.3f, RotateMode.Fast)
                             .SetRelative(true)
                             .SetLoops(6))
                   .Join(obj.transform.DOLocalMoveX(-600, 2.0f).OnComplete(() => { Destroy(obj); }))
                   ;
        }     
        
        //技能5
        var num5 = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_5);
        Skill_5_Obj.SetActive(num5 > 0);
        Skill_5_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{num5}";
        //技能6
        var num6 = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_6);
        Skill_6_Obj.SetActive(num6 > 0);
        Skill_6_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{num6}";
    }

    /// <summary>
    /// 震动效果
    /// </summary>
    private void ShakeItemByShenZhang()
    {
        // A request that arrives during a running shake is dropped instead of stacking offsets.
        if (ShakeTween.IsPlaying())
        {
            return;
        }

        ShakeTween = TweenMgr.NewSequence()
               .Append(transform.DOShakePosition(ShakeDuration, ShakeStrength))
               ;
    }
}
