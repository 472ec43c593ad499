/*
 * Manager that loads localization data through its inherited ResLoader during OnInit and hands it
 * to LocalizationMng; it also holds two region dictionaries, created empty here.
 */
using Localization;
using System.Collections.Generic;
using UnityEngine;
using static RaldeNix.ResKit.ResLoader;

public class ConfigManger : BaseManager
{
    public Dictionary<string, Server_RegionData> Dic_ServerRegionData;
    public Dictionary<string, Server_RegionData> Dic_LocalRegionData;

    public ConfigManger()
    {
        Dic_ServerRegionData = new Dictionary<string, Server_RegionData>();
        Dic_LocalRegionData = new Dictionary<string, Server_RegionData>();
    }

    public override void OnInit()
    {
        base.OnInit();
        LoadLanaguage();
    }

    public void LoadLanaguage()
    {
        // Loads the index asset named after its type, then swaps each list entry in place for its
        // full language asset; for example, Language en with package id 3 loads language_en_3.
        var languageInfoScript = resLoader.LoadSync<LanguageInfoScript>(typeof(LanguageInfoScript).Name, "data_language.qqby");

        for (int i = 0; i < languageInfoScript.languages.Count; i++)
        {
            var languege = languageInfoScript.languages[i].Language;
            languageInfoScript.languages[i] = resLoader.LoadSync<LanguageScript>($"language_{languege}_{BuildData.Int_PackageId}", "data_language.qqby");
        }

        LocalizationMng.LoadNow(languageInfoScript);
    }
}

public class Server_RegionData
{
    public string region;
    public string regionFlagUrl;
    public string regionHeadUrl;
}
