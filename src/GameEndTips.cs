/*
 * Shows an end-of-game tip for one user with a Spine skin chosen by the current language. After a
 * fixed number of frames it hides itself and invokes the caller's callback. OnShow arms a frame
 * countdown and stores the callback; Update decrements the countdown and, at zero, deactivates the
 * object and then calls the callback. A user whose score is zero or less skips the display and
 * gets the callback at once.
 */
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;
using RaldeNix.Extensions;
using DragonBones;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Video;
using Newtonsoft.Json;
using Spine.Unity;

public class GameEndTips : MonoBehaviour
{
    public Image HeadImg;
    public Text NameText;
    public Text TextLead;
    public SkeletonGraphic skeletonGraphic;
    /// <summary>
    /// Counted in frames, so the delay in seconds follows the frame rate: about 2.5 s at 60 fps.
    /// </summary>
    static int WaitFrame = 150;
    int RemainCbFrame = WaitFrame;
    System.Action cbF;

    public void OnShow(UserInfoGame ug, string winCampName, System.Action cb)
    {
        // 积分小于等于0, 直接回调
        if (ug.GetScore() <= 0)
        {
            // Zeroing the countdown stops Update from later invoking a callback stored by an
            // earlier OnShow.
            RemainCbFrame = 0;
            cb();
            return;
        }

        gameObject.SetActive(true);
        TextLead.text = Localization.LangMng.GetData(Localization.Lang.Battle_Key14, winCampName);
        NameText.text = MyTools.GetNameAcronym(ug.userInfo.nickname);
        MyTools.FnLoadHeadImg(HeadImg, ug.userInfo.avatarUrl);
        RemainCbFrame = WaitFrame;
        cbF = cb;

        var skeleton = skeletonGraphic.Skeleton;
        var skelData = skeleton.Data;
        // Builds a fresh skin from the skin named after the current language and applies it. Slots
        // are then reset to setup pose so the new skin's attachments show, and the animation state
        // is re-applied.
        var currentSkin = new Spine.Skin(Localization.LocalizationMng.currentLanguage);
        currentSkin.AddSkin(skelData.FindSkin(Localization.LocalizationMng.currentLanguage));
        skeleton.SetSkin(currentSkin);
        skeleton.SetSlotsToSetupPose();
        skeletonGraphic.AnimationState.Apply(skeleton);
    }

    void Update()
    {
        if (RemainCbFrame > 0)
        {
            RemainCbFrame--;
            if (RemainCbFrame == 0)
            {
                gameObject.SetActive(false);
                cbF();
            }
        }
    }
}
