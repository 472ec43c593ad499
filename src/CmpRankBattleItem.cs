/*
 * Fills one ranking row from a JSON entry. Ranks 1 to 3 get medal, background and trophy-frame
 * sprites picked by rank, while later ranks show the number as text over shared sprites; a weekly
 * rank with an up or down arrow is added to both.
 */
using UnityEngine;
using RaldeNix.Extensions;
using LitJson;
using UnityEngine.UI;

public class CmpRankBattleItem : MonoBehaviour
{
    public Image ImgRankIndex;
    public Sprite[] RankImgList;
    public Image ImageHead;
    public Text TextRank;
    public Text TextJiangBei;
    public Text TextScore;
    public Text TextNickname;
    public Text TextWeekRank;
    public Image ImgRankUpDown;
    public Sprite RankIndexUp;
    public Sprite RankIndexDown;

    public Image ImageBg;
    public Sprite[] RankBgList;

    public Image BeiBg;
    public Sprite[] BeiBgList;

    public void Init(JsonData data)
    {

        var rank = data.TryGetInt("Rank");
        TextRank.SetActive(rank > 3);
        ImgRankIndex.SetActive(rank <= 3);
        // Rank 2 takes index 1 of each list; ranks above 3 use RankBgList[3] and BeiBgList[2], so
        // those arrays need at least four and three sprites.
        if (rank <= 3)
        {
            ImgRankIndex.sprite = RankImgList[rank - 1];
            ImageBg.sprite = RankBgList[rank - 1];
            BeiBg.sprite = BeiBgList[rank - 1];
        }
        else
        {
            ImageBg.sprite = RankBgList[3];
            BeiBg.sprite = BeiBgList[2];
        }

        TextRank.text = string.Format("{0}", rank);
        string head = data.TryGetString("AvatarUrl");
        MyTools.FnLoadHeadImg(ImageHead, head);
        TextJiangBei.text = MyTools.NumToFormatString(data.TryGetInt("Trophy"));
        TextScore.text = MyTools.NumToFormatString(data.TryGetInt("Value"));
        TextNickname.text = MyTools.GetNameAcronym(data.TryGetString("Nickname"));
        var scoreRank = data.TryGetInt("ScoreRank");
        // A score rank above 10000 is shown as the capped text instead of the number.
        TextWeekRank.text = scoreRank > 10000 ? "9999+" : scoreRank.ToString();
        var rankSubtract = data.TryGetInt("ScoreSubRank");
        // A change of 0 hides the arrow; -1 shows the down sprite and any other value the up
        // sprite.
        ImgRankUpDown.SetActive(rankSubtract != 0);
        ImgRankUpDown.sprite = rankSubtract == -1 ? RankIndexDown : RankIndexUp;
    }
}
