/*
 * Drives the theme preview panel, where the player edits or views a theme and creates a PK room
 * from it. OnOpen records the chosen index in GlobalConfig.ChoiceThemeIndex; saving and starting
 * both rely on that index. Editable themes get input fields and a fixed number of editable camp
 * rows, and other themes get read-only text with fading camp rows. Closing or starting calls
 * SaveThemeData2Local. For an editable theme, that method rebuilds the config from the inputs,
 * replaces the in-memory entry and writes the Theme_{n}.json that CmpPKParpare reloads.
 * OnClickGameStart then checks the camps, sends a create request and loads the battle scene on
 * success.
 */
using RaldeNix.Extensions;
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CmpThemePreviewPK : MonoBehaviour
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
        // Restores the saved time mode, which defaults to 0, so BattleSeconed is set before any
        // start.
        OnSelectTimeMode(PlayerPrefs.GetInt(SaveKeyEnum.SelectedTimeModeIndex, 0));
    }

    public void OnClose()
    {
        gameObject.SetActive(false);

        SaveThemeData2Local();
    }

    public void OnOpen(int index)
    {
        GlobalConfig.ChoiceThemeIndex = index;
        gameObject.SetActive(true);
        var themeCfg = AllThemeConfig.ThemeCfgList[index];

        MyTools.DestroyAllChildren(CampParent.transform);

        //加载背景图
        var key = string.Format("ThemeBg{0}", GlobalConfig.ChoiceThemeIndex);
        // The saved image key is per theme, for example ThemeBg3. When nothing is saved, the theme
        // index itself is the image name.
        var imageName = PlayerPrefs.GetString(key, GlobalConfig.ChoiceThemeIndex.ToString());
        MyTools.LoadImageDefined(PreBg, imageName, index);


        // The sprite is loaded from Resources under GameUI/ThemeBg, using the theme's Bg name.
        string path = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex].Bg;
        PreBg.sprite = Resources.Load<Sprite>("GameUI/ThemeBg/" + path);

        if (themeCfg.IsEditable)
        {
            PreTitle1.text = Localization.LangMng.GetData(Localization.Lang.Battle_Key12);
            GameTitle.transform.Find("Text").gameObject.SetActive(false);
            GameDesc.transform.Find("Text").gameObject.SetActive(false);

            GameTitle.transform.Find("InputField").gameObject.SetActive(true);
            GameDesc.transform.Find("InputField").gameObject.SetActive(true);

            GameTitle.transform.Find("InputField").GetComponent<InputField>().text = themeCfg.GetName();
            GameDesc.transform.Find("InputField").GetComponent<InputField>().text = themeCfg.GetGameDesc();
            // Editable themes always get EditableThemeMaxLen rows, whatever OptList holds.
            // SaveThemeData2Local later reads every child of CampParent back.
            for (int j = 0; j < AllThemeConfig.EditableThemeMaxLen; j++)
            {
                var go = Instantiate(CampPreviewPrefabEditable);
                go.transform.SetParent(CampParent.transform);
                go.transform.ResetAll();
                // Rows start at y = 450 and step down 48 units, so row 2 sits at 354.
                go.transform.localPosition = new Vector3(0, 450 - j * 48, 0);
                go.GetComponent<CampItemPreviewEditable>().Init(j, themeCfg.GetCampName(j));
            }
            return;
        }

        PreTitle1.text = Localization.LangMng.GetData(Localization.Lang.Battle_Key11);
        GameTitle.transform.Find("Text").gameObject.SetActive(true);
        GameDesc.transform.Find("Text").gameObject.SetActive(true);

        GameTitle.transform.Find("InputField").gameObject.SetActive(false);
        GameDesc.transform.Find("InputField").gameObject.SetActive(false);

        GameTitle.transform.Find("Text").GetComponent<Text>().text = themeCfg.GetName();
        GameDesc.transform.Find("Text").GetComponent<Text>().text = themeCfg.GetGameDesc();

        // At most MaxShowCampNum rows are shown, so the check inside the loop never breaks.
        var maxLen = Mathf.Min(themeCfg.OptList.Count, GlobalConfig.MaxShowCampNum);
        for (int j = 0; j < maxLen; j++)
        {
            if (j >= GlobalConfig.MaxShowCampNum)
            {
                break;
            }

            var go = Instantiate(CampPreviewPrefab);
            go.transform.SetParent(CampParent.transform);
            go.transform.ResetAll();
            go.transform.localPosition = new Vector3(0, 450 - j * 48, 0);

            // Rows fade linearly and never reach zero. With maxLen 4 the alphas are 1, 0.75, 0.5
            // and 0.25. With maxLen 0 the loop never runs, so there is no division.
            var alphaValue = 1.0f - (j * (1.0f / maxLen));
            go.GetComponent<CampItemPreview>().Init(j, themeCfg.GetCampName(j), alphaValue);
        }
    }

    public void OnSelectTimeMode(int index)
    {
        for (int i = 0; i < TimeModeBtnList.Length; i++)
        {
            // Exactly the button at index is highlighted. An index outside TimeModeSeconds throws
            // on the assignment below.
            TimeModeBtnList[i].transform.Find("ImageSelected").gameObject.SetActive(i == index);
            TimeModeBtnList[i].GetComponent<Image>().sprite = i == index ? TimeModeSelect : TimeModeNotSelect;
        }

        PlayerPrefs.SetInt(SaveKeyEnum.SelectedTimeModeIndex, index);
        // BattleSeconed is sent as the room's Seconds in OnClickGameStart.
        GlobalConfig.BattleSeconed = GlobalConfig.TimeModeSeconds[index];
    }

    public void OnClickGameStart()
    {
        // Saving first means ChoiceThemeCfg and GetDefaultConfig below see the camp names just
        // typed.
        SaveThemeData2Local();

        GlobalConfig.ChoiceThemeCfg = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex];
        if (!CheckCanStart())
        {
            GlobalConfig.ShowMsg(Localization.LangMng.GetData(Localization.Lang.Battle_Key15));
            return;
        }

        var m_Config = RoomMgr.Instance.GetDefaultConfig(GlobalConfig.ChoiceThemeIndex);
        var cacheGiftJson = RoomMgr.Instance.GetCacheGift();

        // RoomMgr's create error handler hides this mask again. On success the scene changes
        // instead.
        GlobalConfig.msgShowCmp.ShowMask(true);
        RoomMgr.Instance.CreateRoom(GlobalConfig.ChoiceThemeIndex, GlobalConfig.BattleSeconed, m_Config, cacheGiftJson, (Room room) => {
            // OnClose hides the panel and saves the theme once more.
            OnClose();
            GlobalConfig.ChoiceThemeCfg = AllThemeConfig.ThemeCfgList[room.Theme];
            GlobalConfig.PKRoom = room;

            // This create path loads BattleScenePK without reading the saved layout.
            SceneManager.LoadScene("BattleScenePK");
        });
    }

    bool CheckCanStart()
    {
        int cnt = 0;
        for (int i = 0; i < GlobalConfig.ChoiceThemeCfg.OptList.Count; i++)
        {
            var optStr = GlobalConfig.ChoiceThemeCfg.OptList[i];
            if (!string.IsNullOrWhiteSpace(optStr))
            {
                cnt++;
            }
        }

        // At least two non-blank camps are required. For example, ["A", " ", ""] counts 1 and is
        // refused.
        if (cnt <= 1)
        {
            return false;
        }

        return true;
    }

    void SaveThemeData2Local()
    {

        var temp = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex];
        // Non-editable themes are never written to the list or to disk.
        if (!temp.IsEditable)
        {
            return;
        }

        // A new config is built rather than editing the old one. Only IsMutlLanguage and Bg are
        // carried over from the previous entry.
        var themeCfg = new ThemeCfg()
        {
            Name = GameTitle.transform.Find("InputField").GetComponent<InputField>().text,
            GameDesc = GameDesc.transform.Find("InputField").GetComponent<InputField>().text,
            IsEditable = true,
            IsLocal = true,
            IsMutlLanguage = temp.IsMutlLanguage,
            Bg = temp.Bg
        };

        themeCfg.OptList = new List<string>();
        // Blank rows are dropped, so the names after them move up. For example, rows "A", "", "C"
        // give OptList ["A", "C"].
        for (int j = 0; j < CampParent.transform.childCount; j++)
        {
            var camp = CampParent.transform.GetChild(j);
            var name = camp.gameObject.GetComponent<CampItemPreviewEditable>().GetNameStr();
            if (!string.IsNullOrWhiteSpace(name))
            {
                themeCfg.OptList.Add(name);
            }
        }

        AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex] = themeCfg;
        string json = JsonUtility.ToJson(themeCfg);
        // The file name uses index + 1, matching the name CmpPKParpare.LoadThemeDataFromLocal
        // reads.
        File.WriteAllText(Application.persistentDataPath + $"/Theme_{GlobalConfig.ChoiceThemeIndex + 1}.json", json);
    }

    public void OnTestCreateRoom()
    {
        // Sends a create request with empty parameters and only logs the reply. Nothing is stored
        // in RoomMgr.
        JsonData pars = new JsonData();
        pars.SetJsonType(JsonType.Object);

        WebSocketService.SendCToSMsg("rs_room_create", pars, (data) =>
        {
            JsonData jsonData = (JsonData)data;
            Debug.Log("RoomCreate: " + jsonData.ToJson());

        }, null, null);
    }


}
