/*
 * Static entry point for fetching translated text from the language loaded in LocalizationMng.cur.
 * Text is looked up either by a Lang value, whose number is used as an index into the language's
 * entries, or by a string key, with optional format arguments. Each overload returns an empty
 * string when no language is loaded. It also catches any exception from the lookup or formatting,
 * logs it and returns an empty string instead.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Localization
{
    /// <summary>
    /// 以后该方法为应用内代码调用的方法
    /// </summary>
    public class LangMng
    {
        /// <summary>
        /// 获取多语言
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static string GetData(Lang lang) 
        {
            // Lang values are cast to int, so a value's number must match the position of its
            // entry in the language's list.
            if (LocalizationMng.cur == null)
                return string.Empty;

            try
            {
                return LocalizationMng.cur.GetEntryData((int)lang);
            }
            catch (System.Exception e)
            {
                MyDebug.LogError(string.Format("{0} {1} {2}", e.Message, (int)lang, lang));
            }
            // ChangleText of an empty string is itself empty, so this is the fallback value.
            return ChangleText(string.Empty);
        }

        public static string GetData(Lang lang, string arg0)
        {
            if (LocalizationMng.cur == null) return string.Empty;

            try
            {
                return LocalizationMng.cur.GetEntryData((int)lang, arg0);
            }
            catch (System.Exception e)
            {
                // A format string that refers to {1} when only arg0 is passed makes string.Format
                // throw a FormatException, which ends up logged here.
                MyDebug.LogError(string.Format("{0} {1} {2}", e.Message, (int)lang, lang));
            }
            return ChangleText(string.Empty);
        }

        public static string GetData(Lang lang, string arg0, string arg1)
        {
            if (LocalizationMng.cur == null) return string.Empty;

            try
            {
                return LocalizationMng.cur.GetEntryData((int)lang, arg0, arg1);
            }
            catch (System.Exception e)
            {
                MyDebug.LogError(string.Format("{0} {1} {2}", e.Message, (int)lang, lang));
            }
            return ChangleText(string.Empty);
        }

        public static string GetData(Lang lang, string arg0, string arg1, string arg2)
        {
            if (LocalizationMng.cur == null) return string.Empty;

            try
            {
                return LocalizationMng.cur.GetEntryData((int)lang, arg0, arg1, arg2);
            }
            catch (System.Exception e)
            {
                MyDebug.LogError(string.Format("{0} {1} {2}", e.Message, (int)lang, lang));
            }
            return ChangleText(string.Empty);
        }

        /// <summary>
        /// args are handed to string.Format as one array, so their order fills {0}, {1} and so on.
        /// </summary>
        public static string GetData(Lang lang, params object[] args)
        {
            if (LocalizationMng.cur == null) return string.Empty;

            try
            {
                return LocalizationMng.cur.GetEntryData((int)lang, args);
            }
            catch (System.Exception e)
            {
                MyDebug.LogError(string.Format("{0} {1} {2}", e.Message, (int)lang, lang));
            }
            return ChangleText(string.Empty);
        }

        public static string GetData(string key)
        {
            if (LocalizationMng.cur == null) return string.Empty;

            try
            {
                return LocalizationMng.cur.GetEntryData(key);
            }
            catch (System.Exception e)
            {
                MyDebug.LogError(e.Message + " " + key);
            }

            return ChangleText(string.Empty);
        }
        /// <summary>
        /// Looks up each key in order, giving a list of the same length as keylist.
        /// </summary>
        public static List<string> GetData(List<string> keylist)
        {
            // Returns a new empty list, not keylist, when no language is loaded.
            if (LocalizationMng.cur == null) return new List<string>();

            try
            {
                List<string> result = new List<string>();
                for (int i = 0; i < keylist.Count; i++)
                {
                    string str = LocalizationMng.cur.GetEntryData(keylist[i]);
                    result.Add(str);
                }
                return result;
            }
            catch (System.Exception e)
            {
                MyDebug.LogError(e.Message + " " + keylist);
            }

            // If any lookup throws, the partial results are dropped and the caller's own keylist
            // object is returned.
            return keylist;
        }

        public static string GetData(string key, params object[] args)
        {
            if (LocalizationMng.cur == null) return string.Empty;

            try
            {
                return LocalizationMng.cur.GetEntryData(key, args);
            }
            catch (System.Exception e)
            {
                MyDebug.LogError(string.Format("{0} {1} {2}", e.Message, key, (object)args));
            }
            return ChangleText(string.Empty);
        }



        /// <summary>
        /// Turns each two-character sequence of a backslash followed by n into a real line break.
        /// For example, stored text A, backslash, n, B becomes A, newline, B. Text without the
        /// sequence is returned unchanged.
        /// </summary>
        public static string ChangleText(string data)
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
