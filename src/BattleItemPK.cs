/*
 * Drives one camp's row in a PK battle display. The row has a progress bar that eases toward a
 * target width, a score that grows every frame, a vertical slot it glides to, avatars of joined
 * users, skill badges, like animations and missile shots aimed at other rows. Callers push state
 * in through SetScore, SetTargetBarWidth, SetTargetY, the OnUser* methods and SetDaoDan. Update
 * then advances the score, bar and position each frame, refreshes skill badges and avatar order
 * every 15 frames, and fires queued missiles on frames picked by JudgeFarmeShoot. Init must be
 * called before the first Update, because Update reads TweenMgr, which only Init assigns.
 */
using System.Collections.Generic;
using RaldeNix.Extensions;
using DG.Tweening;
using Localization;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Event = Spine.Event;
using Random = System.Random;

public class BattleItemPK : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds and strength in units of the position shake played by
    /// ShakeItemByShenZhang.
    /// </summary>
    private const float ShakeDuration = 0.5f;
    private const float ShakeStrength = 8f;

    public TMP_Text TMPCampName;
    public Text TextScore;
    public Text TextSuDu;
    public GameObject ProgerssBar;

    public GameObject AvararParent;
    public GameObject AvararPrefab;

    public GameObject AvararDianZanParent;
    public GameObject AvararDianZanPrefab;

    public Text TipText;
    public Image TipHeadImg;
    /// <summary>
    /// Bar width in UI units at percent 1 in SetTargetBarWidth. MinBar is the smallest target width
    /// allowed.
    /// </summary>
    public static float MaxBar = 660;
    public static float MinBar = 100;
    /// <summary>
    /// Multiplier applied to the signed per-frame step that CompareBarWidth returns.
    /// </summary>
    public static float BarAddPreFrame = 1;
    public static float YChangePreFrame = 2;
    /// <summary>
    /// Divisor in CalYChangePreFrame, so each frame the row covers 1/16 of its remaining vertical
    /// gap.
    /// </summary>
    public static int YChangeFrame = 16;
    public GameObject ShowPoint;
    public SkeletonGraphic Skill4_ShenZhangSkeleton;
    public GameObject TailPos;
    public GameObject HeadPos;

    /// <summary>
    ///     分每秒
    /// </summary>
    private float ScoreSpeed;

    private float TotalScore;
    public int Index;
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
    /// Ascending thresholds for the Skill_1 badge children: child i+1 is shown when the Skill_1
    /// total is at least entry i. For example, a total of 60 shows children 1 to 3.
    /// </summary>
    public static int[] Skill_1_ShowCfg = { 1, 10, 50, 200 };
    private bool IsGameStart;

    /// <summary>
    /// Starts at MinBar so the bar has a visible target before SetTargetBarWidth is first called.
    /// </summary>
    private float BarTargetWhdth = MinBar;

    /// <summary>
    /// One entry per userId. It holds the per-user scores that UpdateUserHead ranks.
    /// </summary>
    private Dictionary<string, UserInfoGame> JoinUserMap = new Dictionary<string, UserInfoGame>();
    private float TargetY;

    private int FrameIndex;
    private GameSkillMgr SkillMgr = new GameSkillMgr();
    private int SkillIndex;
    /// <summary>
    /// Avatar widgets in creation order. UpdateUserHead rebinds them so widget i shows the user
    /// ranked i.
    /// </summary>
    private List<UserAvatar> userAvatarList = new List<UserAvatar>();
    private Sequence ShakeTween;
    /// <summary>
    /// Keyed by transform instance id. It stores each badge image's first-seen scale, so
    /// overlapping pulses return to that scale and do not compound.
    /// </summary>
    private Dictionary<int, float> SkillNumScale = new Dictionary<int, float>();
    private ShootPool DaoDanPool;
    /// <summary>
    /// Number of missiles still to fire at each target row.
    /// </summary>
    private Dictionary<BattleItemPK, int> RemainDaoDan = new Dictionary<BattleItemPK, int>();
    private BattlePK BattlePK;
    private TweenMgr TweenMgr;

    private void Update()
    {
        // Frame counter that drives the 15-frame refresh, the shot cadence and the ids given to
        // likes.
        FrameIndex++;
        if (IsGameStart)
        {
            AddScore();
            UpdateBarAndScore();
        }

        if (FrameIndex % 15 == 0)
        {
            UpdateSkillStatus();
            UpdateUserHead();
        }

        // Once the tween manager reports Stop, every queued missile is dropped before DoDaoDan
        // runs.
        if (TweenMgr.Stop) RemainDaoDan.Clear();

        DoDaoDan();
        SkillMgr.GetSuDuAdd(FrameIndex);
    }

    private void Awake()
    {
        // Subscribes to the Skill_4 skeleton's Spine events. OnDestroy removes the same handler.
        Skill4_ShenZhangSkeleton.AnimationState.Event += OnSpineEventSkill4;
    }


    private void OnDestroy()
    {
        Skill4_ShenZhangSkeleton.AnimationState.Event -= OnSpineEventSkill4;
    }

    public void Init(int index, string Name, TweenMgr tweenMgr, BattlePK battlePk)
    {
        Index = index;
        ItemName = Name;
        BattlePK = battlePk;
        TweenMgr = tweenMgr;
        ShakeTween = TweenMgr.NewSequence();
        // Shows the 0-based index as 1-based, e.g. index 0 with name A gives "1.A".
        TMPCampName.text = $"{index + 1}.{Name}";
        // Bar sprites cycle through 25 images: index 0 loads img_pmgressbar1, and index 25 wraps
        // back to it.
        var icon = Resources.Load<Sprite>($"GameUI/ProgressBar/img_pmgressbar{index % 25 + 1}");

        ProgerssBar.transform.Find("Image").GetComponent<Image>().sprite = icon;
        // TargetY starts at the current height, so the row stays still until SetTargetY is called.
        TargetY = base.transform.localPosition.y;
        TMPCampName.ForceMeshUpdate();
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
        // percent is a fraction of MaxBar, floored at MinBar. Example: 0.1 gives 66, which becomes
        // 100. NaN (every score 0) is floored too.
        BarTargetWhdth = MaxBar * percent;
        if (!(BarTargetWhdth >= MinBar)) BarTargetWhdth = MinBar;
    }

    public void SetTargetY(float y)
    {
        TargetY = y;
    }

    public void OnUserJoin(string userId, string nickname, string avatarUrl)
    {
        // A repeat join for the same userId does nothing, so no second avatar is created.
        if (JoinUserMap.ContainsKey(userId))
        {
            return;
        }

        JoinUserMap.Add(userId,
            new UserInfoGame
            {
                userInfo = new UserInfoBase
                    { userId = userId, nickname = nickname, avatarUrl = avatarUrl },
                campIndex = Index,
                addGiftScore = 0, contentScore = 0, dianZhanScore = 0
            });

        var userHeadp = Instantiate(AvararPrefab);
        userHeadp.transform.SetParent(AvararParent.transform); // 设置父节点
        userHeadp.transform.ResetAll(); // 重置位置
        var width = userHeadp.GetComponent<RectTransform>().rect.width;
        // Each new avatar goes further left by 0.36 of its width per joined user; with width 100
        // and a third user, x is -108. SetSiblingIndex(0) moves it first among its siblings.
        userHeadp.transform.localPosition = new Vector3(-JoinUserMap.Count * width * 0.36f, 0, 0);
        userHeadp.transform.SetSiblingIndex(0);
        var userAvatar = userHeadp.GetComponent<UserAvatar>();
        if (userAvatar) userAvatar.Init(userId, nickname, avatarUrl);
        userAvatarList.Add(userAvatar);
        // The join tip is shown only before the game starts.
        TipText.transform.parent.gameObject.SetActive(!IsGameStart);
        MyTools.FnLoadHeadImg(TipHeadImg, avatarUrl, 80);
        TipText.text =
            LangMng.GetData(Lang.Battle_Key13, MyTools.GetNameAcronym(nickname, 8, 4),
                MyTools.GetNameAcronym(ItemName, 8, 4));
    }

    public void OnUserUpdateScore(UserInfoGame userInfoGame)
    {
        // Remove and Add replace the entry. For an unknown userId this adds a user who has no
        // avatar, which makes UpdateUserHead stop early with its warning.
        JoinUserMap.Remove(userInfoGame.userInfo.userId);
        JoinUserMap.Add(userInfoGame.userInfo.userId, userInfoGame);
    }


    private void OnSpineEventSkill4(TrackEntry trackEntry, Event e)
    {
        // Only the "hit" event in the Skill_4 animation triggers the shake and sound.
        if (e.Data.Name == "hit")
        {
            ShakeItemByShenZhang();
            GlobalConfig.PlayAudio("Skill_4");
        }
    }

    /// <summary>
    ///     更新头像队列
    /// </summary>
    private void UpdateUserHead()
    {
        //待更新的
        List<UserInfoGame> mWaitUpdateAvatar = new List<UserInfoGame>();
        // Copies every user, then sorts by descending score, so the top scorer is bound to the
        // first widget.
        foreach (var (key, userInfoGame) in JoinUserMap)
            mWaitUpdateAvatar.Add(userInfoGame);
        mWaitUpdateAvatar.Sort((a, b) => b.GetScore().CompareTo(a.GetScore()));
        for (var i = 0; i < mWaitUpdateAvatar.Count; i++)
        {
            // When there are fewer widgets than users, the rest are left unbound and a warning is
            // logged once per refresh.
            if (userAvatarList.Count <= i)
            {
                MyDebug.LogWarning.Invoke($"实际显示头像小于数据 {userAvatarList.Count}, {mWaitUpdateAvatar.Count}");
                return;
            }

            var userInfo = mWaitUpdateAvatar[i].userInfo;
            userAvatarList[i].Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }
    }


    public void OnUserSendGift(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        // Forwards the gift to every avatar widget currently bound to this user.
        for (var i = 0; i < userAvatarList.Count; i++)
            if (userAvatarList[i].GetUserId() == userInfo.userId)
                userAvatarList[i].OnGift(skillEnum, num);
    }

    public void OnUserSkill(UserInfoBase userInfo, SkillEnum skillEnum, int num, int remainFrame, int skill5Cut = 0)
    {
        // Each skill gets the next id from the SkillIndex counter, so ids are distinct within this
        // row.
        var skillId = SkillIndex;
        SkillIndex++;
        SkillMgr.AddSkill(skillEnum, userInfo.userId, skillId, num, true, remainFrame, skill5Cut);
        // Skill_4 shakes the row at once, and the Spine "hit" event can shake it again;
        // ShakeItemByShenZhang ignores the call while a shake is playing.
        if (skillEnum == SkillEnum.Skill_4) ShakeItemByShenZhang();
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
            default:
                break;
        }
    }

    public void OnDianZan(UserInfoBase userInfo, int num)
    {
        // A like uses FrameIndex as its id, so two likes in the same frame share an id.
        SkillMgr.AddSkill(SkillEnum.Skill_DianZan, userInfo.userId, FrameIndex, num);
        Skill_DianZan.SetActive(true);
        var skeletonGraphic = Skill_DianZan.GetComponent<SkeletonGraphic>();
        var animationName = "idle";
        skeletonGraphic.AnimationState.SetAnimation(0, animationName, false);
        // Hides the object when "idle" completes, and removes itself then.
        Spine.AnimationState.TrackEntryDelegate complete = null;
        complete = trackEntry =>
        {
            if (trackEntry.Animation.Name == animationName) { Skill_DianZan.SetActive(false); skeletonGraphic.AnimationState.Complete -= complete; }
        };
        skeletonGraphic.AnimationState.Complete += complete;
        //点赞头像
        var avatarGo = Instantiate(AvararDianZanPrefab, AvararDianZanParent.transform);
        var userAvatar = avatarGo.GetComponent<UserAvatar>();
        if (userAvatar) userAvatar.Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        avatarGo.transform.localScale = Vector3.one * 0.8f;
        avatarGo.transform.Find("dz").SetActive(true);
        var progressRect = ProgerssBar.GetComponent<RectTransform>().rect;
        // The avatar moves at 200 units per second from left of the bar to near its right end.
        // With bar width 400, it goes from -300 to 100 in 400 / 200 = 2 seconds, then is
        // destroyed.
        var startLocalPos = new Vector3(-progressRect.width / 2 - 100, 0, 0);
        var endLocalPos = new Vector3((progressRect.width - 100) / 2 - 50, 0, 0);
        avatarGo.transform.localPosition = startLocalPos;
        var duration = (endLocalPos.x - startLocalPos.x) / 200;
        avatarGo.transform.DOLocalMove(endLocalPos, duration)
            .OnComplete(() => { Destroy(avatarGo); });
    }

    public void SetDaoDan(ShootPool pool, BattleItemPK target, int num)
    {
        DaoDanPool = pool;
        // More missiles at the same target add to its existing count.
        if (RemainDaoDan.ContainsKey(target))
            RemainDaoDan[target] += num;
        else
            RemainDaoDan.Add(target, num);
    }

    private void DoDaoDan()
    {
        if (RemainDaoDan.Count == 0)
            return;

        // Picks the 1st, 2nd or 3rd pending target in the dictionary's enumeration order, so at
        // most one missile fires per frame. Targets after the third wait until earlier ones are
        // used up.
        var index = JudgeFarmeShoot();
        if (index == -1)
            return;

        var shootQueue = new List<BattleItemPK>();
        var random = new Random();
        var count = 0;

        foreach (var item in RemainDaoDan)
        {
            count++;
            if (count == index)
            {
                var obj = DaoDanPool.GetObjectFromPool(false);

                var startPos = new Vector3(TailPos.transform.localPosition.x, base.transform.localPosition.y - 90, 0);

                var endPos = new Vector3(item.Key.HeadPos.transform.localPosition.x,
                    item.Key.transform.localPosition.y - 100, 0);
                // The control point lies 800 units forward plus the vertical gap, capped at 1200.
                // A gap of 300 gives 1100, and a gap of 500 gives 1300, capped to 1200.
                var xlength = 800 + Mathf.Abs((startPos.y - endPos.y) / 1f);

                xlength = Mathf.Min(xlength, 1200);

                // The control point's height sits 200 units from the end point, on the side toward
                // the start, which bends the curve.
                var y = endPos.y > startPos.y ? endPos.y - 200 : endPos.y + 200;

                var controlPos = new Vector3(startPos.x + xlength, y);

                // random.Next(-10, 10) gives -10 to 9, so each shot varies slightly. The control
                // point varies by -50 to 49.
                startPos = new Vector3(startPos.x + random.Next(-10, 10), startPos.y + random.Next(-10, 10));
                endPos = new Vector3(endPos.x + random.Next(-10, 10), endPos.y + random.Next(-10, 10));
                controlPos = new Vector3(controlPos.x + random.Next(-50, 50), controlPos.y + random.Next(-50, 50));

                obj.GetComponent<Shoot>().DoActive(TweenMgr, startPos, controlPos, endPos, DaoDanPool, 1,
                    () => { BattlePK?.ShakeScreen(); });
                shootQueue.Add(item.Key);
            }
        }

        var needRemoveKey = new List<BattleItemPK>();
        // Counts are decremented after the loop, so the dictionary is not changed while it is
        // being enumerated. Targets that reach zero are then removed.
        for (var i = 0; i < shootQueue.Count; i++)
        {
            RemainDaoDan[shootQueue[i]] -= 1;
            if (RemainDaoDan[shootQueue[i]] == 0)
                needRemoveKey.Add(shootQueue[i]);
        }

        for (var i = 0; i < needRemoveKey.Count; i++)
            RemainDaoDan.Remove(needRemoveKey[i]);
    }


    public int JudgeFarmeShoot()
    {
        // By FrameIndex % 5: a remainder of 1 gives 1, 3 gives 2, 0 gives 3, and 2 or 4 give -1
        // (no shot). For example, frame 13 gives 2.
        if (FrameIndex % 5 - 1 == 0) return 1;

        if (FrameIndex % 5 - 3 == 0) return 2;

        if (FrameIndex % 5 == 0) return 3;

        return -1;
    }


    public float GetScore()
    {
        return TotalScore;
    }

    public void SetScore(float score, float speed)
    {
        TotalScore = score;
        ScoreSpeed = speed;
    }

    /// <summary>
    ///     每帧增加的值
    /// </summary>
    private void AddScore()
    {
        if (!IsGameStart)
            return;

        // ScoreSpeed is added once per frame, so the real rate depends on the frame rate. A
        // negative speed cannot push the total below 0.
        TotalScore += ScoreSpeed;
        TotalScore = Mathf.Max(0, TotalScore);
    }


    private void UpdateBarAndScore()
    {
        TextScore.text = $"{MyTools.MathFlotRound(TotalScore, 2)}";
        var progerssBarRectTransform = ProgerssBar.GetComponent<RectTransform>();
        // The width moves toward BarTargetWhdth by the CompareBarWidth step. The score text and
        // HeadPos follow the bar's right end, 40 units inside it.
        var width = CompareBarWidth(progerssBarRectTransform.rect.width, BarTargetWhdth) * BarAddPreFrame;
        var toWidth = progerssBarRectTransform.rect.width + width;
        progerssBarRectTransform.SetSizeWidth(toWidth);
        TextScore.transform.localPosition = new Vector3(ProgerssBar.transform.localPosition.x + toWidth - 40,
            TextScore.transform.localPosition.y);
        HeadPos.transform.localPosition =
            new Vector3(ProgerssBar.transform.localPosition.x + toWidth - 40, HeadPos.transform.localPosition.y);
        // Eases the row toward TargetY. A gap of 160 moves 10 units on the first frame, and
        // movement stops once the gap is under 1.
        var changeY = CalYChangePreFrame(base.transform.localPosition.y, TargetY);
        base.transform.localPosition = new Vector3(base.transform.localPosition.x,
            base.transform.localPosition.y + changeY);
    }


    private void UpdateSkillStatus()
    {
        var skill1Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_1);
        Skill_1_Obj.SetActive(skill1Num > 0);
        for (var i = 0; i < Skill_1_ShowCfg.Length; i++)
        {
            var child = Skill_1_Obj.transform.Find($"Skill_1_JiaSu_1_{i + 1}");
            // A missing child is skipped, so the prefab may have fewer than four level children.
            if (child) child.gameObject.SetActive(skill1Num >= Skill_1_ShowCfg[i]);
        }


        var skill2Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_2);
        Skill_2_Obj.SetActive(skill2Num > 0);
        var skill3Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_3);
        Skill_3_Obj.SetActive(skill3Num > 0);
        Skill_3_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill3Num}";
        var skill5Deduct = SkillMgr.GetSkillDeduct(SkillEnum.Skill_5);
        var skill4Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_4);
        // The Skill_4 badge count includes the Skill_5 deduction for this refresh.
        skill4Num += skill5Deduct;
        Skill_4_Obj.SetActive(skill4Num > 0);
        Skill_4_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill4Num}";

        //extra - skill5 扣除数量 
        for (var i = 0; i < skill5Deduct; i++)
        {
            var obj = Instantiate(Skill_5_Obj, Skill_5_Obj.transform.parent);
            obj.transform.Find("Image").SetActive(false); //关闭图标
            obj.SetActive(true);
            var seq = TweenMgr.NewSequence();
            seq.Append(obj.transform.DOLocalRotate(new Vector3(0, 0, 360), 0.3f).SetRelative(true).SetLoops(6));
            seq.Join(obj.transform.DOLocalMoveX(-600, 2).OnComplete(() => { Destroy(obj); }));
        }

        var skill5Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_5);
        Skill_5_Obj.SetActive(skill5Num > 0);
        Skill_5_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill5Num}";

        var skill6Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_6);
        Skill_6_Obj.SetActive(skill6Num > 0);
        Skill_6_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill6Num}";
    }

    private void ShakeItemByShenZhang()
    {
        // A shake already playing is not restarted, so hits that arrive quickly do not stack.
        if (ShakeTween.IsPlaying()) return;

        ShakeTween = TweenMgr.NewSequence();
        ShakeTween.Append(transform.DOShakePosition(ShakeDuration, ShakeStrength));
    }


    private static float CalYChangePreFrame(float now, float target)
    {
        var offsetV = target - now;
        if (Mathf.Abs(offsetV) < 1) return 0;
        return offsetV / YChangeFrame;
    }

    private static float CompareBarWidth(float now, float target)
    {
        if (Mathf.Abs(target - now) < 1) return 0;

        // The step is 1/30 of the gap, at least 1, with its sign toward the target. From 100 to
        // 400 it moves 10 per frame. If either width is not positive, the step is a fixed 1.
        if (now > 0 && target > 0) return Mathf.Max(Mathf.Abs(target - now) / 30, 1) * (target > now ? 1 : -1);
        return target > now ? 1 : -1;
    }

    private void DoScaleSkillNum(Transform tran)
    {
        var id = tran.GetInstanceID();
        var orignalScale = tran.localScale.x;
        // TryGetValue overwrites the local with the stored first scale. The badge grows to twice
        // that scale and back in 0.2 s each way, and the pulse runs twice.
        if (SkillNumScale.TryGetValue(id, out orignalScale) == false)
        {
            orignalScale = tran.localScale.x;
            SkillNumScale.Add(id, tran.localScale.x);
        }

        TweenMgr.NewSequence().Append(tran.DOScale(orignalScale * 2, 0.2f))
            .Append(tran.DOScale(orignalScale, 0.2f))
            .SetLoops(2);
    }
}
