/*
 * Runs the PK preparation screen, which has two tabs: a room list and a grid of themes. Awake
 * first replaces editable theme configs with any JSON saved locally, then builds the theme grid,
 * asks the server for the room list and shows the room tab. The room list is filled only when the
 * server replies. Each room cell gets a join callback and an error callback. The join callback
 * stores the joined room and its theme in GlobalConfig and loads a battle scene chosen by the
 * saved layout. The error callback refetches the list.
 */
using RaldeNix.Extensions;
using GameEvent;
using LitJson;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CmpPKParpare : MonoBehaviour
{
    public GameObject RoomBg;
    public LoopScrollRect LoopRoom;
    public CmpThemePreviewPK CmpPreview;
    public CmpThemePreviewVertivalPK CmpThemePreviewVertival;

    public GameObject ThemePrefab;
    public GameObject ThemeBg;

    public GameObject RefreshBtn;
    public GameObject CreateBtn;


    public GameObject RoomBtn;
    public GameObject ThemeBtn;
    public Sprite NoSelectSprite;
    public Sprite SelectSprite;


    private void Awake()
    {
        // This must run before InitTheme, because the grid items are built from the entries this
        // step may replace.
        LoadThemeDataFromLocal();

        InitTheme();

        // The scroll handler and data are set only inside the reply callback, so the list stays
        // empty until the server answers.
        RoomMgr.Instance.GetRooms(() =>
        {
            LoopRoom.SetRefreshHandler<Room>(OnRefreshLoop);
            LoopRoom.GetController<Room>().Set(RoomMgr.Instance.GetRooms());
            LoopRoom.RefillCells(0);
        });

        // This runs straight away and does not wait for the room list reply.
        SetSelect(1);   
    }



    void OnRefreshLoop(GameObject go, Room room)
    {
        var cmpRoomInfo = go.GetComponent<CmpPkRoomInfo>();
        cmpRoomInfo.Refresh(room, (Room join) => {
            // Storing the join time here makes CmpPkRoomInfo.OnClickJoin refuse any further join
            // until ReJoinLimit seconds have passed.
            GlobalConfig.ExitRoomTick = MyTools.GetCurrentTimestampInSeconds();
            GlobalConfig.PKRoom = join;
            // The battle scenes read the room's theme (background, vertical lanes) from these, as
            // after a create.
            GlobalConfig.ChoiceThemeIndex = join.Theme;
            GlobalConfig.ChoiceThemeCfg = AllThemeConfig.ThemeCfgList[join.Theme];

            // With no saved layout this falls back to Vertivcal. Any value other than Horizontal
            // or Vertivcal loads no scene.
            int layout = PlayerPrefs.GetInt(SaveKeyEnum.SetLayoutType, (int)LayoutType.Vertivcal);
            if (layout == (int)LayoutType.Horizontal) {
                SceneManager.LoadScene("BattleScenePK");
            }
            else if (layout == (int)LayoutType.Vertivcal) {
                SceneManager.LoadScene("BattleSceneVertivalPK");
            }
        }, ()=> {
            OnRefresh();
        });
    }
   

   

    private void RefreshRooms() {
        LoopRoom.GetController<Room>().Set(RoomMgr.Instance.GetRooms());
        LoopRoom.RefreshCells(true);
    }



    void InitTheme()
    {
        for (int i = 0; i < AllThemeConfig.ThemeCfgList.Length; i++)
        {
            var cfg = AllThemeConfig.ThemeCfgList[i];

            var go = UnityEngine.Object.Instantiate(ThemePrefab);
            go.transform.SetParent(ThemeBg.transform);
            go.transform.ResetAll();
            // The grid has three columns 260 units apart and rows 400 units apart. For example, i
            // = 4 gives column 1 and row 1, so the item sits at (0, 0), and i = 0 sits at (-260,
            // 400).
            int posX = -260 + 260 * (i % 3);
            int posY = 400 - 400 * (i / 3);
            go.transform.localPosition = new Vector3(posX, posY, 0);
            go.GetComponent<ThemeItem>().Init(i, cfg, null, null, CmpPreview, CmpThemePreviewVertival);
        }
    }

    void LoadThemeDataFromLocal()
    {
        for (int index = 0; index < AllThemeConfig.ThemeCfgList.Length; index++)
        {
            if (AllThemeConfig.ThemeCfgList[index].IsEditable)
            {
                // File names are 1-based: slot 0 reads Theme_1.json. This is the same name that
                // CmpThemePreviewPK.SaveThemeData2Local writes.
                var path = Application.persistentDataPath + $"/Theme_{index + 1}.json";
                if (File.Exists(path))
                {
                    string json = File.ReadAllText(path);
                    // The parsed object replaces the whole list entry, and only for slots whose
                    // built-in config is editable.
                    var data = JsonUtility.FromJson<ThemeCfg>(json);
                    AllThemeConfig.ThemeCfgList[index] = data;
                }
            }
        }
    }
   


    /// <summary>
    /// Refetches from the server, then RefreshRooms reloads the cells from the RoomMgr dictionary
    /// that the reply rebuilt.
    /// </summary>
    public void OnRefresh()
    {
        RoomMgr.Instance.GetRooms(() =>
        {
            RefreshRooms();
        });
    }

    public void OnCreate()
    {
        SetSelect(2);
    }

    public void OnBack()
    {
        SceneManager.LoadScene("SelectScene");
    }

    private void SetSelect(int index)
    {
        // Index 1 shows the room tab and index 2 shows the theme tab. Any other value hides both
        // panels and marks neither button as selected.
        RoomBg.SetActive(index == 1);
        RefreshBtn.SetActive(index == 1);
        CreateBtn.SetActive(index == 1);
        ThemeBg.SetActive(index == 2);


        RoomBtn.GetComponent<Image>().sprite = index == 1 ? SelectSprite : NoSelectSprite;
        ThemeBtn.GetComponent<Image>().sprite = index == 2 ? SelectSprite : NoSelectSprite;
    }

    public void OnClickRoom()
    {
        SetSelect(1);

        // Coming back to the room tab always refetches the list.
        OnRefresh();
    }

    public void OnClickTheme()
    {
        SetSelect(2);
    }
}
