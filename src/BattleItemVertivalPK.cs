/*
 * A Unity component that runs one camp's lane in a vertical race. Each frame while the game runs,
 * the score grows by a set speed, the progress bar eases toward a target height, and the item
 * slides toward a target X. Joined players get avatars stacked under the bar, which are re-sorted
 * by score every 15 frames, and the leader is also shown on the car head. Gifts, skills and likes
 * are recorded in a GameSkillMgr, whose totals drive the skill icons, shake and effects and feed
 * GetSuDu. Missiles queued by SetDaoDan fire at other items on set frames, so Init must run before
 * the first Update, which reads TweenMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using RaldeNix.Extensions;
using TMPro;
using System;
public class BattleItemVertivalPK : MonoBehaviour
{
    /// <summary>
    /// Multiplies the per-frame bar step that CompareBarWidth returns.
    /// </summary>
    public static float BarAddPreFrame = 1;
    public static float YChangePreFrame = 2;
    /// <summary>
    /// Divisor in CalYChangePreFrame: each frame covers 1/16 of the remaining horizontal gap.
    /// </summary>
    public static int YChangeFrame = 16;

    [Header("需要动态设置的项目")]
    public TMP_Text TMPCampName;
    public Text TextScore;
    public Text TextSuDu;
    public GameObject ProgerssBar;

    public GameObject AvararParent;
    public GameObject AvararPrefab;

    public GameObject ShowPoint;
    public GameObject TailPos;
    public GameObject HeadPos;
    public Image Car;
    public Image CarHead;

    public SkeletonGraphic Skill7_JiJiaSkeleton;
    public SkeletonGraphic Skill4_ShenZhangSkeleton;
    public CarMove CmpCarMove;

    /// <summary>
    /// Recomputed every frame by UpdateBarAndScore as bar height over the maximum, never below 0.3,
    /// and used as the Y scale of the Skill 5 trail.
    /// </summary>
    public float TuoWeiRate = 1;

    /// <summary>
    /// Base speed, raised only by AddSuDu; GetSuDu adds the skill and per-user bonuses on top.
    /// </summary>
    private float SuDu = GlobalConfig.CampBaseSpeed;
    /// <summary>
    /// Amount added to TotalScore each frame while the game runs, set through SetScore.
    /// </summary>
    private float ScoreSpeed;
    private float TotalScore;
    public int Index;
    public string ItemName;

    private float BarTargetHeight = GlobalConfig.ProgressBarHeightMin;
    /// <summary>
    /// Keyed by user id; its count feeds the per-user speed bonus in GetSuDu.
    /// </summary>
    private Dictionary<string, UserInfoGame> JoinUserMap = new Dictionary<string, UserInfoGame>();
    GameSkillMgr SkillMgr = new GameSkillMgr();
    /// <summary>
    /// Avatars in join order; UpdateUserHead rebinds them so slot i shows the i-th highest score.
    /// </summary>
    private List<UserAvatar> userAvatarList = new List<UserAvatar>();

    #region SpineSkill
    [Header("技能状态显示")]
    public GameObject Skill_1_Obj;
    public GameObject Skill_2_Obj;
    public GameObject Skill_3_Obj;
    public GameObject Skill_4_Obj;
    public GameObject Skill_5_Obj;
    public GameObject Skill_6_Obj;
    /// <summary>
    /// Thresholds for the Skill 1 layers: with a total of 60, the layers for 1, 10 and 50 show and
    /// the one for 200 stays hidden.
    /// </summary>
    public static int[] Skill_1_ShowCfg = new int[] { 1, 10, 50, 200 };
    #endregion

    #region SpineDianZan
    public GameObject Skill_DianZan;
    public GameObject Skill_DaoDan;
    public GameObject AvararDianZanPrefab;
    public GameObject AvararDianZanParent;
    /// <summary>
    /// Example: 10 joined users add 0.3 to GetSuDu.
    /// </summary>
    public static float AddSuDuPreUser = 0.03f;
    #endregion

    private bool IsGameStart;
    private float TargetX;

    /// <summary>
    /// Counts Update calls and drives the 15-frame refresh, the shoot pattern and the frame passed
    /// to SkillMgr.
    /// </summary>
    private int FrameIndex;
    /// <summary>
    /// Increasing id handed to SkillMgr.AddSkill, one per OnUserSkill call.
    /// </summary>
    private int SkillIndex;
    /// <summary>
    /// Resting scale of each pulsed icon by instance id, so a pulse started mid-pulse does not take
    /// the enlarged scale as its base.
    /// </summary>
    private Dictionary<int, float> SkillNumScale = new Dictionary<int, float>();

    //射击操作
    private Dictionary<BattleItemVertivalPK, int> RemainDaoDan = new Dictionary<BattleItemVertivalPK, int>();
    private ShootPool DaoDanPool;
    private BattleBase BattleVertivalPK;

    public TweenMgr TweenMgr;
    public Sequence ShakeTween;

    /// <summary>
    /// Set by UpdateSkillStatus while Skill 6 is active; it suppresses the Skill 4 shake.
    /// </summary>
    private bool PlaySkill7;

    void Start()
    {

        // Routes the Skill 7 Spine events to OnSpineEventSkill7; OnDestroy removes the same
        // handler.
        Skill7_JiJiaSkeleton.AnimationState.Event += OnSpineEventSkill7;
    }

    void OnDestroy()
    {
        Skill7_JiJiaSkeleton.AnimationState.Event -= OnSpineEventSkill7;
    }

    // Update is called once per frame
    void Update()
    {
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
        // Missiles advance only while the shared TweenMgr is not stopped.
        if (!TweenMgr.Stop)
        {
            DoDaoDan();
        }

        SkillMgr.GetSuDuAdd(FrameIndex, true);

    }

    /// <summary>
    /// Binds the item to its slot. Index 0 gets the prefix "1." and the first colour and car
    /// sprites; colours wrap every 10 indexes and sprites every CarNumVertival. A name longer than
    /// one character goes on its own line. ShakeTween is created here so OnSpineShakeSkill4 can ask
    /// whether it is playing, and TargetX starts at the current x so the item stays put until
    /// SetTargetX.
    /// </summary>
    public void Init(int index, string Name, TweenMgr tweenMgr, BattleBase battleVertivalPK)
    {
        this.Index = index;
        this.ItemName = Name;
        this.TweenMgr = tweenMgr;
        this.ShakeTween = this.TweenMgr.NewSequence();
        this.BattleVertivalPK = battleVertivalPK;
        var color = ProgressColor.Colors[index % 10];
        var campName = Name.Length > 1 ? "\n" + Name : Name;
        TMPCampName.text = $"<color={color}>{index + 1}.{campName}</color>";
        Sprite progressSprite = Resources.Load<Sprite>($"GameUI/ProgressBarV/img_car_progress{(index % GlobalConfig.CarNumVertival) + 1}");
        ProgerssBar.transform.Find("Image").GetComponent<Image>().sprite = progressSprite;

        var num = (index % GlobalConfig.CarNumVertival) + 1;
        var path = $"GameUI/CarV/img_colour_car{num}";
        Car.sprite = Resources.Load<Sprite>(path);
        TargetX = transform.localPosition.x;
        TMPCampName.ForceMeshUpdate();
    }



    public void SetShowPoint(bool b)
    {
        this.ShowPoint.SetActive(b);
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
        // 760 is the full bar height and 140 the minimum. Example: 0.5 gives 380, and 0.1 gives
        // 76, which is raised to 140. NaN (every score 0) is raised too.
        BarTargetHeight = GlobalConfig.ProgressBarHeightMax * percent;
        // The negated test is true for NaN, because every comparison with NaN is false.
        if (!(BarTargetHeight >= GlobalConfig.ProgressBarHeightMin))
        {
            BarTargetHeight = GlobalConfig.ProgressBarHeightMin;
        }
    }

    public void SetTargetX(float x)
    {
        this.TargetX = x;
    }

    /// <summary>
    /// A repeated user id is ignored. Each new avatar sits 0.45 avatar widths lower per joined
    /// user, so with a width of 100 the third user is placed at y = -135. Sibling index 0 draws it
    /// behind the earlier avatars.
    /// </summary>
    public void OnUserJoin(string userId, string nickname, string avatarUrl)
    {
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
            campIndex = this.Index,
            addGiftScore = 0,
            contentScore = 0,
            dianZhanScore = 0
        });

        var avartarGo = GameObject.Instantiate<GameObject>(AvararPrefab);
        avartarGo.transform.SetParent(AvararParent.transform);
        avartarGo.transform.ResetAll();
        RectTransform avatarTransform = avartarGo.GetComponent<RectTransform>();
        avartarGo.transform.localPosition = new Vector3(0, -JoinUserMap.Count * avatarTransform.rect.width * 0.45f, 0);
        avartarGo.transform.SetSiblingIndex(0);
        var avatarCmp = avartarGo.GetComponent<UserAvatar>();
        if (avatarCmp)
        {
            avatarCmp.Init(userId, nickname, avatarUrl);
        }
        userAvatarList.Add(avatarCmp);
    }

    /// <summary>
    /// Remove then Add replaces the entry and also inserts users who never joined; these have no
    /// avatar, so UpdateUserHead can then find more data than avatars.
    /// </summary>
    public void OnUserUpdateScore(UserInfoGame userInfoGame)
    {
        JoinUserMap.Remove(userInfoGame.userInfo.userId);
        JoinUserMap.Add(userInfoGame.userInfo.userId, userInfoGame);
    }

    /// <summary>
    /// Sorts every known user by score and rebinds the avatars in that order, logging a warning and
    /// stopping when the avatars run out. The car head is re-initialised only when the user in slot
    /// 0 changes, as tracked in NowFristId.
    /// </summary>
    private void UpdateUserHead()
    {
        List<UserInfoGame> sortList = new List<UserInfoGame>();
        foreach ((var key, UserInfoGame value) in JoinUserMap)
        {
            sortList.Add(value);
        }
        sortList.Sort((UserInfoGame a, UserInfoGame b) =>
        {
            // Highest score first.
            return b.GetScore().CompareTo(a.GetScore());
        });
        for (int i = 0; i < sortList.Count; i++)
        {
            if (userAvatarList.Count <= i)
            {
                MyDebug.LogWarning($"实际显示头像小于数据 {userAvatarList.Count}, {sortList.Count}");
                break;
            }
            var userInfo = sortList[i].userInfo;
            userAvatarList[i].Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }
        CarHead.SetActive(userAvatarList.Count > 0);
        if (userAvatarList.Count > 0)
        {
            var fristId = userAvatarList[0].GetUserId();
            if (fristId != NowFristId)
            {
                NowFristId = fristId;
                CarHead.GetComponent<UserAvatar>().Init(userAvatarList[0]);
            }
        }
    }

    /// <summary>
    /// Matches on the user id that each avatar currently shows, so the effect lands on whichever
    /// slot the last sort gave that user.
    /// </summary>
    public void OnUserSendGift(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        for (int i = 0; i < userAvatarList.Count; i++)
        {
            if (userAvatarList[i].GetUserId() == userInfo.userId)
            {
                userAvatarList[i].OnGift(skillEnum, num);
            }
        }
    }

    private string NowFristId = null;

    /// <summary>
    /// Every call registers the skill under a fresh index. Only Skills 3 to 6 also pulse their
    /// icon; other skills are just counted.
    /// </summary>
    public void OnUserSkill(UserInfoBase userInfo, SkillEnum skillEnum, int num, int remainFrame, int skill5Cut = 0)
    {
        int skillIndex = this.SkillIndex;
        this.SkillIndex++;
        SkillMgr.AddSkill(skillEnum, userInfo.userId, skillIndex, num, true, remainFrame, skill5Cut);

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
    /// Registers the like with FrameIndex as its id and replays the like animation. An avatar then
    /// rises from the bottom of the bar to 60 below its top at 200 units per second and is
    /// destroyed on arrival. Example: a bar height of 400 moves it from -200 to 140, which is 340
    /// units in 1.7 s.
    /// </summary>
    public void OnDianZan(UserInfoBase userInfo, int num)
    {
        SkillMgr.AddSkill(SkillEnum.Skill_DianZan, userInfo.userId, this.FrameIndex, num, true);
        this.Skill_DianZan.SetActive(true);
        var skeleton = this.Skill_DianZan.GetComponent<SkeletonGraphic>();
        var animationName = "idle";
        skeleton.AnimationState.SetAnimation(0, animationName, false);
        // Each handler hides the effect when the "idle" animation completes, then removes itself.
        Spine.AnimationState.TrackEntryDelegate complete = null;
        complete = delegate (Spine.TrackEntry trackEntry)
        {
            if (trackEntry.Animation.Name == animationName)
            {
                Skill_DianZan.SetActive(false);
                skeleton.AnimationState.Complete -= complete;
            }
        };
        skeleton.AnimationState.Complete += complete;

        var avatarGo = GameObject.Instantiate<GameObject>(this.AvararDianZanPrefab, this.AvararDianZanParent.transform);
        var avatarCmp = avatarGo.GetComponent<UserAvatar>();
        if (avatarCmp)
        {
            avatarCmp.Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }

        avatarGo.transform.localScale = Vector3.one * 0.8f;
        avatarGo.transform.Find("dz").localPosition = new Vector3(0, 50);
        avatarGo.transform.Find("dz").SetActive(true);
        var screenRect = this.ProgerssBar.GetComponent<RectTransform>().rect;
        Vector3 startPos = new Vector3(0, -screenRect.height / 2);
        Vector3 targetPos = new Vector3(0, screenRect.height / 2 - 60);
        avatarGo.transform.localPosition = startPos;
        var duration = (targetPos.y - startPos.y) / 200.0f;
        this.TweenMgr.NewSequence().Append(avatarGo.transform.DOLocalMove(targetPos, duration).OnComplete(() =>
        {
            GameObject.Destroy(avatarGo);
        }));
    }

    /// <summary>
    /// Counts add up per target, and the pool is replaced by the one from the latest call.
    /// </summary>
    public void SetDaoDan(ShootPool pool, BattleItemVertivalPK target, int num)
    {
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

    /// <summary>
    /// On a shoot frame, only the target at position shootNum in dictionary order gets one missile.
    /// With a single target, only frames where shootNum is 1 fire. The counts change after the
    /// loop, outside the enumeration of RemainDaoDan.
    /// </summary>
    private void DoDaoDan()
    {
        if (RemainDaoDan.Count == 0)
        {
            return;
        }
        var shootNum = JudgeFarmeShoot();
        if (shootNum == -1)
        {
            return;
        }
        List<BattleItemVertivalPK> removeTemp = new List<BattleItemVertivalPK>();
        var random = new System.Random();
        var num = 0;
        foreach ((var key, _) in RemainDaoDan)
        {
            num++;
            if (num == shootNum)
            {
                var shootGo = DaoDanPool.GetObjectFromPool();
                var startPos = new Vector3(this.transform.localPosition.x, this.TailPos.transform.localPosition.y - 90, 0);
                var endPos = new Vector3(key.transform.localPosition.x, key.HeadPos.transform.localPosition.y - 110, 0);

                // The arc's peak rises 600 plus the horizontal distance, capped at 900. A gap of
                // 200 gives 800 and a gap of 400 gives 900. The control point sits 200 from the
                // target on the shooter's side.
                float middleY = 600 + Mathf.Abs((startPos.x - endPos.x) / 1);
                middleY = Mathf.Min(middleY, 900);
                var outX = endPos.x > startPos.x ? endPos.x - 200 : endPos.x + 200;
                var middlePos = new Vector3(outX, startPos.y + middleY, 0);

                // Next(-10, 10) yields -10 to 9, so repeated shots spread slightly.
                startPos = new Vector3(startPos.x + random.Next(-10, 10), startPos.y + random.Next(-10, 10));
                endPos = new Vector3(endPos.x + random.Next(-10, 10), endPos.y + random.Next(-10, 10));
                middlePos = new Vector3(middlePos.x + random.Next(-50, 50), middlePos.y + random.Next(-50, 50));
                shootGo.GetComponent<Shoot>().DoActive(this.TweenMgr, startPos, middlePos, endPos, this.DaoDanPool, 1.0f, () =>
                {
                    this.BattleVertivalPK?.ShakeScreen();
                });
                removeTemp.Add(key);
            }
        }
        List<BattleItemVertivalPK> removeList = new List<BattleItemVertivalPK>();
        for (int i = 0; i < removeTemp.Count; i++)
        {
            RemainDaoDan[removeTemp[i]] -= 1;
            if (RemainDaoDan[removeTemp[i]] == 0)
            {
                removeList.Add(removeTemp[i]);
            }
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            RemainDaoDan.Remove(removeList[i]);
        }
    }

    /// <summary>
    /// Maps FrameIndex modulo 5 to a target slot: 1 gives slot 1, 3 gives slot 2, 0 gives slot 3,
    /// and 2 or 4 give -1 (no shot). Frames 11, 13 and 15 fire at slots 1, 2 and 3, and frame 12
    /// does not fire.
    /// </summary>
    public int JudgeFarmeShoot()
    {
        if (this.FrameIndex % 5 - 1 == 0)
        {
            return 1;
        }

        if (this.FrameIndex % 5 - 3 == 0)
        {
            return 2;
        }

        if (this.FrameIndex % 5 == 0)
        {
            return 3;
        }

        return -1;
    }

    public float GetScore()
    {
        return this.TotalScore;
    }

    /// <summary>
    /// Overwrites both the total and the per-frame increment.
    /// </summary>
    public void SetScore(float score, float speed)
    {
        this.TotalScore = score;
        this.ScoreSpeed = speed;
    }

    private void AddScore()
    {
        if (!IsGameStart) return;
        this.TotalScore += this.ScoreSpeed;
        // A negative speed drains the score to zero and stops there: a total of 1 with a speed of
        // -3 becomes 0.
        this.TotalScore = Mathf.Max(0, this.TotalScore);
    }

    private void UpdateBarAndScore()
    {
        // Rounds to two decimals, then the cast truncates, so 12.996 shows as 13 and 12.4 shows as
        // 12.
        this.TextScore.text = $"{(int)MyTools.MathFlotRound(this.TotalScore, 2)}";

        var progressCmp = ProgerssBar.GetComponent<RectTransform>();
        // The step is 1/30 of the gap but at least 1. Growing from 140 toward 440 moves 10 units;
        // at 430 it moves 1.
        var changeValue = CompareBarWidth(progressCmp.rect.height, BarTargetHeight) * BarAddPreFrame;
        var newValue = progressCmp.rect.height + changeValue;
        TuoWeiRate = Mathf.Max(0.3f, newValue / GlobalConfig.ProgressBarHeightMax);

        progressCmp.SetSizeHeight(newValue);
        // Keeps the head marker 30 above the top of the bar.
        HeadPos.transform.localPosition = new Vector3(HeadPos.transform.localPosition.x, progressCmp.transform.localPosition.y + newValue + 30);

        var changeX = CalYChangePreFrame(transform.localPosition.x, TargetX);
        transform.localPosition = new Vector3(transform.localPosition.x + changeX, transform.localPosition.y);
    }

    /// <summary>
    /// Runs every 15 frames. It shows each skill icon while its total is positive and writes the
    /// count as "xN". The Skill 4 count includes the amount reported by GetSkillDeduct for Skill 5.
    /// </summary>
    private void UpdateSkillStatus()
    {
        var skill1Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_1);
        Skill_1_Obj.SetActive(skill1Num > 0);
        for (int i = 0; i < Skill_1_ShowCfg.Length; i++)
        {
            var item = Skill_1_Obj.transform.Find($"Skill_1_JiaSu_1_{i + 1}");
            if (item)
            {
                item.gameObject.SetActive(skill1Num >= Skill_1_ShowCfg[i]);
            }
        }

        var skill2Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_2);
        Skill_2_Obj.SetActive(skill2Num > 0);

        var skill3Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_3);
        Skill_3_Obj.SetActive(skill3Num > 0);
        Skill_3_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill3Num}";

        var skill5CutNum = SkillMgr.GetSkillDeduct(SkillEnum.Skill_5, true);

        var skill4Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_4) + skill5CutNum;
        Skill_4_Obj.SetActive(skill4Num > 0);
        Skill_4_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill4Num}";

        // Reads PlaySkill7 before it is updated at the end of this method, so the check uses the
        // value from the previous refresh.
        this.OnSpineShakeSkill4(skill4Num > 0);

        // For each deducted unit, a clone of the Skill 5 object with its icon and trail hidden
        // spins six times at 0.3 s per turn while dropping to y -1200 over 2 s, then is destroyed.
        for (int i = 0; i < skill5CutNum; i++)
        {
            var go = GameObject.Instantiate<GameObject>(this.Skill_5_Obj, this.Skill_5_Obj.transform.parent);
            go.transform.Find("Image").SetActive(false);
            go.transform.Find("tuowei").SetActive(false);
            go.SetActive(true);
            var sequence = this.TweenMgr.NewSequence();
            sequence.Append(go.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 360f), 0.3f, RotateMode.Fast)
                .SetRelative(true)
                .SetLoops(6));
            sequence.Join(go.transform.DOLocalMoveY(-1200f, 2.0f).OnComplete(() =>
            {
                GameObject.Destroy(go);
            }));
        }

        var skill5Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_5);
        Skill_5_Obj.SetActive(skill5Num > 0);
        Skill_5_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill5Num}";
        Skill_5_Obj.Find("tuowei").transform.localScale = new Vector3(1, TuoWeiRate, 1);

        var skill6Num = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_6);
        Skill_6_Obj.SetActive(skill6Num > 0);
        Skill_6_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{skill6Num}";

        this.PlaySkill7 = skill6Num > 0;
    }

    /// <summary>
    /// Returns 0 within 1 unit so the motion settles. Otherwise it returns 1/16 of the gap: a gap
    /// of 160 moves 10 units this frame.
    /// </summary>
    private static float CalYChangePreFrame(float now, float target)
    {
        var value = target - now;
        if (Mathf.Abs(value) < 1)
        {
            return 0;
        }
        return value / YChangeFrame;
    }

    /// <summary>
    /// Base speed plus the skill bonus plus the per-user bonus; 5 users add 0.15.
    /// </summary>
    public float GetSuDu(bool reduce = true)
    {
        return SuDu + SkillMgr.GetSuDuAdd(this.FrameIndex, reduce) + AddSuDuPreUser * JoinUserMap.Count;
    }

    /// <summary>
    /// A step of ±1 is used when either height is zero or negative, where the proportional step is
    /// not applied.
    /// </summary>
    private static float CompareBarWidth(float now, float target)
    {
        if (Mathf.Abs(target - now) < 1)
        {
            return 0;
        }
        if (now <= 0 || target <= 0)
        {
            return target > now ? 1 : -1;
        }
        return Mathf.Max(Mathf.Abs((target - now) / 30), 1) * ((target > now) ? 1 : -1);
    }

    public void AddSuDu(float num)
    {
        this.SuDu += num;
    }


    /// <summary>
    /// The animation events hit1, hit2 and hit3 pass 20, 40 and 60 to CarMove.PlayByJiJia; any
    /// other event is ignored.
    /// </summary>
    private void OnSpineEventSkill7(Spine.TrackEntry trackEntry, Spine.Event e)
    {

        switch (e.Data.Name)
        {
            case "hit1":
                this.CmpCarMove.PlayByJiJia(20);
                break;
            case "hit2":
                this.CmpCarMove.PlayByJiJia(40);
                break;
            case "hit3":
                this.CmpCarMove.PlayByJiJia(60);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Skipped when there is no Skill 4, while Skill 6 is active, or while the previous 0.1 s shake
    /// is still playing, so shakes do not overlap.
    /// </summary>
    private void OnSpineShakeSkill4(bool shake)
    {
        if (!shake || this.PlaySkill7)
        {
            return;
        }
        if (ShakeTween.IsPlaying())
        {
            return;
        }
        this.ShakeTween = this.TweenMgr.NewSequence();
        this.ShakeTween.Append(this.transform.DOShakePosition(0.1f, 10f, 10, 90, false, true));
    }



    /// <summary>
    /// The first call for an icon records its scale. Every later pulse doubles from that stored
    /// base and returns over 0.4 s, and the pulse repeats twice.
    /// </summary>
    private void DoScaleSkillNum(Transform tran)
    {
        int id = tran.GetInstanceID();
        var scale = tran.localScale.x;
        if (!SkillNumScale.TryGetValue(id, out scale))
        {
            scale = tran.localScale.x;
            SkillNumScale.Add(id, tran.localScale.x);
        }
        var sequence = this.TweenMgr.NewSequence();
        sequence.Append(tran.DOScale(scale * 2, 0.2f));
        sequence.Append(tran.DOScale(scale, 0.2f));
        sequence.SetLoops(2);
    }

    /// <summary>
    /// The first-placed bar is 120 wide and every other bar is 60.
    /// </summary>
    public void SetProgressWeight(bool isFrist)
    {
        this.ProgerssBar.GetComponent<RectTransform>().SetSizeWidth(isFrist ? 120 : 60);
    }
}
