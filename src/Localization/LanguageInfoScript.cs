/*
 * Unity asset that holds the list of available language tables and the fallback language name. It
 * finds a table by its Language string using an exact, case-sensitive comparison.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Localization
{
    [CreateAssetMenu(menuName = "Localization/CreateLanguageInfoScript")]
    public class LanguageInfoScript : ScriptableObject
    {
        /// <summary>
        /// LocalizationMng falls back to this when the saved language is not in the list.
        /// </summary>
        [SerializeField]
        public string defaultLanguage = "zh_tw";
        [Tooltip("语言列表")]
        [SerializeField]
        public List<LanguageScript> languages;

        public bool ExistLanguage(string language)
        {
            for (int i = 0; i < languages.Count; i++)
            {
                if (language == languages[i].Language)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first match wins; returns null when no table matches.
        /// </summary>
        public LanguageScript GetLanguageScript(string language)
        {
            for (int i = 0; i < languages.Count; i++)
            {
                if (language == languages[i].Language)
                {
                    return languages[i];
                }
            }
            return null;
        }
    }
}
