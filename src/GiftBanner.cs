/*
 * Animates a gift banner. SetData fills in player, gift and camp details, slides the banner to the
 * local origin and schedules its exit time. Update watches that time and calls FnmRecycle, which
 * slides the banner to x = -1000, deactivates it and clears FightModel's isShowTip flag. speedUp
 * scales both the on-screen time and the slide tweens to 0.3 of normal.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RaldeNix.Extensions;

public class GiftBanner : MonoBehaviour
{
    public Image HeadSpr;
    public Image gift_img;
    public Image head_Qz;
    public Text GiftNM;
    public Text Camp_text;
    public Text text_tip;
    public Text PlayName;
    public Image Qiz;
    public GameObject[] Aminas;

    bool isMove = false;
    Tweener m_EnterTweener;
    Tweener m_GoUpTweener;
    float flt_Speed = 0;
    float timeNm = 0;
    float flt_recycleTime = 0;

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(bool speedUp, GiftEffectInfo data)
    {
        // Running tweens are killed first so a new SetData during an entry or exit doesn't leave
        // two tweens moving the same transform.
        if (m_EnterTweener != null)
            m_EnterTweener.Kill();
        if (m_GoUpTweener != null)
            m_GoUpTweener.Kill();

        transform.SetActive(true);

        timeNm = 2f;
        flt_Speed = (speedUp == true ? 0.3f : 1);
        // Normal speed stays 2 × 1 = 2 s and slides in 0.2 s. With speedUp it stays 2 × 0.3 = 0.6
        // s and slides in 0.06 s.
        flt_recycleTime = Time.time + timeNm * flt_Speed;
        isMove = true;
        ShowGift(data);
        for (int i = 0; i < Aminas.Length; i++)
        {
            // Gift ids start at 101, so 101 shows Aminas[0], 102 shows Aminas[1], and so on. An id
            // outside the array leaves every entry hidden.
            Aminas[i].SetActive((data.Int_EffectSkillId - 101) == i);
        }

        m_EnterTweener = transform.DOLocalMove(new Vector3(0, 0, 0), 0.2f * flt_Speed).OnComplete(() =>
        {
        });
    }

    void Update()
    {
        // isMove allows one recycle per SetData. The 6 s push only delays the next check, because
        // isMove stays false until SetData sets it again.
        if (Time.time > flt_recycleTime && isMove == true)
        {
            FnmRecycle();
            flt_recycleTime = Time.time + 6f;
        }
    }

    /// <summary>
    /// 动画回收
    /// </summary>
    void FnmRecycle()
    {
        isMove = false;
        // The exit duration uses the flt_Speed from the most recent SetData.
        m_GoUpTweener = transform.DOLocalMove(new Vector3(-1000, 0, 0), 0.2f * flt_Speed).OnComplete(() =>
        {
            transform.SetActive(false);
            RaldeNix.Singleton<FightModel>.Instance.isShowTip = false;
        });
    }

    #region #Click
    void ShowGift(GiftEffectInfo data)
    {
        text_tip.text = judgeText(data.Int_EffectSkillId, data.Int_EffectNum);

        PlayName.text = MyTools.GetNameAcronym(data.PlayName, 4);
        GiftNM.text = "x" + data.Int_EffectNum.ToString();
        Camp_text.text = data.CampName;
        MyTools.FnLoadHeadImg(HeadSpr, data.AvatarUrl);
        LoadSpr(data.Camp, data.Int_EffectSkillId);
    }

    /// <summary>
    /// Maps ids 101 to 107 to the matching skill-name entry and formats it with the count. Any
    /// other id falls back to the first skill name.
    /// </summary>
    string judgeText(int Skillid, int num)
    {
        Localization.Lang s = Localization.Lang.SkillName_Skill1;
        switch (Skillid)
        {
            case 101:
                s = Localization.Lang.SkillName_Skill1;
                break;
            case 102:
                s = Localization.Lang.SkillName_Skill2;
                break;
            case 103:
                s = Localization.Lang.SkillName_Skill3;
                break;
            case 104:
                s = Localization.Lang.SkillName_Skill4;
                break;
            case 105:
                s = Localization.Lang.SkillName_Skill5;
                break;
            case 106:
                s = Localization.Lang.SkillName_Skill6;
                break;
            case 107:
                s = Localization.Lang.SkillName_Skill7;
                break;
        }

        return Localization.LangMng.GetData(s, num.ToString());
    }

    void LoadSpr(int id, int giftId)
    {
        // Flag sprites are numbered from 1, so camp 0 loads img/img_flag1. The gift sprite path
        // uses the gift id itself.
        head_Qz.sprite = (Sprite)Resources.Load(string.Format("img/img_flag{0}", (id + 1)), typeof(Sprite));
        gift_img.sprite = (Sprite)Resources.Load("img/img_gift" + giftId.ToString(), typeof(Sprite));
    }

    #endregion #Click
}
