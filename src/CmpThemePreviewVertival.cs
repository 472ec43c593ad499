/*
 * Provides the same theme preview flow for the vertical layout: open, fill rows, save edits, check
 * options and start. Rows are placed on a diagonal by GetPosX and GetPosY, and limits come from
 * EditableThemeMaxLenVertival and MaxShowCampNumVertival. The background sprite is loaded from
 * Resources by the theme's Bg name, with no picker. Starting loads BattleSceneVertival without
 * handing over a background path.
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
public class CmpThemePreviewVertival : MonoBehaviour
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

	private void Start()
	{
		// Restores the saved time mode; with nothing saved, GetInt yields 0 and the first mode.
		OnSelectTimeMode(PlayerPrefs.GetInt(SaveKeyEnum.SelectedTimeModeIndex));
	}

	public void OnClose()
	{
		gameObject.SetActive(value: false);
		SaveThemeData2Local();
	}

	public void OnOpen(int index)
	{
		// Set before anything else, because saving and starting read this global index.
		GlobalConfig.ChoiceThemeIndex = index;
		gameObject.SetActive(value: true);
		ThemeCfg themeCfg = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex];
		foreach (Transform item in CampParent.transform)
		{
			// Destroy only takes effect at the end of the frame, so the detach below is needed to
			// empty CampParent at once.
			UnityEngine.Object.Destroy(item.gameObject);
		}
		// Without detaching, the old rows would still count as children, and SaveThemeData2Local
		// would read them alongside the new ones.
		CampParent.transform.DetachChildren();
		//背景
		PreBg.sprite = Resources.Load<Sprite>("GameUI/ThemeBg/" + themeCfg.Bg);
		if (themeCfg.IsEditable)
		{
			PreTitle1.text = LangMng.GetData(Lang.Battle_Key12);
			GameTitle.transform.Find("Text").gameObject.SetActive(value: false);
			GameDesc.transform.Find("Text").gameObject.SetActive(value: false);
			GameTitle.transform.Find("InputField").gameObject.SetActive(value: true);
			GameDesc.transform.Find("InputField").gameObject.SetActive(value: true);
			GameTitle.transform.Find("InputField").GetComponent<InputField>().text = themeCfg.GetName();
			GameDesc.transform.Find("InputField").GetComponent<InputField>().text = themeCfg.GetGameDesc();
			// Editable themes always get the fixed row count, including empty rows for new
			// entries.
			for (int i = 0; i < AllThemeConfig.EditableThemeMaxLenVertival; i++)
			{
				GameObject obj = UnityEngine.Object.Instantiate(CampPreviewPrefabEditable);
				obj.transform.SetParent(CampParent.transform);
				obj.transform.ResetAll();
				obj.transform.localPosition = new Vector3(GetPosX(i), GetPosY(i), 0f);
				obj.GetComponent<CampItemPreviewEditableVertival>().Init(i, themeCfg.GetCampName(i));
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
			for (int j = 0; j < themeCfg.OptList.Count; j++)
			{
				// Stops at MaxShowCampNumVertival rows even when the theme has more options.
				if (j >= GlobalConfig.MaxShowCampNumVertival)
				{
					break;
				}
				GameObject obj = UnityEngine.Object.Instantiate(CampPreviewPrefab);
				obj.transform.SetParent(CampParent.transform);
				obj.transform.ResetAll();
				obj.transform.localPosition = new Vector3(GetPosX(j), GetPosY(j), 0f);
				// The fraction divides by the full OptList.Count, not the number of rows shown:
				// with 10 options the first five rows get 1, 0.9, 0.8, 0.7 and 0.6.
				obj.GetComponent<CampItemPreviewVertival>().Init(j, themeCfg.GetCampName(j), 1f - j * (1f / (float)themeCfg.OptList.Count));
			}
		}
	}

	/// <summary>
	/// Each row moves 55 units right from -220: i=0 gives -220 and i=4 gives 0.
	/// </summary>
	public int GetPosX(int i)
	{
		return -220 + 55 * i;
	}

	/// <summary>
	/// Each row drops 60 units from 200: i=0 gives 200 and i=3 gives 20, so together with GetPosX
	/// the rows step down diagonally.
	/// </summary>
	public int GetPosY(int i)
	{
		return i * -60 + 200;
	}

	public void OnSelectTimeMode(int index)
	{
		// Only the button matching index shows the selected sprite and highlight.
		for (int i = 0; i < TimeModeBtnList.Length; i++)
		{
			TimeModeBtnList[i].transform.Find("ImageSelected").gameObject.SetActive(i == index);
			TimeModeBtnList[i].GetComponent<Image>().sprite = ((i == index) ? TimeModeSelect : TimeModeNotSelect);
		}
		PlayerPrefs.SetInt(SaveKeyEnum.SelectedTimeModeIndex, index);
		GlobalConfig.BattleSeconed = GlobalConfig.TimeModeSeconds[index];
	}

	public void OnClickGameStart()
	{
		// Saves before copying the theme into ChoiceThemeCfg, so the check sees the edited
		// options.
		SaveThemeData2Local();
		GlobalConfig.ChoiceThemeCfg = AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex];
		if (!CheckCanStart())
		{
			GlobalConfig.ShowMsg(LangMng.GetData(Lang.Battle_Key15));
			return;
		}
		GlobalConfig.msgShowCmp.ShowMask(true);
		SceneManager.LoadScene("BattleSceneVertival");
	}

	/// <summary>
	/// True only with at least two non-blank options; whitespace-only names count as blank.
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
		if (!themeCfg.IsEditable)
		{
			return;
		}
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
		// Reads CampItemPreviewEditableVertival from every child and keeps only the non-blank
		// names, in row order.
		for (int i = 0; i < CampParent.transform.childCount; i++)
		{
			string nameStr = CampParent.transform.GetChild(i).gameObject.GetComponent<CampItemPreviewEditableVertival>().GetNameStr();
			if (!string.IsNullOrWhiteSpace(nameStr))
			{
				editedCfg.OptList.Add(nameStr);
			}
		}
		AllThemeConfig.ThemeCfgList[GlobalConfig.ChoiceThemeIndex] = editedCfg;
		string contents = JsonUtility.ToJson(editedCfg);
		// Uses the same one-based Theme_N.json naming as the horizontal panel, so both write the
		// same file for a given index.
		File.WriteAllText(Application.persistentDataPath + $"/Theme_{GlobalConfig.ChoiceThemeIndex + 1}.json", contents);
	}
	/// <summary>
	/// Sends rs_room_create with an empty object and discards the reply.
	/// </summary>
	public void OnTestCreateRoom()
	{
		JsonData jsonData = new ();
		jsonData.SetJsonType(JsonType.Object);
		WebSocketService.SendCToSMsg("rs_room_create", jsonData, delegate(object data)
		{
			_ = (JsonData)data;
		}, null);
	}
}
