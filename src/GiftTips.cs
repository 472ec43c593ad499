/*
 * Plays one gift notification. Play fills in the head image, Spine gift icon, camp flag, nickname,
 * skill text and count, and plays an audio clip. It then runs a DOTween sequence that slides
 * UIObject in to x = 0, holds it, and slides it out to x = -1000. IsCarTheme switches the video
 * folder, flag sprite folder, skill text table, flag count and audio folder. The speed argument
 * divides every phase of the sequence and also sets the audio and video playback rate. Gifts in
 * HasVideo additionally play a clip; for the others the video player's parent is hidden.
 */
using RaldeNix.Extensions;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Localization;

public class GiftTips : MonoBehaviour
{
    public bool IsCarTheme;

    public Image ImageHead;
    public SkeletonGraphic GiftIconSpine;
    public Image ImageQiZhi;
    public Text TextNickname;
    public Text TextSkillDesc;
    public Text TextCampName;
    public Text TextGiftNum;
    public GameObject[] Aminas;
    public MediaPlayer mediaPlayer;
    public GameObject UIObject;

    /// <summary>
    /// Play casts the raw gift id to SkillEnum before this lookup, so membership is decided by the
    /// enum's numeric value.
    /// </summary>
    static HashSet<SkillEnum> HasVideo = new HashSet<SkillEnum>()
    {
        {SkillEnum.Skill_2},
        {SkillEnum.Skill_3},
        {SkillEnum.Skill_4},
        {SkillEnum.Skill_5},
        {SkillEnum.Skill_6},
    };

    /// <summary>
    /// Gift id to the Spine name used as both the initial skin and the animation played. Ids not
    /// listed leave the icon as it was.
    /// </summary>
    static Dictionary<int, string> GiftIdMapping = new Dictionary<int, string>() {
        {101, "1"},
        {102, "10"},
        {103, "20"},
        {104, "99"},
        {105, "199"},
        {106, "299"},
        {107, "500"},
    };

    /// <summary>
    /// Gift id to audio clip name; ids 106 and 107 share one clip. An unlisted id plays no sound.
    /// </summary>
    static Dictionary<int, string> GiftId2Audio = new Dictionary<int, string>()
    {
        { 101, "Skill_1"},
        { 102, "Skill_2"},
        { 103, "Skill_3"},
        { 104, "Skill_4"},
        { 105, "Skill_5"},
        { 106, "Skill_6"},
        { 107, "Skill_6"},
    };


    public void Play(UserInfoBase userInfo, int giftId, int giftNum, int campIndex, string campName, float speed)
    {
        MyTools.FnLoadHeadImg(ImageHead, userInfo.avatarUrl);

        // 礼物图标
        if (GiftIdMapping.TryGetValue(giftId, out var skinName))
        {
            GiftIconSpine.initialSkinName = skinName;
            GiftIconSpine.startingAnimation = skinName;
            // Initialize(true) rebuilds the skeleton so the new initial skin takes effect. The
            // animation is then set on track 0 without looping.
            GiftIconSpine.Initialize(true);
            GiftIconSpine.AnimationState.SetAnimation(0, skinName, false);
        }

        // 礼物类型
        var videoDir = IsCarTheme ? "VideoGiftCar" : "VideoGift";
        var campSprDir = IsCarTheme ? "img/FlagCar/img_car_flag" : "img/img_flag";
        var skillContent = IsCarTheme ? judgeTextCar(giftId, giftNum) : judgeText(giftId, giftNum);
        // Flags cycle by camp index. With 25 flags, camp 27 loads flag 27 % 25 + 1 = 3; the car
        // theme wraps at 13.
        var campMaxNum = IsCarTheme ? 13 : 25;
        var audioDir = IsCarTheme ? "SkillCar/" : "";
        if (GiftId2Audio.TryGetValue(giftId, out var audioName))
        {
            GlobalConfig.PlayAudio(audioDir + audioName, speed);
        }

        ImageQiZhi.sprite = Resources.Load<Sprite>($"{campSprDir}{(campIndex % campMaxNum) + 1}");
        TextNickname.text = MyTools.GetNameAcronym(userInfo.nickname);
        TextSkillDesc.text = skillContent;
        TextCampName.text = campName;
        TextGiftNum.text = $"x{giftNum}";

        for (int i = 0; i < Aminas.Length; i++)
        {
            Aminas[i].SetActive(giftId - 101 == i);
        }

        // At speed 1 the sequence is 0.2 + 2 + 0.2 = 2.4 s. At speed 2 it is 0.1 + 1 + 0.1 = 1.2
        // s.
        float enterTime = 0.2f / speed;
        float waitTime = 2f / speed;
        float outTime = 0.2f / speed;
        Sequence se = DOTween.Sequence();
        se.Append(UIObject.transform.DOLocalMoveX(0, enterTime))
        .AppendInterval(waitTime)
        .Append(UIObject.transform.DOLocalMoveX(-1000, outTime)).SetEase(Ease.Linear);

        if (HasVideo.Contains((SkillEnum)giftId))
        {
            mediaPlayer.transform.SetLocalPosition(0, 0, 0);
            // The file name uses the gift id, e.g. VideoGift/Skill_103.mp4. The playback rate
            // follows speed so the clip keeps pace with the banner.
            mediaPlayer.m_VideoPath = $"{videoDir}/Skill_{giftId}.mp4";
            mediaPlayer.m_Loop = false;
            mediaPlayer.m_PlaybackRate = speed;
            mediaPlayer.Play();
        }
        else
        {
            // Hides the player's parent object rather than the player itself, so everything under
            // that parent is hidden too.
            mediaPlayer.gameObject.transform.parent.SetActive(false);
        }
    }

    /// <summary>
    /// Maps ids 101 to 107 to the standard skill names and formats them with the count. Unknown ids
    /// fall back to the first name.
    /// </summary>
    string judgeText(int Skillid, int num)
    {
        Lang s =Lang.SkillName_Skill1;
        switch (Skillid)
        {
            case 101:
                s= Lang.SkillName_Skill1;
                break;
            case 102:
                s = Lang.SkillName_Skill2;
                break;
            case 103:
                s = Lang.SkillName_Skill3;
                break;
            case 104:
                s = Lang.SkillName_Skill4;
                break;
            case 105:
                s = Lang.SkillName_Skill5;
                break;
            case 106:
                s = Lang.SkillName_Skill6;
                break;
            case 107:
                s = Lang.SkillName_Skill7;
                break;
        }

        return Localization.LangMng.GetData(s, num.ToString());
    }

    /// <summary>
    /// Same mapping as judgeText but using the car-theme skill names, with the first car name as
    /// the fallback.
    /// </summary>
    string judgeTextCar(int Skillid, int num)
    {
        Lang s = Lang.SkillName_SkillCar1;
        switch (Skillid)
        {
            case 101:
                s = Lang.SkillName_SkillCar1;
                break;
            case 102:
                s = Lang.SkillName_SkillCar2;
                break;
            case 103:
                s = Lang.SkillName_SkillCar3;
                break;
            case 104:
                s = Lang.SkillName_SkillCar4;
                break;
            case 105:
                s = Lang.SkillName_SkillCar5;
                break;
            case 106:
                s = Lang.SkillName_SkillCar6;
                break;
            case 107:
                s = Lang.SkillName_SkillCar7;
                break;
        }

        return Localization.LangMng.GetData(s, num.ToString());
    }
}
