/*
 * Previews a theme before a PK match and starts it. OnOpen records the chosen theme index in
 * GlobalConfig, then builds camp items as either editable fields or read-only entries.
 * SaveThemeData2Local reads those fields back, replaces the theme in AllThemeConfig and writes it
 * to a JSON file. OnClickGameStart saves, checks that at least two options are filled, then asks
 * RoomMgr to create a room and loads the PK battle scene in its callback. The selected time mode
 * is kept in PlayerPrefs and sets GlobalConfig.BattleSeconed.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RaldeNix.Extensions;
using LitJson;
using System;
using Localization;

public class CmpThemePreviewVertivalPK : MonoBehaviour
{
    public Sprite TimeModeSelect;
    public Sprite TimeModeNotSelect;
    public GameObject[] TimeModeBtnList;

    public GameObject CampParent;
    public GameObject CampPreviewPrefab;
    public GameObject CampPreviewPrefabEditable;
    public Image PreBg;
    public Text PreTitle1;
    public GameObject GameTitle;
    public GameObject GameDesc;


    void Start()
    {
        // Restoring the saved index (default 0) also reapplies its battle duration.
        int timeModeIndex = PlayerPrefs.GetInt(SaveKeyEnum.SelectedTimeModeIndex, 0);
        OnSelectTimeMode(timeModeIndex);
    }

    public void OnClose() 
    {
        gameObject.SetActive(false);
        //关闭时保存编辑的数据
        SaveThemeData2Local();
    }
    public void OnOpen(int index) 
    {
        // Set first because the saving and starting methods read the theme through this index.
        GlobalConfig.ChoiceThemeIndex = index;
        gameObject.SetActive(true);
        ThemeCfg cfg = AllThemeConfig.ThemeCfgList[index];
        // Old items must be cleared because saving reads every child of CampParent.
        MyTools.DestroyAllChildren(CampParent.transform);
        //背景
        var bg = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex].Bg;
        PreBg.sprite = Resources.Load<Sprite>("GameUI/ThemeBg/" + bg);

        if (cfg.IsEditable)
        {
            PreTitle1.text = LangMng.GetData(Lang.Battle_Key12);
            GameTitle.transform.Find("Text") .gameObject.SetActive(false);
            GameDesc.transform.Find("Text") .gameObject.SetActive(false);
            GameTitle.transform.Find("InputField") .gameObject.SetActive(true);
            GameDesc.transform.Find("InputField") .gameObject.SetActive(true);
            GameTitle.transform.Find("InputField").GetComponent<InputField>().text = cfg.GetName();
            GameDesc.transform.Find("InputField").GetComponent<InputField>().text = cfg.GetGameDesc();
            // An editable theme always gets the full number of slots, each prefilled with the
            // theme's camp name at that index.
            for (int i = 0; i < AllThemeConfig.EditableThemeMaxLenVertival; ++i)
            {
                var camp = GameObject.Instantiate(CampPreviewPrefabEditable);
                camp.transform.SetParent(CampParent.transform);
                camp.transform.ResetAll();
                camp.transform.localPosition = new Vector3(GetPosX(i),GetPosY(i), 0);
                camp.GetComponent<CampItemPreviewEditableVertival>().Init(i, cfg.GetCampName(i));
            }
        }
        else
        { 
            PreTitle1.text = LangMng.GetData(Lang.Battle_Key11);
            GameTitle.transform.Find("Text").gameObject.SetActive(true);
            GameDesc.transform.Find("Text").gameObject.SetActive(true);
            GameTitle.transform.Find("InputField").gameObject.SetActive(false);
            GameDesc.transform.Find("InputField").gameObject.SetActive(false);
            GameTitle.transform.Find("Text") .GetComponent<Text>().text = cfg.GetName();
            GameDesc.transform.Find("Text") .GetComponent<Text>().text = cfg.GetGameDesc();
            for (int i = 0; i < cfg.OptList.Count; ++i)
            {
                // Read-only themes show at most MaxShowCampNumVertival items.
                if (i >= GlobalConfig.MaxShowCampNumVertival) break;
                var camp = GameObject.Instantiate(CampPreviewPrefab);
                camp.transform.SetParent(CampParent.transform);
                camp.transform.ResetAll();
                camp.transform.localPosition = new Vector3(GetPosX(i), GetPosY(i), 0);
                // The last argument falls in equal steps: with four options the items get 1, 0.75,
                // 0.5 and 0.25.
                camp.GetComponent<CampItemPreviewVertival>().Init(i, cfg.GetCampName(i), 1.0f - i*(1.0f/cfg.OptList.Count));
            }
        } 
    }

    /// <summary>
    /// Items step diagonally; item 2 sits at x = -220 + 110 = -110 and y = -120 + 200 = 80.
    /// </summary>
    public int GetPosX(int i)
    {
        return -220 + 55 * i;
    }
    public int GetPosY(int i)
    {
        return (i*-60) + 200;
    }
    public void OnSelectTimeMode(int index)
    {
        for (int i = 0; i < TimeModeBtnList.Length; i++)
        {
            TimeModeBtnList[i].transform.Find("ImageSelected").gameObject.SetActive(i == index);
            TimeModeBtnList[i].GetComponent<Image>().sprite = i == index ? TimeModeSelect : TimeModeNotSelect;
        }
        PlayerPrefs.SetInt(SaveKeyEnum.SelectedTimeModeIndex, index);

        // The index also selects the match length from TimeModeSeconds, so it must stay within
        // that array.
        GlobalConfig.BattleSeconed = GlobalConfig.TimeModeSeconds[index];
    }


    public void OnClickGameStart()
    {
        //保存数据到本地
        SaveThemeData2Local();
        // Saving first replaces the list entry, so the config read here includes the edits;
        // CheckCanStart reads this field, so it must be set before the check.
        GlobalConfig.ChoiceThemeCfg = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex];
        bool canStart = CheckCanStart();
        if (!canStart)
        {
            GlobalConfig.ShowMsg(LangMng.GetData(Lang.Battle_Key15));
            return;
        }
        var config = RoomMgr.Instance.GetDefaultConfig(GlobalConfig.ChoiceThemeIndex);
        var giftData = RoomMgr.Instance.GetCacheGift();
        GlobalConfig.msgShowCmp.ShowMask(true);
        RoomMgr.Instance.CreateRoom(GlobalConfig.ChoiceThemeIndex, GlobalConfig.BattleSeconed, config, giftData, (Room room) =>
        {
            // OnClose hides the panel and saves the editable theme again before the scene changes.
            OnClose();
            // The theme is taken from the room's own index rather than from the local choice.
            GlobalConfig.ChoiceThemeCfg = AllThemeConfig.ThemeCfgList[room.Theme];
            GlobalConfig.PKRoom = room;
            SceneManager.LoadScene("BattleSceneVertivalPK");
        });
    }

    bool CheckCanStart()
    {
        int count = 0;
        for (int i = 0; i < GlobalConfig.ChoiceThemeCfg.OptList.Count; i++)
        {
            if (!string.IsNullOrWhiteSpace(GlobalConfig.ChoiceThemeCfg.OptList[i]))
            {
                count++;
            }
        }
        // Blank or whitespace options are not counted, so ["A", " ", "B"] counts 2 and may start.
        return count > 1;
    }
    void SaveThemeData2Local()
    {
        var cfg = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex];
        // Read-only themes are never written back.
        if (!cfg.IsEditable) return;
        ThemeCfg thCfg = new ThemeCfg();
        thCfg.Name = GameTitle.transform.Find("InputField").GetComponent<InputField>().text;
        thCfg.GameDesc = GameDesc.transform.Find("InputField").GetComponent<InputField>().text;
        thCfg.IsEditable = true;
        thCfg.IsLocal = true;
        thCfg.IsMutlLanguage = cfg.IsMutlLanguage;
        thCfg.Bg = cfg.Bg;

        thCfg.OptList = new List<string>();
        // Blank camp names are dropped, so the saved option list can be shorter than the number of
        // slots.
        for (int i = 0; i < CampParent.transform.childCount; i++) {
            var p = CampParent.transform.GetChild(i);
            var nameStr = p.gameObject.GetComponent<CampItemPreviewEditableVertival>().GetNameStr();
            if (!string.IsNullOrWhiteSpace(nameStr)) {
                thCfg.OptList.Add(nameStr);
            }
        }

        AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex] = thCfg;
        var jsonData = JsonUtility.ToJson(thCfg);
        // Files are numbered from 1: theme index 0 is written to Theme_1.json under
        // persistentDataPath.
        File.WriteAllText(Application.persistentDataPath + string.Format("/Theme_{0}.json", GlobalConfig.ChoiceThemeIndex + 1), jsonData);
    }

    public void OnTestCreateRoom() 
    {
        // Sends an empty JSON object as the room-create request and logs the raw reply.
        JsonData cusotmJson = new JsonData();
        cusotmJson.SetJsonType(JsonType.Object);
        WebSocketService.SendCToSMsg("rs_room_create", cusotmJson, (object data) =>
        {
            JsonData jsonData = (JsonData)data;
            Debug.Log("RoomCreate: " + jsonData.ToJson());
        });
    }
}
