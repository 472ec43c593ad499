/*
 * Unity asset holding one language's translations as an ordered list of key and text pairs.
 * Entries are reached either by key, through a lazily built dictionary, or by position. Every
 * GetEntryData overload fetches an entry, optionally passes its text through string.Format, then
 * converts escaped line breaks with ChangleText. A missing key or an out-of-range index is logged
 * and yields a default Entry, whose Key and Data are null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Localization
{
    /// <summary>
    /// Serializable so Unity stores the list of entries inside the asset.
    /// </summary>
    [System.Serializable]
    public struct Entry
    {
        public string Key;
        public string Data;
        public Entry(string key, string data)
        {
            this.Key = key;
            this.Data = data;
        }

        public override string ToString()
        {
            return "[Key: " + Key + " Data: " + Data + "]";
        }
    }

    [CreateAssetMenu(menuName = "Localization/CreateLanguageScript")]
    public class LanguageScript : ScriptableObject
    {
        public string Language = "zh_cn";

        public List<Entry> datas = new List<Entry>();
        /// <summary>
        /// Maps key to position in datas; built on first use, then kept up to date by AddOne.
        /// </summary>
        Dictionary<string, int> dic;

        /// <summary>
        /// Builds the key-to-index map in one pass. A repeated key is logged and skipped, so its
        /// later entry stays reachable only by index. The map is not rebuilt afterwards, so changes
        /// made directly to datas after the first lookup are not seen by name.
        /// </summary>
        void InitDic()
        {
            dic = new Dictionary<string, int>(datas.Count);
            for (int i = 0; i < datas.Count; i++)
            {
                Entry display = datas[i];
                if (dic.ContainsKey(display.Key))
                {
                    MyDebug.LogError("语言表中存在重复的key: " + display.Key);
                    continue;
                }
                dic.Add(display.Key, i);
            }
        }

        /// <summary>
        /// set language
        /// </summary>
        /// <param name="language"></param>
        public void SetLanguage(string language)
        {
            this.Language = language;
        }


        /// <summary>
        /// 增加项
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void AddOne(string key, string value)
        {
            if (dic == null)
            {
                InitDic();
            }
            Entry display = new Entry(key, value);
            // As in InitDic, the first entry of a key wins.
            if (!dic.ContainsKey(key)) dic.Add(key, datas.Count);
            // The new entry's index is datas.Count before this add, which is why the map is
            // updated first.
            datas.Add(display);
        }

        public Entry GetEntry(string name)
        {
            if (dic == null)
            {
                InitDic();
            }

            int index;
            if (dic.TryGetValue(name, out index))
                return datas[index];


            Debug.LogError("未找到对应语言 " + name);
            return default(Entry);
        }

        /// <summary>
        /// The valid range is 0 to datas.Count - 1. For example, with 10 entries, index 10 or -1 is
        /// logged and returns a default Entry.
        /// </summary>
        public Entry GetEntry(int index)
        {
            if (index < 0 || index >= datas.Count)
            {
                Debug.LogError(string.Format("语言下标超出限制 {0}", index));
                return default(Entry);
            }
            return datas[index];
        }

        public string GetEntryData(string name, object[] args)
        {
            Entry entry = GetEntry(name);
            // Formatting happens before ChangleText, so a backslash-n sequence inside an argument
            // also becomes a line break.
            return ChangleText(string.Format(entry.Data, args));
        }
        public string GetEntryData(string name)
        {
            Entry entry = GetEntry(name);
            return ChangleText(entry.Data);
        }
        public string GetEntryData(int index, string arg0)
        {
            Entry entry = GetEntry(index);
            return ChangleText(string.Format(entry.Data, arg0));
        }
        public string GetEntryData(int index, string arg0, string arg1)
        {
            Entry entry = GetEntry(index);
            return ChangleText(string.Format(entry.Data, arg0, arg1));
        }
        public string GetEntryData(int index, string arg0, string arg1, string arg2)
        {
            Entry entry = GetEntry(index);
            return ChangleText(string.Format(entry.Data, arg0, arg1, arg2));
        }

        public string GetEntryData(int index, object[] args)
        {
            Entry entry = GetEntry(index);
            return ChangleText(string.Format(entry.Data, args));
        }
        public string GetEntryData(int index)
        {
            Entry entry = GetEntry(index);
            return ChangleText(entry.Data);
        }

        /// <summary>
        /// Builds the map on first use, like the other key lookups.
        /// </summary>
        public bool ContainsKey(string key)
        {
            if (dic == null)
            {
                InitDic();
            }
            return dic.ContainsKey(key);
        }

        public string ChangleText(string data)
        {
            if (data.IndexOf("\\n") >= 0)
            {
                var oldValue = "\\n";
                var newValue = "\n";

                data = data.Replace(oldValue, newValue);
            }
            return data;
        }
    }
}
