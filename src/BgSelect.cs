/*
 * Background picker that lists image paths from Media\ImageBg plus one numeric entry per theme
 * config in a looping scroll list. It tracks the tentative choice in TempPath until OnClickSure
 * passes it to the registered callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背景选择
/// </summary>
public class BgSelect : MonoBehaviour
{
    public GameObject ItemPrefab;
    public LoopScrollRect LoopScroll;
    List<string> ImagePaths;
    string TempPath;
    Action<string> BgCallback;

    bool LoopInit;

    public void Init(string path)
    {
        TempPath = path;
        ImagePaths = new List<string>();
        // This replaces the list created on the previous line; theme indices such as "0" and "1"
        // are appended after the file paths.
        ImagePaths = MyTools.GetImagePathsWindows("Media\\ImageBg");

        for (int i = 0; i < AllThemeConfig.ThemeCfgList.Length; i++)
        {
            ImagePaths.Add(i.ToString());
        }
        // The refresh handler is registered once, so repeated Init calls do not stack handlers.
        if (!LoopInit)
        {
            LoopScroll.SetRefreshHandler<string>(OnRefreshLoop);
            LoopInit = true;
        }
        LoopScroll.GetController<string>().Set(ImagePaths);
        LoopScroll.RefillCells();
    }

    public void SetBgCallback(Action<string> callback)
    {
        BgCallback = callback;
    }

    void OnRefreshLoop(GameObject go, string path)
    {
        BgSelectItem item = go.GetComponent<BgSelectItem>();
        item.Init(path, this);
        item.RefreshSelect(TempPath == path);
    }

    public void SetSelectBg(string path)
    {
        TempPath = path;
        // Redraws the visible cells so OnRefreshLoop moves the highlight to the new TempPath.
        LoopScroll.RefreshCells(true);
    }

    public void OnClickSure()
    {
        BgCallback?.Invoke(TempPath);
    }
}
