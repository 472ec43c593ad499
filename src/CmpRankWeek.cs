/*
 * Shows a weekly ranking panel: Init puts the first three entries on the podium slots, hiding
 * slots that have no data, and binds every entry to a row of the scrolling list; OnClose destroys
 * the panel.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using RaldeNix.Extensions;
using Localization;

public class CmpRankWeek : MonoBehaviour
{
    public GameObject RankItemPrefab;
    public ScrollRect ScrolRectRank;
    public GameObject[] Top3GO;

    ListScroll RankScroll;
    public void OnClose()
    {
        Destroy(gameObject);
    }
    public void Init(JsonData dataList)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < dataList.Count)
            {
                Top3GO[i].GetComponent<CmpTop3>().Init(i, dataList[i]);
            }
            else
            {
                Top3GO[i].SetActive(false);
            }
        }

        RankScroll = new ListScroll(ScrolRectRank.transform);
        RankScroll.ClearListScrollAction();
        // Each built row receives the entry at its index, and SetData is given the full entry
        // count.
        RankScroll.SetTemplate(
            RankItemPrefab,
            (Transform trans, int index) =>
            {
                var cs = trans.GetComponent<CmpRankWeekItem>();
                cs.Init(dataList[index]);
            }
        );
        RankScroll.SetData(dataList.Count);
    }
}
