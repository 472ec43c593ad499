/*
 * Shows a join notice in slot id. It fills in the player name, camp and head image, slides the
 * slot to x = 350, holds about 2 s, then slides it to x = 720. Finally it hides the slot and
 * clears FightModel's isJoinList flag for that slot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RaldeNix.Extensions;

public class joinItem : MonoBehaviour
{
    public Image[] HeadSpr;
    public Text[] PlayName;
    public Transform[] join_Tran;

    public void SetData(int id, JoinInfo info)
    {
        join_Tran[id].SetActive(true);

        string playName = MyTools.GetNameAcronym(info.PlayName, 7) + "\n";
        // Displayed camp numbers start at 1, so camp index 0 shows as "1." before the camp name.
        string campInfo = $"{info.CampIndex+1}.{info.CampName}";
        PlayName[id].text = Localization.LangMng.GetData(Localization.Lang.Battle_Key13, playName, campInfo);
        MyTools.FnLoadHeadImg(HeadSpr[id], info.AvatarUrl);

        join_Tran[id].SetActive(true);
        Sequence sequence = DOTween.Sequence();
        sequence.InsertCallback(0, () =>
        {
            // The entry move runs from a callback at time 0 and is not part of the sequence's
            // length. The 2 s hold starts at once, so the exit begins 1.5 s after the entry ends,
            // at the y read when SetData ran.
            join_Tran[id].DOLocalMove(new Vector3(350, join_Tran[id].localPosition.y, 0), 0.5f);
        });
        sequence.AppendInterval(2f);
        sequence.Append(join_Tran[id].DOLocalMove(new Vector3(720, join_Tran[id].localPosition.y, 0), 0.5f)).onComplete += () =>
        {
            join_Tran[id].SetActive(false);
            RaldeNix.Singleton<FightModel>.Instance.isJoinList[id] = false;
        };
    }
}
