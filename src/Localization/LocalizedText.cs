/*
 * Puts the translation for translationName into a Text component, with escaped line breaks turned
 * into real ones. It refreshes on enable, on Start and on each language change.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Localization
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Text))]
    [AddComponentMenu("Localization/LocalizedText")]
    public class LocalizedText : LocalizedBehaviour
    {
        private Text textComp;
        [Tooltip("翻译文本中的键值")]
        public string translationName;

        private void Awake()
        {
            textComp = GetComponent<Text>();
        }

        public void Start()
        {
            UpdateLocalization();
        }

        public override void UpdateLocalization()
        {
            // Any exception from the lookup or from writing the text, such as an entry with no
            // Data, is logged with the key and stack trace and leaves the text unchanged.
            try
            {
                UpdateTranslation(LocalizationMng.GetTranslation(translationName));
            }
            catch (Exception e)
            {
                MyDebug.LogError("多语言文本切换异常" + translationName + ": " + e.StackTrace);
            }
        }

        public void UpdateTranslation(Entry entry)
        {
            if (textComp == null)
            {
                textComp = GetComponent<Text>();
            }
            string _data = entry.Data;
            //换行符替换
            if (_data.IndexOf("\\n") >= 0)
            {
                var oldValue = "\\n";
                var newValue = "\n";

                _data = _data.Replace(oldValue, newValue);
            }
            textComp.text = _data;
        }
    }
}
