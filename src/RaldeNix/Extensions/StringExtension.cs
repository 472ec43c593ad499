/*
 * Extension methods on string that wrap framework calls. Extension methods can be called on a null
 * reference, and each call wrapped here accepts null: string.IsNullOrEmpty, int.TryParse,
 * string.Equals, concatenation and File.Exists. So every helper can be used on a null string
 * without a separate check.
 */
using System;
using System.IO;

namespace RaldeNix.Extensions
{
    /// <summary>
    /// string 的常用扩展。
    /// </summary>
    public static class StringExtension
    {
        public static bool IsNullOrEmpty(this string selfStr)
        {
            return string.IsNullOrEmpty(selfStr);
        }

        public static bool IsNotNullAndEmpty(this string selfStr)
        {
            return !string.IsNullOrEmpty(selfStr);
        }

        /// <summary>
        /// 是否包含某个字符，空串返回 false
        /// </summary>
        public static bool HasChar(this string selfStr, char c)
        {
            return !string.IsNullOrEmpty(selfStr) && selfStr.IndexOf(c) >= 0;
        }

        /// <summary>
        /// 转 int，转不了（空串、非数字、越界）时返回 defaultValue
        /// </summary>
        public static int ToInt(this string selfStr, int defaultValue)
        {
            int value;
            // int.TryParse uses the current culture and allows a sign and surrounding spaces. "
            // -5" gives -5, while "5.0" or null gives defaultValue.
            if (int.TryParse(selfStr, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// 在末尾拼上 end，例如 "data_language.qqby".AddEnd("LanguageInfoScript")
        /// </summary>
        public static string AddEnd(this string selfStr, string end)
        {
            return selfStr + end;
        }

        /// <summary>
        /// 按序号比较，忽略大小写，相等返回 true
        /// </summary>
        public static bool CompareOrdinalIgnoreCase(this string selfStr, string other)
        {
            // Two nulls count as equal, but null and "" do not.
            return string.Equals(selfStr, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 把字符串当作文件路径，文件存在就删掉
        /// </summary>
        public static void DeleteFileIfExists(this string filePath)
        {
            // A null, empty or unreachable path makes File.Exists false, so nothing happens.
            // Errors from File.Delete itself, such as a locked file, still propagate.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }
}
