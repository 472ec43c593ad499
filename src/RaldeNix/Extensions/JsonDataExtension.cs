/*
 * Typed field reads from LitJson objects, built on two node lookups and a set of shared
 * converters. FnGetNode backs the Get* methods and warns through MyDebug.LogWarning; FnTryGetNode
 * backs the TryGet* methods and stays silent. Both pass the node to FnToLong, FnToInt, FnToBool,
 * FnToString or FnToListString. FnToLong is the base numeric conversion: FnToInt narrows it with a
 * range check and FnToBool reuses it for numbers, so all three accept the same kinds of number.
 * Get* returns the converter's out value even after a failed conversion, which is why a bad type
 * yields each converter's initial value.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// LitJson JsonData 取值扩展。放在全局命名空间：SocketService、NetManager、RoomMgr 没有引用 RaldeNix.Extensions。
/// Get*：字段应当存在；对象为空或没有该字段、或类型转不过去时打一条警告，返回类型默认值（0 / false / null）。
///       字段存在但值为 null 时直接返回默认值，不警告。
/// TryGet*：字段可有可无；对象为空、没有该字段、值为 null 或类型转不过去时，安静地返回调用方给的默认值。
/// 数值字段写成字符串（"12"）也能取到，字符串字段取到数字/布尔时返回它的 JSON 文本。
/// </summary>
public static class JsonDataExtension
{
    #region Get

    public static string GetString(this JsonData selfData, string key)
    {
        JsonData node;
        string value;
        // A field that is present with a JSON null value arrives as a null node, and the method
        // returns here without a warning.
        if (!FnGetNode(selfData, key, out node) || node == null)
        {
            return null;
        }
        if (!FnToString(node, out value))
        {
            // On failure value still holds FnToString's initial null. An object or array field
            // therefore gives null plus a warning.
            FnmLogBadType(key, node);
        }
        return value;
    }

    public static int GetInt(this JsonData selfData, string key)
    {
        JsonData node;
        int value;
        if (!FnGetNode(selfData, key, out node) || node == null)
        {
            return 0;
        }
        // Example: "12" gives 12 and 3.9 gives 3. "abc", or a long such as 5000000000 that does
        // not fit an int, gives a warning and 0.
        if (!FnToInt(node, out value))
        {
            FnmLogBadType(key, node);
        }
        return value;
    }

    public static long GetLong(this JsonData selfData, string key)
    {
        JsonData node;
        long value;
        if (!FnGetNode(selfData, key, out node) || node == null)
        {
            return 0;
        }
        // A fractional double is truncated toward zero, and a numeric string must parse as a whole
        // number.
        if (!FnToLong(node, out value))
        {
            FnmLogBadType(key, node);
        }
        return value;
    }

    public static bool GetBool(this JsonData selfData, string key)
    {
        JsonData node;
        bool value;
        if (!FnGetNode(selfData, key, out node) || node == null)
        {
            return false;
        }
        // "True" and "1" both give true. "yes", an object or an array gives a warning and false.
        if (!FnToBool(node, out value))
        {
            FnmLogBadType(key, node);
        }
        return value;
    }

    /// <summary>
    /// 取子对象或数组
    /// </summary>
    public static JsonData GetObject(this JsonData selfData, string key)
    {
        JsonData node;
        if (!FnGetNode(selfData, key, out node) || node == null)
        {
            return null;
        }
        // A scalar value counts as a wrong type here, so it warns and returns null instead of
        // being wrapped.
        if (!node.IsObject && !node.IsArray)
        {
            FnmLogBadType(key, node);
            return null;
        }
        return node;
    }

    public static List<string> GetListString(this JsonData selfData, string key)
    {
        JsonData node;
        List<string> value;
        if (!FnGetNode(selfData, key, out node) || node == null)
        {
            return null;
        }
        // This fails only when the node is not an array. Elements are converted one by one, so
        // nested objects become null entries without a warning.
        if (!FnToListString(node, out value))
        {
            FnmLogBadType(key, node);
        }
        return value;
    }

    #endregion

    #region TryGet

    public static int TryGetInt(this JsonData selfData, string key, int defaultValue = 0)
    {
        JsonData node;
        int value;
        // Example: 3.7 gives 3. "abc", or 1e10 which is beyond int, gives defaultValue without any
        // log.
        if (FnTryGetNode(selfData, key, out node) && FnToInt(node, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static long TryGetLong(this JsonData selfData, string key, long defaultValue = 0)
    {
        JsonData node;
        long value;
        if (FnTryGetNode(selfData, key, out node) && FnToLong(node, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static bool TryGetBool(this JsonData selfData, string key, bool defaultValue = false)
    {
        JsonData node;
        bool value;
        if (FnTryGetNode(selfData, key, out node) && FnToBool(node, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static string TryGetString(this JsonData selfData, string key, string defaultValue = "")
    {
        JsonData node;
        string value;
        // Unlike GetString, a missing field gives "" by default, not null. An object or array
        // field also gives defaultValue.
        if (FnTryGetNode(selfData, key, out node) && FnToString(node, out value))
        {
            return value;
        }
        return defaultValue;
    }

    /// <summary>
    /// 取子对象或数组，没有时返回 defaultValue（默认 null，调用方可以用 ?. 判断）
    /// </summary>
    public static JsonData TryGetObject(this JsonData selfData, string key, JsonData defaultValue = null)
    {
        JsonData node;
        // FnTryGetNode only succeeds with a non-null node, so IsObject can be read safely here.
        if (FnTryGetNode(selfData, key, out node) && (node.IsObject || node.IsArray))
        {
            return node;
        }
        return defaultValue;
    }

    public static List<string> TryGetListString(this JsonData selfData, string key, List<string> defaultValue = null)
    {
        JsonData node;
        List<string> value;
        if (FnTryGetNode(selfData, key, out node) && FnToListString(node, out value))
        {
            return value;
        }
        return defaultValue;
    }

    /// <summary>
    /// 取数组，元素是 JsonData（数组里的 null 元素保持 null）
    /// </summary>
    public static object[] TryGetObjectArr(this JsonData selfData, string key, object[] defaultValue = null)
    {
        // A scalar or object field gives defaultValue, not a one-item array. Each slot holds
        // node[i] as the indexer returns it.
        JsonData node;
        if (FnTryGetNode(selfData, key, out node) && node.IsArray)
        {
            object[] arr = new object[node.Count];
            for (int i = 0; i < node.Count; i++)
            {
                arr[i] = node[i];
            }
            return arr;
        }
        return defaultValue;
    }

    #endregion

    #region 内部

    /// <summary>
    /// Get* 用：字段存在返回 true（值可能是 null），否则打警告返回 false
    /// </summary>
    private static bool FnGetNode(JsonData data, string key, out JsonData node)
    {
        node = null;
        if (data == null)
        {
            MyDebug.LogWarning("JsonData 为空，取不到字段 " + key);
            return false;
        }
        // An array or scalar in data is reported the same way as a missing key.
        if (!data.IsObject || !data.ContainsKey(key))
        {
            MyDebug.LogWarning("JsonData 中没有字段 " + key);
            return false;
        }
        // This returns true even when the stored value is null; Get* callers check the node
        // themselves.
        node = data[key];
        return true;
    }

    /// <summary>
    /// TryGet* 用：字段存在且值不是 null 才返回 true
    /// </summary>
    private static bool FnTryGetNode(JsonData data, string key, out JsonData node)
    {
        node = null;
        if (data == null || !data.IsObject || !data.ContainsKey(key))
        {
            return false;
        }
        node = data[key];
        // A present key with a null value counts as absent for TryGet*.
        return node != null;
    }

    private static void FnmLogBadType(string key, JsonData node)
    {
        MyDebug.LogWarning("JsonData 字段 " + key + " 类型不对: " + node.ToJson());
    }

    private static bool FnToLong(JsonData node, out long value)
    {
        value = 0;
        switch (node.GetJsonType())
        {
            case JsonType.Int:
                value = (int)node;
                return true;
            case JsonType.Long:
                value = (long)node;
                return true;
            case JsonType.Double:
                double d = (double)node;
                // Values outside the long range are rejected before the cast. A fractional part is
                // truncated toward zero: 3.9 gives 3 and -3.9 gives -3.
                if (d < long.MinValue || d > long.MaxValue)
                {
                    return false;
                }
                value = (long)d;
                return true;
            case JsonType.Boolean:
                // Booleans count as numbers, with true as 1 and false as 0.
                value = (bool)node ? 1 : 0;
                return true;
            case JsonType.String:
                // long.TryParse accepts an optional sign and surrounding spaces but no decimal
                // point, so " -12" parses and "12.5" fails.
                return long.TryParse((string)node, out value);
        }
        return false;
    }

    private static bool FnToInt(JsonData node, out int value)
    {
        value = 0;
        long l;
        // A long outside the int range counts as failure, so 3000000000 never wraps to a negative
        // int.
        if (!FnToLong(node, out l) || l < int.MinValue || l > int.MaxValue)
        {
            return false;
        }
        value = (int)l;
        return true;
    }

    private static bool FnToBool(JsonData node, out bool value)
    {
        value = false;
        switch (node.GetJsonType())
        {
            case JsonType.Boolean:
                value = (bool)node;
                return true;
            case JsonType.Int:
            case JsonType.Long:
            case JsonType.Double:
                long l;
                if (!FnToLong(node, out l))
                {
                    return false;
                }
                value = l != 0;
                return true;
            case JsonType.String:
                string s = (string)node;
                // bool.TryParse ignores case, so "true" and "False" both parse. Numeric strings
                // follow as a fallback: "0" gives false and "2" gives true.
                if (bool.TryParse(s, out value))
                {
                    return true;
                }
                if (long.TryParse(s, out l))
                {
                    value = l != 0;
                    return true;
                }
                return false;
        }
        return false;
    }

    private static bool FnToString(JsonData node, out string value)
    {
        value = null;
        switch (node.GetJsonType())
        {
            case JsonType.String:
                value = (string)node;
                return true;
            case JsonType.Int:
            case JsonType.Long:
            case JsonType.Double:
            case JsonType.Boolean:
                // Scalars come back as their JSON text, so true gives "true" and 12 gives "12".
                // Objects and arrays fall through to false.
                value = node.ToJson();
                return true;
        }
        return false;
    }

    private static bool FnToListString(JsonData node, out List<string> value)
    {
        value = null;
        if (!node.IsArray)
        {
            return false;
        }
        value = new List<string>(node.Count);
        for (int i = 0; i < node.Count; i++)
        {
            string item = null;
            if (node[i] != null)
            {
                // If FnToString fails, item stays null. Null entries keep the list the same length
                // as the array, so indexes still line up.
                FnToString(node[i], out item);
            }
            value.Add(item);
        }
        return true;
    }

    #endregion
}
