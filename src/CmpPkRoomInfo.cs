/*
 * Shows one room in the PK room list and sends the join request for it. Refresh stores the room
 * and the two callbacks from the list screen and fills the labels and background. OnClickJoin
 * later passes those same callbacks to RoomMgr.JoinRoom.
 */
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Localization;

public class CmpPkRoomInfo : MonoBehaviour
{
    public Text TextTheme;
    public Text TextScorePool;
    public Text TextAuthorNum;
    public Text TextAudienceNum;
    public Image DefaultImage;

    private Room Room;
    private System.Action<Room> Join;
    private System.Action Error;

    public void Refresh(Room room, System.Action<Room> join, System.Action error)
    {
        Room = room;
        Join = join;
        Error = error;

        var title = room.Config.Title;
        // An empty server title falls back to the room theme's own name.
        if (string.IsNullOrEmpty(room.Config.Title)) {
            title = AllThemeConfig.ThemeCfgList[room.Theme].GetName();
        }


        TextTheme.text = title;
        // ScorePool has already been divided by 1000 in RoomMgr.GetRoom.
        TextScorePool.text = LangMng.GetData(Lang.Prepare_Key17, MyTools.NumToFormatString(room.ScorePool, 2));
        // The author count is shown against a fixed maximum of 4.
        TextAuthorNum.text = LangMng.GetData(Lang.Prepare_Key18, $"{room.AuthorNum}/4");
        TextAudienceNum.text = LangMng.GetData(Lang.Prepare_Key19, room.UserNum.ToString());


        string path = AllThemeConfig.ThemeCfgList[room.Theme].Bg;
        DefaultImage.sprite = Resources.Load<Sprite>("GameUI/ThemeBg/" + path);

    }
  

    public void OnClickJoin() {

        // ExitRoomTick is set when a join succeeds. A second join within ReJoinLimit seconds only
        // shows a message.
        if (MyTools.GetCurrentTimestampInSeconds() - GlobalConfig.ExitRoomTick < GlobalConfig.ReJoinLimit) {
            GlobalConfig.ShowMsg(LangMng.GetData(Lang.Prepare_Key11));
            return;
        }

        // The gift events taken here go into the join request as its List.
        var cacheGiftJson = RoomMgr.Instance.GetCacheGift();
        RoomMgr.Instance.JoinRoom(Room.Id, cacheGiftJson, Join, Error);
    }
}
