/*
 * Theme selection screen. Awake replaces editable theme configs with JSON files found in
 * persistentDataPath, and Start then lays out one ThemeItem per config from
 * AllThemeConfig.ThemeCfgList. The order matters, because InitTheme reads the list only after
 * those replacements.
 */
using RaldeNix.Extensions;
using DG.Tweening;
using GameEvent;
using LitJson;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using RaldeNix;
using System.IO;

public class Parpare : MonoBehaviour
{
    public GameObject ThemeParent;
    public GameObject ThemePrefab;

    public GameObject SettingGO;

    public CmpThemePreview CmpPreview;
    public CmpThemePreviewVertival CmpThemePreviewVertival;

    void Awake()
    {
        // 本地测试用于读取主题数据
        LoadThemeDataFromLocal();
    }

    // Start is called before the first frame update
    void Start()
    {
        InitTheme();
    }

    public void OnClickSetting()
    {
        SettingGO.SetActive(true);
    }

    void InitTheme()
    {
        // At most 20 items, three per row. x is -260, 0 or 260 and each row sits 400 lower, so i =
        // 4 lands at (0, 0) and i = 0 at (-260, 400).
        var len = Mathf.Min(AllThemeConfig.ThemeCfgList.Length, 20);
        for (int i = 0; i < len; i++)
        {
            var cfg = AllThemeConfig.ThemeCfgList[i];
            var go = Instantiate(ThemePrefab);
            go.transform.SetParent(ThemeParent.transform);
            go.transform.ResetAll();

            int x = -260 + 260 * (i % 3);
            int y = 400 - 400 * (i / 3);
            go.transform.localPosition = new Vector3(x, y, 0);

            go.GetComponent<ThemeItem>().Init(i, cfg, CmpPreview, CmpThemePreviewVertival, null, null);
        }
    }

    /// <summary>
    /// 本地调试：如果存在游戏主题文件，就读取主题文件里的数据方便测试验证游戏内面板
    /// </summary>
    private void LoadThemeDataFromLocal()
    {
        for (int i = 0; i < AllThemeConfig.ThemeCfgList.Length; i++)
        {
            if (AllThemeConfig.ThemeCfgList[i].IsEditable)
            {
                // File numbers start at 1, so Theme_1.json replaces index 0. A missing file keeps
                // the built-in config.
                string jsonFilePath = Application.persistentDataPath + string.Format("/Theme_{0}.json", i + 1);
                if (File.Exists(jsonFilePath))
                {
                    var themeCfg = JsonUtility.FromJson<ThemeCfg>(File.ReadAllText(jsonFilePath));
                    AllThemeConfig.ThemeCfgList[i] = themeCfg;
                }
            }
        }
    }

    public void OnBack()
    {
        SceneManager.LoadScene("SelectScene");
    }

}
