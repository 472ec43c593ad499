/*
 * Keeps the global language state: the language list asset, the chosen language's name, and the
 * table in cur that every lookup reads. LoadNow picks the starting language from the saved
 * preference, falling back to the asset's default. SwitchLanguage then sets cur and raises
 * OnLocalizationChanged so subscribed components refresh. GetTranslation loads the list asset from
 * Resources on first use if nothing is loaded yet.
 */
using UnityEngine;
using System;
using System.IO;

namespace Localization
{
    public class LocalizationMng
    {
        public static LanguageInfoScript infoScript;

        public static string currentLanguage;

        public static LanguageScript cur;

        public static event Action OnLocalizationChanged;

        public static string GetLanguageSavePath()
        {
            // Gives Assets/Resources/Language. That is why the asset loads at runtime as
            // Language/LanguageInfoScript: Resources paths start below the Resources folder and
            // omit the file extension.
            return Path.Combine("Assets", "Resources", "Language");
        }
        /// <summary>
        /// 多语言ScriptableObject 保存地址
        /// </summary>
        /// <returns></returns>
        public static string GetLanguageInfoScriptPathByVersion()
        {
            return Path.Combine(GetLanguageSavePath(), "LanguageInfoScript.asset");
        }

        public static void UpdateTranslations()
        {
            if (OnLocalizationChanged != null)
                OnLocalizationChanged();
        }

        public static Entry GetTranslation(string name)
        {
            if (infoScript == null)
            {
                LanguageInfoScript lScript = Resources.Load<LanguageInfoScript>("Language/LanguageInfoScript");
                if (lScript != null)
                {
                    LoadNow(lScript);
                }
            }
            // If loading failed, cur stays null and a default Entry is returned.
            if (cur == null) return default(Entry);
            if (string.IsNullOrEmpty(name))
            {
                MyDebug.LogError("name is null or empty");
                return default(Entry);
            }
            return cur.GetEntry(name);
        }
        public static void LoadNow(LanguageInfoScript languageInfoScript)
        {
            infoScript = languageInfoScript;
            // PlayerPrefs holds the value SaveNow writes under the same key.
            // BuildData.Str_DefaultLang is used when nothing is saved.
            currentLanguage = PlayerPrefs.GetString("LanguagelLocalDataKey", BuildData.Str_DefaultLang);
            if (!infoScript.ExistLanguage(currentLanguage))
            {
                currentLanguage = infoScript.defaultLanguage;
            }
            SwitchLanguage(currentLanguage);
        }
        public static void SaveNow()
        {
            PlayerPrefs.SetString("LanguagelLocalDataKey", currentLanguage);
            MyDebug.Log("SaveNow: " + currentLanguage);
        }

        /// <summary>
        /// 跳转语言
        /// </summary>
        /// <param name="languageName">语言</param>
        public static void SwitchLanguage(string languageName)
        {
            LocalDataManager.SetItem("LanguagelLocalDataKey", languageName);
            // Needs infoScript to be set, through LoadNow or GetTranslation, before this is
            // called. An unknown name is logged, and currentLanguage and cur keep their previous
            // values.
            if (!infoScript.ExistLanguage(languageName))
            {
                MyDebug.LogError(languageName + "/////////////");
                MyDebug.LogError("languageName is illegal");
                return;
            }
            currentLanguage = languageName;

            cur = infoScript.GetLanguageScript(languageName);
            UpdateTranslations();
        }

        public static void AddOnSwitchLanguage(Action cb)
        {
            OnLocalizationChanged += cb;
        }

        public static void RemoveOnSwitchLanguage(Action cb)
        {
            OnLocalizationChanged -= cb;
        }
    }
}
