/*
 * Shows a preview of one theme and starts a battle with it. OnOpen stores the chosen index in
 * GlobalConfig.ChoiceThemeIndex, loads that theme's saved background path, and rebuilds the camp
 * list under CampParent as either editable input rows or read-only rows. SaveThemeData2Local runs
 * on close and before starting a game. For editable themes it rebuilds a ThemeCfg from the input
 * fields and rows, replaces the list entry and writes it as JSON. OnClickGameStart needs at least
 * two non-blank options before it loads BattleScene, and it hands over the background path through
 * GlobalConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RaldeNix.Extensions;
using LitJson;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class CmpThemePreview : MonoBehaviour
{
    public Sprite TimeModeSelect;

    public Sprite TimeModeNotSelect;

    /// <summary>
    /// The index passed to OnSelectTimeMode addresses both this array and
    /// GlobalConfig.TimeModeSeconds, so the two are kept in the same order.
    /// </summary>
    public GameObject[] TimeModeBtnList;

    /// <summary>
    /// Holds only the camp rows built by OnOpen; SaveThemeData2Local reads them back in child order
    /// and expects each child to carry CampItemPreviewEditable.
    /// </summary>
    public GameObject CampParent;

    public GameObject CampPreviewPrefab;

    public GameObject CampPreviewPrefabEditable;

    public Image PreBg;

    public Text PreTitle1;

    public GameObject GameTitle;

    public GameObject GameDesc;

    public GameObject BgSelect;
    public GameObject SelectBtn;

    /// <summary>
    /// Background path currently shown. It comes from PlayerPrefs in OnOpen or from the picker, and
    /// is copied to GlobalConfig.SelectPath when a game starts.
    /// </summary>
    private string SelectPath;

    /// <summary>
    /// Optional listener for a newly picked background path; it may stay null.
    /// </summary>
    private Action<string> BgCallback;

    private void Start()
    {
        // Restores the last time mode; PlayerPrefs.GetInt returns 0 when nothing is saved, so the
        // first mode is the default.
        OnSelectTimeMode(PlayerPrefs.GetInt(SaveKeyEnum.SelectedTimeModeIndex));
    }

    public void OnClose()
    {
        gameObject.SetActive(value: false);
        // Saving after deactivation still works, because the input fields keep their text while
        // inactive.
        SaveThemeData2Local();
    }

    public void OnOpen(int index)
    {
        // Set first because the save, the start check and the per-theme background key all read
        // this global index.
        GlobalConfig.ChoiceThemeIndex = index;
        gameObject.SetActive(value: true);
        ThemeCfg themeCfg = AllThemeConfig.ThemeCfgList[index];
        // Removes rows from a previous open so the list is rebuilt from scratch.
        MyTools.DestroyAllChildren(CampParent.transform);
        // Key is per theme, so index 3 reads "ThemeBg3"; when nothing is saved the fallback path
        // is the index as text, "3".
        SelectPath = PlayerPrefs.GetString($"ThemeBg{GlobalConfig.ChoiceThemeIndex}", GlobalConfig.ChoiceThemeIndex.ToString());
        MyTools.LoadImageDefined(PreBg, SelectPath, GlobalConfig.ChoiceThemeIndex);
        if (themeCfg.IsEditable)
        {
            PreTitle1.text = LangMng.GetData(Lang.Battle_Key12);
            GameTitle.transform.Find("Text").gameObject.SetActive(value: false);
            GameDesc.transform.Find("Text").gameObject.SetActive(value: false);
            GameTitle.transform.Find("InputField").gameObject.SetActive(value: true);
            GameDesc.transform.Find("InputField").gameObject.SetActive(value: true);
            GameTitle.transform.Find("InputField").GetComponent<InputField>().text = themeCfg.GetName();
            GameDesc.transform.Find("InputField").GetComponent<InputField>().text = themeCfg.GetGameDesc();
            // Editable themes always get EditableThemeMaxLen rows, empty ones included, so the
            // user has room to fill in new camps.
            for (int i = 0; i < AllThemeConfig.EditableThemeMaxLen; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(CampPreviewPrefabEditable);
                go.transform.SetParent(CampParent.transform);
                go.transform.ResetAll();
                // Rows stack downward in 48-unit steps from y=450: row 0 sits at 450 and row 2 at
                // 354.
                go.transform.localPosition = new Vector3(0f, 450 - i * 48, 0f);
                go.GetComponent<CampItemPreviewEditable>().Init(i, themeCfg.GetCampName(i));
            }
        }
        else
        {
            PreTitle1.text = LangMng.GetData(Lang.Battle_Key11);
            GameTitle.transform.Find("Text").gameObject.SetActive(value: true);
            GameDesc.transform.Find("Text").gameObject.SetActive(value: true);
            GameTitle.transform.Find("InputField").gameObject.SetActive(value: false);
            GameDesc.transform.Find("InputField").gameObject.SetActive(value: false);
            GameTitle.transform.Find("Text").GetComponent<Text>().text = themeCfg.GetName();
            GameDesc.transform.Find("Text").GetComponent<Text>().text = themeCfg.GetGameDesc();
            // Caps the row count at MaxShowCampNum, so a theme with more options shows only the
            // first ones.
            int num = Mathf.Min(themeCfg.OptList.Count, GlobalConfig.MaxShowCampNum);
            for (int i = 0; i < num; i++)
            {
                if (i >= GlobalConfig.MaxShowCampNum)
                {
                    break;
                }
                GameObject go = UnityEngine.Object.Instantiate(CampPreviewPrefab);
                go.transform.SetParent(CampParent.transform);
                go.transform.ResetAll();
                go.transform.localPosition = new Vector3(0f, 450 - i * 48, 0f);
                // The third argument falls linearly from 1; with num=4 the rows get 1, 0.75, 0.5
                // and 0.25.
                go.GetComponent<CampItemPreview>().Init(i, themeCfg.GetCampName(i), 1f - i * (1f / num));
            }
        }
        // Hides the background picker button on every channel except TikTok.
        if (BuildData.Enum_Channel != Channel.TikTok)
        {
            SelectBtn.SetActive(false);
        }
    }

    public void SetBgCallback(Action<string> callback)
    {
        BgCallback = callback;
    }

    public void OnSelectTimeMode(int index)
    {
        // Only the button at index gets the selected sprite and highlight; all others show the
        // unselected look.
        for (int i = 0; i < TimeModeBtnList.Length; i++)
        {
            TimeModeBtnList[i].transform.Find("ImageSelected").gameObject.SetActive(i == index);
            TimeModeBtnList[i].GetComponent<Image>().sprite = ((i == index) ? TimeModeSelect : TimeModeNotSelect);
        }
        PlayerPrefs.SetInt(SaveKeyEnum.SelectedTimeModeIndex, index);
        // Applies the chosen mode's battle length globally as well as saving the index.
        GlobalConfig.BattleSeconed = GlobalConfig.TimeModeSeconds[index];
    }

    public void OnClickGameStart()
    {
        // Saves first, so edited options are already in ThemeCfgList when they are copied into
        // ChoiceThemeCfg and checked.
        SaveThemeData2Local();
        GlobalConfig.ChoiceThemeCfg = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex];
        if (!CheckCanStart())
        {
            GlobalConfig.ShowMsg(LangMng.GetData(Lang.Battle_Key15));
            return;
        }
        // Passes the background path to the battle scene through GlobalConfig.
        GlobalConfig.SelectPath = SelectPath;
        GlobalConfig.msgShowCmp.ShowMask(true);
        SceneManager.LoadScene("BattleScene");
    }

    /// <summary>
    /// Returns true only when at least two options are non-blank, and whitespace-only entries count
    /// as blank. For example, ["A"," ","B"] gives 2 and true, while ["A",""] gives false.
    /// </summary>
    private bool CheckCanStart()
    {
        int num = 0;
        for (int i = 0; i < GlobalConfig.ChoiceThemeCfg.OptList.Count; i++)
        {
            if (!string.IsNullOrWhiteSpace(GlobalConfig.ChoiceThemeCfg.OptList[i]))
            {
                num++;
            }
        }
        if (num <= 1)
        {
            return false;
        }
        return true;
    }

    private void SaveThemeData2Local()
    {
        ThemeCfg themeCfg = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex];
        // Read-only themes are never written back.
        if (!themeCfg.IsEditable)
        {
            return;
        }
        // Builds a new object instead of changing the old one; Bg and IsMutlLanguage carry over,
        // and IsLocal marks it as saved locally.
        ThemeCfg editedCfg = new ThemeCfg
        {
            Name = GameTitle.transform.Find("InputField").GetComponent<InputField>().text,
            GameDesc = GameDesc.transform.Find("InputField").GetComponent<InputField>().text,
            IsEditable = true,
            IsLocal = true,
            IsMutlLanguage = themeCfg.IsMutlLanguage,
            Bg = themeCfg.Bg,
            OptList = new List<string>()
        };
        for (int i = 0; i < CampParent.transform.childCount; i++)
        {
            string nameStr = CampParent.transform.GetChild(i).gameObject.GetComponent<CampItemPreviewEditable>().GetNameStr();
            // Blank rows are dropped, which compacts the list: rows "A", "", "C" become OptList
            // ["A","C"].
            if (!string.IsNullOrWhiteSpace(nameStr))
            {
                editedCfg.OptList.Add(nameStr);
            }
        }
        AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex] = editedCfg;
        string contents = JsonUtility.ToJson(editedCfg);
        // The file name is one-based, so index 0 writes Theme_1.json; an existing file is
        // overwritten.
        File.WriteAllText(Application.persistentDataPath + $"/Theme_{GlobalConfig.ChoiceThemeIndex + 1}.json", contents);
    }
    /// <summary>
    /// Sends rs_room_create with an empty JSON object and only logs the reply; no panel state
    /// changes.
    /// </summary>
    public void OnTestCreateRoom()
    {
        JsonData jsonData = new ();
        jsonData.SetJsonType(JsonType.Object);
        WebSocketService.SendCToSMsg("rs_room_create", jsonData, delegate(object data)
        {
            JsonData reply = (JsonData)data;
            Debug.Log("RoomCreate: " + reply.ToJson());
        }, null);
    }

    public void OnSelectImage()
    {
        BgSelect.SetActive(true);
        // The picker opens on the current path. Its callback hides it, saves under the same key
        // OnOpen reads, reloads the preview, and then notifies BgCallback.
        BgSelect.GetComponent<BgSelect>().Init(SelectPath);
        BgSelect.GetComponent<BgSelect>().SetBgCallback(delegate (string path)
        {
            BgSelect.SetActive(false);
            SelectPath = path;
            PlayerPrefs.SetString($"ThemeBg{GlobalConfig.ChoiceThemeIndex}", SelectPath);
            MyTools.LoadImageDefined(PreBg, SelectPath, GlobalConfig.ChoiceThemeIndex);
            BgCallback?.Invoke(SelectPath);
        });
    }
}
