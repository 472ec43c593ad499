/*
 * Avatar badge that holds a user's id, nickname and avatar URL and plays a gift effect. OnGift
 * spawns a gift image that rises and fades on the avatar, then pulses the avatar's scale.
 */
using RaldeNix.Extensions;
using DG.Tweening;
using GameEvent;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserAvatar : MonoBehaviour
{
    public Image ImgHead;
    public Sprite[] GiftImages;
    public GameObject ImageGoldPrefab;

    private string UserId;
    private string Nickname;
    private string AvatarUrl;

    /// <summary>
    /// Static, so changing it changes the effect length for every avatar.
    /// </summary>
    public static float Duration = 1f;

    public void Init(UserAvatar user)
    {
        UserId = user.UserId;
        Nickname = user.Nickname;
        AvatarUrl = user.AvatarUrl;
        ImgHead.FnLoadHeadImg(user.AvatarUrl, 80);
    }

    public void Init(string userId, string nickname, string avatarUrl)
    {
        UserId = userId;
        Nickname = nickname;
        AvatarUrl = avatarUrl;
        ImgHead.FnLoadHeadImg(avatarUrl, 80);
    }

    public string GetUserId()
    {
        return UserId;
    }

    public void OnGift(SkillEnum skill, int num)
    {
        // Skill values below 100 show no effect.
        if ((int)skill < 100) return;
        

        var go = Instantiate(ImageGoldPrefab);
        go.transform.SetParent(transform);
        go.transform.ResetAll();
        var img = go.GetComponent<Image>();
        // Values from 101 map onto the sprites in a cycle: 101 picks index 0, and with three
        // sprites 104 picks index 0 again.
        img.sprite = GiftImages[((int)skill - 101) % GiftImages.Length];

        var width = gameObject.GetComponent<RectTransform>().rect.width / 2;
        go.transform.SetLocalPosition(-width + 25, 0, 0);
        go.transform.DOLocalMoveY(25, Duration).SetEase(Ease.OutElastic);
        // The spawned image is destroyed when its fade to half alpha finishes, after Duration
        // seconds.
        img.DOFade(0.5f, Duration).OnComplete(() =>
        {
            Destroy(go);
        });

        DOTween.Sequence().Append(transform.DOScale(1.3f, 0.5f)).Append(transform.DOScale(1f, 0.5f)).SetEase(Ease.InOutSine);
    }
}
