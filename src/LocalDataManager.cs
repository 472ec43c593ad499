/*
 * Thin static wrapper over Unity PlayerPrefs. Typed getters fall back to a default, setters write
 * and call PlayerPrefs.Save right away, and class types are stored as LitJson text under the key.
 */
using System;
using UnityEngine;
using LitJson;
public static class LocalDataManager
{
    public static bool HasItemKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int GetItem(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static string GetItem(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static float GetItem(string key, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    /// <summary>
    /// Returns the default when the key is missing or when the parsed object is null or prints as
    /// an empty string. Malformed JSON is not caught, so JsonMapper's exception reaches the caller.
    /// </summary>
    public static T GetItem<T>(string key, T defaultValue) where T : class
    {

        if (PlayerPrefs.HasKey(key))
        {
            T result = JsonMapper.ToObject<T>(PlayerPrefs.GetString(key));
            if (result == null || result.ToString() == "")
            {
                result = defaultValue;
            }
            return result;
        }
        return defaultValue;
    }

    public static void SetItem(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Each setter saves immediately, so every call writes the preferences to disk.
        PlayerPrefs.Save();
    }

    public static void SetItem(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
    public static void SetItem(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A null value deletes the key; serialization errors are only logged and leave the old value
    /// in place.
    /// </summary>
    public static void SetItem<T>(string key, object value) where T : class
    {
        if (value == null)
        {
            PlayerPrefs.DeleteKey(key);
            return;
        }
        try
        {
            string json = JsonMapper.ToJson(value);
            PlayerPrefs.SetString(key, json);
            PlayerPrefs.Save();
        }
        catch (Exception ex)
        {
            MyDebug.LogWarning($"SetItem Error {ex.Message} key {key} value {value}");
        }
    }

    public static void DeleteItem(ref string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void ClearAllKey()
    {
        // Removes every stored key, including the login account, password and language choice that
        // Login keeps in PlayerPrefs.
        PlayerPrefs.DeleteAll();
    }
}
