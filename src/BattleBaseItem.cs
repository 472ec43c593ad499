/*
 * Drives one camp's row in a race-style battle display. Each frame it accumulates the camp's
 * score, eases the progress bar toward a target width, and slides the row toward a target Y. Every
 * 15 frames it refreshes the skill indicators and the avatar order. It also fires queued missiles
 * at other rows on a five-frame cadence. Init must run before the first Update, because Update
 * reads TweenMgr, and OnGameStart gates score growth. Skills are handed to GameSkillMgr stamped
 * with FrameIndex, so that counter is the clock for speed bonuses and indicator counts.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using RaldeNix.Extensions;
using Event = Spine.Event;
using EventHandler = System.EventHandler;

public class BattleBaseItem : MonoBehaviour
{
    /// <summary>
    /// Scales the per-frame step from CompareBarWidth before it is added to the bar width.
    /// </summary>
    public static float BarAddPreFrame = 1f;
    public static float YChangePreFrame = 2f;
    /// <summary>
    /// Divisor in CalYChangePreFrame: each frame the row moves 1/YChangeFrame of its remaining
    /// vertical gap.
    /// </summary>
    public static int YChangeFrame = 16;
    /// <summary>
    /// Width the bar eases toward; only SetTargetBarWidth changes it after start.
    /// </summary>
    private float BarTargetWhdth = 100f;
    /// <summary>
    /// Thresholds for the Skill_1 tiers: child Skill_1_JiaSu_1_{i+1} shows when the Skill_1 total
    /// reaches entry i, e.g. a total of 60 shows tiers 1 to 3.
    /// </summary>
    public static int[] Skill_1_ShowCfg = new[] {
        1, 10, 50, 200
    };
    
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
    public GameObject ShowPoint;

    public SkeletonGraphic Skill2_YunShiSkeleton;
    public SkeletonGraphic Skill4_ShenZhangSkeleton;

    public GameObject TailPos;
    public GameObject HeadPos;
    public GameObject Skill_1_Obj;
    public GameObject Skill_2_Obj;
    public GameObject Skill_3_Obj;
    public GameObject Skill_4_Obj;
    public GameObject Skill_5_Obj;
    public GameObject Skill_6_Obj;
    public GameObject Skill_7_Obj;
    public GameObject Skill_DianZan;
    public GameObject Skill_DaoDan;
    
    /// <summary>
    /// Keyed by userId, so a user counts once; its Count feeds the per-user speed bonus and the x
    /// offset of new avatars.
    /// </summary>
    private Dictionary<string, UserInfoGame> JoinUserMap = new Dictionary<string, UserInfoGame>();
    private bool IsGameStart = false;
    private float TargetY = 0;
    /// <summary>
    /// Counts Update calls; it is the time base for SkillMgr, the 15-frame refresh and the missile
    /// cadence in JudgeFarmeShoot.
    /// </summary>
    private int FrameIndex = 0;
    
    private Tweener shakeTween;
    private GameSkillMgr SkillMgr = new GameSkillMgr();

    private ShootPool DaoDanPool;

    private float TotalScore;
    public int Index = 0;
    public string ItemName = string.Empty;

    private const float ShakeDuration = 0.5f; // 震动持续时间
    private const float ShakeStrength = 8f; // 震动强度

    private List<UserAvatar> userAvatarList = new List<UserAvatar>();
    /// <summary>
    /// Original x scale per transform instance ID, so a pulse started mid-pulse still returns to
    /// the true base scale instead of a scaled-up one.
    /// </summary>
    private Dictionary<int, float> SkillNumScale = new Dictionary<int, float>();
    /// <summary>
    /// Missiles still to be fired, per target row; SetDaoDan adds to it and DoDaoDan drains it.
    /// </summary>
    private Dictionary<BattleBaseItem, int> RemainDaoDan = new Dictionary<BattleBaseItem, int>();

    private float ScoreSpeed;

    private BattleBase Battle;

    private TweenMgr TweenMgr;
    
    private BattleType battleType;

    private bool Is_V => battleType == BattleType.Battle_V || battleType == BattleType.Battle_V_PK;
    private bool Is_PK => battleType == BattleType.Battle_H_PK || battleType == BattleType.Battle_V_PK;

    private void Awake()
    {
        battleType = GlobalConfig.BattleType;

        Skill2_YunShiSkeleton.AnimationState.Event += OnSpineEvent;
        Skill4_ShenZhangSkeleton.AnimationState.Event += OnSpineEventSkill4;
    }
    
    private void OnDestroy()
    {
        Skill2_YunShiSkeleton.AnimationState.Event -= OnSpineEvent;
        Skill4_ShenZhangSkeleton.AnimationState.Event -= OnSpineEventSkill4;
    }

    /// <summary>
    /// Order matters: score grows before the bar and text are redrawn, and pending missiles are
    /// dropped before firing when tweens are stopped.
    /// </summary>
    private void Update()
    {
        FrameIndex += 1;
        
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

        if (FrameIndex % 15 == 0)
        {
            UpdateSkillStatus();
            UpdateUserHead();

        }
        
        // A stopped TweenMgr discards every queued missile by swapping in an empty dictionary, so
        // none fire afterward.
        if (TweenMgr.Stop)
        {
            RemainDaoDan = new Dictionary<BattleBaseItem, int>();
        }
        DoDaoDan();

        if (Is_PK)
        {
            SkillMgr.GetSuDuAdd(FrameIndex, true);
        }
    }

    /// <summary>
    /// 初始化阵营
    /// </summary>
    /// <param name="index"></param>
    /// <param name="Name"></param>
    /// <param name="tweenMgr"></param>
    /// <param name="battle"></param>
    public void Init(int index, string Name, TweenMgr tweenMgr, BattleBase battle)
    {
        // Store references first; DoDaoDan and OnDianZan read Battle and TweenMgr later.
        Index = index;
        ItemName = Name;
        Battle = battle;
        TweenMgr = tweenMgr;
        TMPCampName.text = string.Format("{0}.{1}", index + 1, Name);
        // Bar sprites cycle through 25 images: index 0 loads img_pmgressbar1, and index 27 loads
        // img_pmgressbar3.
        var barSprite = Resources.Load<Sprite>(string.Format("GameUI/ProgressBar/img_pmgressbar{0}", (index % 25) + 1));
        ProgerssBar.transform.Find("Image").GetComponent<Image>().sprite = barSprite;
        // Starting TargetY at the current height keeps the row still until SetTargetY is called.
        TargetY = transform.localPosition.y;
        
        // Forces TMP to rebuild now so textBounds reflects the new name, letting the avatar strip
        // sit 20 units left of the text.
        TMPCampName.ForceMeshUpdate();
        var textWidth = TMPCampName.textBounds.size.x;
        var startX = TMPCampName.gameObject.transform.localPosition.x - textWidth - 20;
        AvararParent.transform.localPosition = new Vector3(startX, 0, 0);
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

    /// <summary>
    /// Converts a fraction to a width, e.g. 0.5 of a max of 800 gives 400, never below
    /// ProgressBarWidthMin; UpdateBarAndScore then eases toward it.
    /// </summary>
    public void SetTargetBarWidth(float percent)
    {
        BarTargetWhdth = GlobalConfig.ProgressBarWidthMax * percent;
        BarTargetWhdth = Mathf.Max(BarTargetWhdth, GlobalConfig.ProgressBarWidthMin);
    }

    public void SetTargetY(float y)
    {
        TargetY = y;
    }

    /// <summary>
    /// Registers a user once per camp, spawns their avatar, and, before the game starts, shows a
    /// joined tip with their head image.
    /// </summary>
    public void OnUserJoin(string userId, string nickname, string avatarUrl)
    {
        // A repeat join is ignored, so neither the avatar nor the speed bonus doubles.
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

        var avatarGo = GameObject.Instantiate(AvararPrefab);
        
        avatarGo.transform.SetParent(AvararParent.transform);
        avatarGo.transform.ResetAll();

        RectTransform rectTransform = avatarGo.GetComponent<RectTransform>();
        // Avatars step leftward by 36% of their width per joined user, e.g. width 100 puts the
        // third user at x = -108.
        avatarGo.transform.localPosition = new Vector3(-(JoinUserMap.Count * rectTransform.rect.width * 0.36f), 0, 0);
        // Moving to sibling 0 draws the newer avatar beneath the earlier ones.
        avatarGo.transform.SetSiblingIndex(0);

        var avatar = avatarGo.GetComponent<UserAvatar>();
        if (avatar)
        {
            avatar.Init(userId, nickname, avatarUrl);
        }

        userAvatarList.Add(avatar);

        // The tip is visible only while the game has not started; OnGameStart hides it.
        TipText.transform.parent.gameObject.SetActive(IsGameStart == false);
        MyTools.FnLoadHeadImg(TipHeadImg, avatarUrl, 80);
        TipText.text = Localization.LangMng.GetData(Localization.Lang.Battle_Key13, MyTools.GetNameAcronym(nickname, 8), MyTools.GetNameAcronym(ItemName, 8));
    }

    /// <summary>
    /// Remove then Add replaces the stored entry and also inserts it when the userId was absent,
    /// where Add alone would throw on a duplicate.
    /// </summary>
    public void OnUserUpdateScore(UserInfoGame userInfoGame)
    {
        JoinUserMap.Remove(userInfoGame.userInfo.userId);
        JoinUserMap.Add(userInfoGame.userInfo.userId, userInfoGame);
    }

    /// <summary>
    /// Skill 2's "hit" event shakes the row; Skill 4's handler below also plays its sound.
    /// </summary>
    void OnSpineEvent(TrackEntry trackEntry, Event e)  
    {
        if (e.Data.Name == "hit")
        {
            ShakeItemByShenZhang();
        }
    }
    
    void OnSpineEventSkill4(TrackEntry trackEntry, Event e)  
    {
        if (e.Data.Name == "hit")
        {
            ShakeItemByShenZhang();
            GlobalConfig.PlayAudio("Skill_4", 1);
        }
    }

    /// <summary>
    /// Re-binds the existing avatar slots in descending score order, so slot 0, the first avatar
    /// created and nearest the name, shows the top scorer.
    /// </summary>
    private void UpdateUserHead()
    {
        List<UserInfoGame> users = new List<UserInfoGame>();
        foreach (var (key, value) in JoinUserMap)
        {
            users.Add(value);
        }
        // Sorts by descending score.
        users.Sort((a, b) => { return b.GetScore().CompareTo(a.GetScore()); });

        for (int i = 0; i < users.Count; i++)
        {
            // More users than avatar slots: warn and leave the remaining slots as they are.
            if (userAvatarList.Count <= i)
            {
                MyDebug.LogWarning($"实际显示头像小于数据 {userAvatarList.Count}, {users.Count}");
                return;
            }
            var user = users[i].userInfo;
            userAvatarList[i].Init(user.userId, user.nickname, user.avatarUrl);
        }
    }

    /// <summary>
    /// Lets every avatar showing this user play the gift effect.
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

    /// <summary>
    /// Non-PK skills are queued with the PK flag false and no remaining-frame or Skill_5 cut
    /// values.
    /// </summary>
    public void OnUserSkill(UserInfoBase userInfo, SkillEnum skillEnum, int num)
    {
        SkillMgr.AddSkill(skillEnum, userInfo.userId, FrameIndex, num, false, 0, 0);
        OnSkillShow(skillEnum);
    }

    public void OnUserSkillPK(UserInfoBase userInfo, SkillEnum skillEnum, int num, int remainFrame, int skill5Cut = 0)
    {
        SkillMgr.AddSkill(skillEnum, userInfo.userId, FrameIndex, num, true, remainFrame, skill5Cut);
        OnSkillShow(skillEnum);
    }

    private void OnSkillShow(SkillEnum skillEnum)
    {
        // Skill_4 shakes at once as well as on its Spine "hit" event; ShakeItemByShenZhang ignores
        // a shake while one is playing.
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
        }
    }
    
    /// <summary>
    /// Counts the like in SkillMgr, replays the like Spine animation, and sends a small avatar
    /// across the bar.
    /// </summary>
    public void OnDianZan(UserInfoBase userInfo, int num)
    {
        SkillMgr.AddSkill(SkillEnum.Skill_DianZan, userInfo.userId, FrameIndex, num, true, 0, 0);
        // 开始点赞
        Skill_DianZan.SetActive(true);
        var spine = Skill_DianZan.GetComponent<SkeletonGraphic>();
        var animationName = "idle";
        // Restarts "idle" on track 0 without looping, so each like replays it from the start.
        spine.AnimationState.SetAnimation(0, animationName, false);

        // Hides the like effect when "idle" completes; the handler then removes itself.
        Spine.AnimationState.TrackEntryDelegate complete = null;
        // The handler removes itself after the first "idle" completion, so handlers do not pile up
        // across likes.
        complete = trackEntry =>
        {
            if (trackEntry.Animation.Name == animationName)
            {
                Skill_DianZan.SetActive(false);
                spine.AnimationState.Complete -= complete;
            }
        };
        spine.AnimationState.Complete += complete;
        
        
        var avatarGo = GameObject.Instantiate(AvararDianZanPrefab, AvararDianZanParent.transform);
        var avatar = avatarGo.GetComponent<UserAvatar>();
        if (avatar)
        {
            avatar.Init(userInfo.userId, userInfo.nickname, userInfo.avatarUrl);
        }
        avatarGo.transform.localScale = Vector3.one * 0.8f;
        
        avatarGo.transform.Find("dz").SetActive(true);

        var rect = ProgerssBar.GetComponent<RectTransform>().rect;
        // For a bar 600 wide, the avatar starts at x = -400 and ends at x = 200; at 200 units per
        // second that takes 3 seconds, after which it is destroyed.
        Vector3 startPos = new Vector3(-rect.width / 2 - 100, 0, 0);
        Vector3 endPos = new Vector3((rect.width - 100) / 2 - 50, 0, 0);
        avatarGo.transform.localPosition = startPos;
        float time = (endPos.x - startPos.x) / 200f;
        avatarGo.transform.DOLocalMove(endPos, time).OnComplete(() =>
        {
            UnityEngine.Object.Destroy(avatarGo);
        });
    }

    /// <summary>
    /// Adds to the queue for this target; the pool is replaced by whichever pool was passed last.
    /// </summary>
    public void SetDaoDan(ShootPool pool, BattleBaseItem target, int num)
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
    /// Fires at most one missile per frame: the shootCount-th queued target, in dictionary order,
    /// gets it.
    /// </summary>
    private void DoDaoDan()
    {
        if (RemainDaoDan.Count == 0)
        {
            return;
        }

        // With two targets, frame 6 (remainder 1) fires at the first, frame 8 at the second, and
        // frame 10 (slot 3) fires nothing.
        var shootCount = JudgeFarmeShoot();
        if (shootCount == -1)
        {
            return;
        }
        
        List<BattleBaseItem> ShootedList = new List<BattleBaseItem>();
        System.Random random = new System.Random();
        int count = 0;
        foreach (var item in RemainDaoDan)
        {
            count += 1;
            if (count == shootCount)
            {
                GameObject shootGo = DaoDanPool.GetObjectFromPool(false);
                Vector3 startPosition = new Vector3(TailPos.transform.localPosition.x, transform.localPosition.y - 90 , 0);
                Vector3 endPosition = new Vector3(item.Key.HeadPos.transform.localPosition.x, item.Key.transform.localPosition.y - 100, 0);

                // The control point sits 800 units ahead plus the vertical gap, capped at 1200,
                // e.g. a gap of 300 gives 1100 and a gap of 500 gives 1200.
                float xOffset = 800f;
                float yDistance = Mathf.Abs(startPosition.y - endPosition.y);
                xOffset += yDistance;
                xOffset = Mathf.Min(xOffset, 1200f);
                
                // The curve's control point lies 200 units from the target on the start's side, so
                // the arc bends toward the target row.
                float controlY = endPosition.y > startPosition.y ? endPosition.y - 200f : endPosition.y + 200f;
                Vector3 controlPointPosition = new Vector3(startPosition.x + xOffset, controlY, 0);
                
                // Small jitter, -10 to 9 at the ends and -50 to 49 on the control point, so
                // repeated shots do not overlap exactly.
                startPosition = new Vector3(startPosition.x + random.Next(-10, 10), startPosition.y + random.Next(-10, 10));
                endPosition = new Vector3(endPosition.x + random.Next(-10, 10), endPosition.y + random.Next(-10, 10));
                controlPointPosition = new Vector3(controlPointPosition.x + random.Next(-50, 50), controlPointPosition.y + random.Next(-50, 50));
                shootGo.GetComponent<Shoot>().DoActive(TweenMgr, startPosition, controlPointPosition, endPosition, DaoDanPool, 1f, () =>
                {
                    if (Battle != null)
                    {
                        Battle.ShakeScreen();
                    }
                });
                ShootedList.Add(item.Key);
            }

        }

        // Counts are decremented after the loop, because changing the dictionary while enumerating
        // it would throw; targets that reach zero are removed.
        List<BattleBaseItem> DelList = new List<BattleBaseItem>();
        for (int i = 0; i < ShootedList.Count; i++)
        { 
            RemainDaoDan[ShootedList[i]] -= 1; 
            if (RemainDaoDan[ShootedList[i]] == 0)
            {
                DelList.Add(ShootedList[i]);
            }
        }

        for (int i = 0; i < DelList.Count; i++)
        {
            RemainDaoDan.Remove(DelList[i]);
        }
    }

    /// <summary>
    /// Maps FrameIndex % 5 to a queue slot: 1 gives 1, 3 gives 2, 0 gives 3, and 2 or 4 give -1 for
    /// no shot.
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
        if (FrameIndex % 5 - 0 == 0)
        {
            return 3;
        }

        return -1;
    }

    public float GetScore()
    {
        return TotalScore;
    }

    /// <summary>
    /// Score and per-frame speed supplied from outside; in PK mode AddScorePK adds ScoreSpeed every
    /// frame until the next call.
    /// </summary>
    public void SetScore(float score, float speed)
    {
        TotalScore = score;
        ScoreSpeed = speed;
    }

    private void AddScorePK()
    {
        if (IsGameStart == false)
        {
            return;
        }
        
        TotalScore += ScoreSpeed;
    }

    private void AddScore()
    {
        // "速度/frame"
        if (IsGameStart == false)
        {
            return;
        }
        
        // The countdown-double flag doubles the frame's gain, and the clamp keeps a negative speed
        // from taking the score below zero.
        int cof = GlobalConfig.CountDownDouble ? 2 : 1;
        TotalScore += GetSuDu() * cof;
        TotalScore = Mathf.Max(0, TotalScore);
    }

    /// <summary>
    /// Speed per frame is the base, plus the skill bonus at the current frame, plus a bonus per
    /// joined user, e.g. 1 + 0.5 + 0.1 × 3 = 1.8.
    /// </summary>
    public float GetSuDu(bool reduce = true)
    {
        return GlobalConfig.CampBaseSpeed + SkillMgr.GetSuDuAdd(FrameIndex, reduce) + GlobalConfig.AddSpeedPreUser * JoinUserMap.Count;
    }

    private void UpdateBarAndScore()
    {
        TextScore.text = $"{MyTools.MathFlotRound(TotalScore, 2)}";

        RectTransform rect = ProgerssBar.GetComponent<RectTransform>();
        float addWidth = CompareBarWidth(rect.rect.width, this.BarTargetWhdth) * BarAddPreFrame;
        float targetWidth = rect.rect.width + addWidth;
        rect.SetSizeWidth(targetWidth);

        // The score text and HeadPos follow the bar's right edge less 40; other rows aim missiles
        // at HeadPos.
        TextScore.transform.localPosition = new Vector3(ProgerssBar.transform.localPosition.x + targetWidth - 40, TextScore.transform.localPosition.y);
        HeadPos.transform.localPosition = new Vector3(ProgerssBar.transform.localPosition.x + targetWidth - 40, HeadPos.transform.localPosition.y);

        float yChange = CalYChangePreFrame(transform.localPosition.y, TargetY);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + yChange);
    }
 
    /// <summary>
    /// Shows each skill indicator only while its total is positive, and updates the counts shown.
    /// </summary>
    private void UpdateSkillStatus()
    {
        int jiaSuNum = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_1);
        Skill_1_Obj.SetActive(jiaSuNum > 0);
        for (int i = 0; i < Skill_1_ShowCfg.Length; i++)
        {
            var go = Skill_1_Obj.transform.Find($"Skill_1_JiaSu_1_{i + 1}");
            if (go)
            {
                go.gameObject.SetActive(jiaSuNum >= Skill_1_ShowCfg[i]);
            }
        }

        var wangYunNum = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_2);
        Skill_2_Obj.SetActive(wangYunNum > 0);

        var huiBaoNum = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_3);
        Skill_3_Obj.SetActive(huiBaoNum > 0);
        Skill_3_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{huiBaoNum}";

        // The Skill_5 deduction is added to the Skill_4 count, and one spinning copy of the
        // Skill_5 icon flies off to x = -600 for each deducted unit.
        var deduct = SkillMgr.GetSkillDeduct(SkillEnum.Skill_5, true);
        var shenZhangNum = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_4);
        shenZhangNum += deduct;
        Skill_4_Obj.SetActive(shenZhangNum > 0);
        Skill_4_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{shenZhangNum}";

        for (int i = 0; i < deduct; i++)
        {
            var obj = GameObject.Instantiate(Skill_5_Obj, Skill_5_Obj.transform.parent);
            obj.transform.Find("Image").SetActive(false);
            obj.SetActive(true);
            var rotateTween = obj.transform.DOLocalRotate(new Vector3(0, 0, 360), 0.2f).SetRelative().SetLoops(-1);
            obj.transform.DOLocalMoveX(-600, 1f).OnComplete(() =>
            {
                // Kills the endless rotation before destroying the copy, so the looping tween does
                // not outlive its object.
                rotateTween.Kill();
                GameObject.Destroy(obj);
            });
        }
        
        var shuangBeiNum = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_5);
        Skill_5_Obj.SetActive(shuangBeiNum > 0);
        Skill_5_Obj.transform.Find("Image").Find("TextNum").GetComponent<Text>().text = $"x{shuangBeiNum}";
        
        var tongZhanNum = SkillMgr.SkillGetTotalNum(SkillEnum.Skill_6);
        Skill_6_Obj.SetActive(tongZhanNum > 0);
    }

    /// <summary>
    /// Ignored while a shake is playing, so overlapping hits do not stack offsets; fadeOut true
    /// lets the shake settle over its half second.
    /// </summary>
    private void ShakeItemByShenZhang()
    {
        if (shakeTween != null && shakeTween.IsPlaying())
        {
            return;
        }
        
        // 摇晃动画
        shakeTween = this.transform.DOShakePosition(ShakeDuration, ShakeStrength, 10, 90, false, true);
    }

    /// <summary>
    /// Moves 1/16 of the gap per frame, e.g. a gap of 160 gives 10 then 9.375, and stops once
    /// within one unit.
    /// </summary>
    private static float CalYChangePreFrame(float now, float target)
    {
        var diff = target - now;
        if (Mathf.Abs(diff) < 1)
        {
            return 0;
        }
        return diff / YChangeFrame;
    }

    /// <summary>
    /// The step is 1/30 of the gap but at least 1, e.g. from 100 to 400 it grows 10 per frame; if
    /// either width is not positive it moves 1 per frame.
    /// </summary>
    private static float CompareBarWidth(float now, float target)
    {
        if (Mathf.Abs(target - now) < 1)
        {
            return 0;
        }
        
        if (now > 0 && target > 0)
        {
            return Mathf.Max(Mathf.Abs(target - now) / 30f, 1f) * (target > now ? 1 : -1);
        }
        return target > now ? 1 : -1;
    }

    /// <summary>
    /// Doubles the scale and returns to base in 0.2 seconds each way, looped twice, giving two
    /// pulses over 0.8 seconds.
    /// </summary>
    private void DoScaleSkillNum(Transform tran)
    {
        var id = tran.GetInstanceID();
        if (!SkillNumScale.TryGetValue(id, out float value))
        {
            value = tran.localScale.x;
            SkillNumScale.Add(id, tran.localScale.x);
        }
        DOTween.Sequence()
            .Append(tran.DOScale(value * 2, 0.2f))
            .Append(tran.DOScale(value, 0.2f)).SetLoops(2);
    }
}
