/*
 * Fills one podium slot: the slot index chooses the background sprite, and the JSON entry supplies
 * the nickname, score, trophy count and avatar.
 */
using UnityEngine;
using RaldeNix.Extensions;
using LitJson;
using UnityEngine.UI;

public class CmpTop3 : MonoBehaviour
{
    public Text TextNickname;
    public Text TextScore;
    public Image ImgHead;
    public Image ImgBg;
    public Text TextJiangBei;

    public Sprite[] bgList;
    public void Init(int index, JsonData data) 
    {
        // bgList needs a sprite for each index passed in; the ranking panels pass 0 to 2.
        ImgBg.sprite = bgList[index];
        TextNickname.text = MyTools.GetNameAcronym(data.TryGetString("Nickname"));
        TextScore.text = MyTools.NumToFormatString(data.TryGetInt("Value"));
        string head = data.TryGetString("AvatarUrl");
        MyTools.FnLoadHeadImg(ImgHead, head);
        TextJiangBei.text = MyTools.NumToFormatString(data.TryGetInt("Trophy"));
    }
}
