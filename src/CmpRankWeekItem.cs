/*
 * Fills one weekly ranking row from a JSON entry. Ranks 1 to 3 get medal and background sprites,
 * and later ranks show the rank number as text with a shared background; unlike the battle row,
 * there is no weekly-rank arrow.
 */
using UnityEngine;
using RaldeNix.Extensions;
using LitJson;
using UnityEngine.UI;

public class CmpRankWeekItem : MonoBehaviour
{
    public Image ImgRankIndex;
    public Sprite[] RankImgList;
    public Image ImageHead;
    public Text TextRank;
    public Text TextJiangBei;
    public Text TextScore;
    public Text TextNickname;

    public Image ImageBg;
    public Sprite[] RankBgList;
    public void Init(JsonData data) 
    {
        var rank = data.TryGetInt("Rank");
        TextRank.SetActive(rank > 3);
        ImgRankIndex.SetActive(rank <= 3);
        // Rank 1 takes index 0, and any rank above 3 uses RankBgList[3], so that array needs four
        // sprites.
        if (rank <= 3) 
        {
            ImgRankIndex.sprite = RankImgList[rank - 1];
            ImageBg.sprite = RankBgList[rank - 1];
        } 
        else
        {
            ImageBg.sprite = RankBgList[3];
        }

        TextRank.text = string.Format("{0}", rank);
        string head = data.TryGetString("AvatarUrl");
        MyTools.FnLoadHeadImg(ImageHead, head);
        TextJiangBei.text = MyTools.NumToFormatStringRank(data.TryGetInt("Trophy"));
        TextScore.text = MyTools.NumToFormatStringRank(data.TryGetInt("Value"));
        TextNickname.text = MyTools.GetNameAcronym(data.TryGetString("Nickname"));
    }
}
