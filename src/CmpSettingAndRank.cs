/*
 * The settings button instantiates a settings prefab under this object. The week-rank button sends
 * an rs_rank request through WebSocketService, and its reply callback builds the ranking window
 * from the List field of the first reply element.
 */
using System.Collections.Generic;
using UnityEngine;
using RaldeNix;
using RaldeNix.Extensions;
using LitJson;
/// <summary>
/// 右上角，恢复、周榜、设置
/// </summary>
public class CmpSettingAndRank : MonoBehaviour
{
    public GameObject WeekRankPrefab;
    public GameObject SettingPrefab;
    public void OnClickSetting()
    {
        GameObject obj = Instantiate(SettingPrefab);
        obj.transform.SetParent(transform);
        obj.transform.ResetAll();
        obj.SetActive(true);
    }

    public void OnClickWeekRank()
    {
        var jsonObj = new JsonData();
        // SetJsonType marks the empty payload as a JSON object.
        jsonObj.SetJsonType(JsonType.Object);
        WebSocketService.SendCToSMsg(
            "rs_rank",
            jsonObj,
            (data) =>
            {
                Singleton<FightModel>.Instance.IsShowOffice = false;
                var rankList = ((JsonData)data)[0].GetObject("List");
                GameObject obj = Instantiate(WeekRankPrefab);
                obj.transform.SetParent(transform);
                obj.transform.ResetAll();
                obj.GetComponent<CmpRankWeek>().Init(rankList);
            }
        );
    }
}
