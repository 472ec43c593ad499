/*
 * Plays a one-shot sprite animation on this object's Image while showing one player's avatar,
 * nickname and rank. Play fills the labels, stores the frames and shows the object. Update then
 * advances one frame per elapsed interval and hides the object after the last frame.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ImagePlayer:MonoBehaviour
{
    public Text TextNickname;
    public Text TextRankIndex;
    public Image ImageHead;
    private Image image;
    private bool IsPlayingFlag;
    private List<Sprite> SpriteList;
    private int Index=0;
    private float playInterval;
    private float passTime;

    private void Awake()
    {
        image = transform.GetComponent<Image>();
    }

    private void Start()
    {
        transform.gameObject.SetActive(false);
    }

    private void Update()
    {
        if(!IsPlayingFlag) return;

        passTime+=Time.deltaTime;
        if(passTime<playInterval) return;

        // Subtracting the interval keeps the leftover time; with interval 0.1 and passTime 0.13,
        // 0.03 carries into the next frame.
        passTime=passTime-playInterval;
        image.sprite=SpriteList[Index];
        Index++;
        if(Index>=SpriteList.Count){
            IsPlayingFlag=false;
            transform.gameObject.SetActive(false);
        }
    }

    public bool Play(List<Sprite> sprites,float interval,UserInfoBase userInfo,int rankIndex)
    {
        // A call during playback is refused with false, so the running sequence is not
        // overwritten.
        if(IsPlayingFlag) return false;
        
        MyTools.FnLoadHeadImg(ImageHead,userInfo.avatarUrl,80);
        TextNickname.text=userInfo.nickname;
        TextRankIndex.text=string.Format("{0}",rankIndex);
        
        playInterval=interval;
        SpriteList=sprites;
        IsPlayingFlag=true;
        Index=0;
        transform.gameObject.SetActive(true);
        return true;
    }

    public bool IsPlaying()
    {
        return IsPlayingFlag;
    }
}
