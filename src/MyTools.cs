/*
 * Static helpers for the game's UI and play logic. Avatar sprites are cached by URL, and any miss
 * is handed to LoadHeadData. A background path is read either as a theme index into
 * AllThemeConfig.ThemeCfgList or as an image file, which is cached by path. Other helpers list a
 * directory's files filtered by extension, format text and numbers for display, pick a random
 * index by weight, sample a quadratic Bezier curve and destroy child nodes. The caches are static
 * dictionaries shared by every caller. FnClearHead empties only the avatar cache, and nothing in
 * this class removes file sprites.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用工具
/// </summary>
public static class MyTools
{
    #region 头像

    /// <summary>
    /// 已下载的头像 url -> sprite。LoadHeadData reads it without a null check, so it starts empty.
    /// </summary>
    public static Dictionary<string, Sprite> Dic_GamerHead = new Dictionary<string, Sprite>();
    /// <summary>
    /// 正在下载的 Image 头像 url -> 等待者，由 LoadHeadData 创建
    /// </summary>
    public static Dictionary<string, List<LoadHeadData>> Dic_loadHead;
    /// <summary>
    /// 正在下载的 SpriteRenderer 头像 url -> 等待者，由 LoadHeadData 创建
    /// </summary>
    public static Dictionary<string, List<LoadHeadData>> Dic_loadSpriteRenderer;

    /// <summary>
    /// 加载远程头像：已缓存的直接使用，否则交给 LoadHeadData 下载（同一 url 只下载一次）
    /// LoadHeadData always downloads at its own size, so size is not passed on.
    /// </summary>
    public static void FnLoadHeadImg(this Image img, string url, int size = 80)
    {
        if (img == null || string.IsNullOrEmpty(url))
        {
            return;
        }
        // A cached entry that is null, or whose sprite Unity has since destroyed (== null is
        // true), falls through to a fresh download.
        if (Dic_GamerHead.TryGetValue(url, out Sprite sprite) && sprite != null)
        {
            img.sprite = sprite;
            return;
        }
        // The instance is built only for what its constructor does; this method keeps no reference
        // to it.
        new LoadHeadData(img, url, true);
    }

    /// <summary>
    /// 清理头像缓存（新一局开始时）
    /// Downloads still running keep their waiters and fill the cache again when they finish.
    /// </summary>
    public static void FnClearHead()
    {
        Dic_GamerHead.Clear();
    }

    #endregion

    #region 图片与视频

    /// <summary>
    /// 已从文件读取的背景图 path -> sprite
    /// </summary>
    private static Dictionary<string, Sprite> Dic_FileSprite = new Dictionary<string, Sprite>();

    /// <summary>
    /// 加载背景图。path 为主题序号字符串（如 "3"）时使用该主题自带的背景 GameUI/ThemeBg/{Bg}；
    /// 否则为本地图片文件路径。文件不存在时使用主题 index 的背景。
    /// </summary>
    public static void LoadImageDefined(Image img, string path, int index = 0)
    {
        if (img == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(path))
        {
            // NumberStyles.None accepts digits only, with no sign or spaces. "3" becomes theme 3,
            // while "-1", " 3" or "bg.png" are not numbers. A path made only of digits is never
            // tried as a file, even when that theme index is out of range.
            if (int.TryParse(path, NumberStyles.None, CultureInfo.InvariantCulture, out int themeIndex))
            {
                if (LoadThemeBg(img, themeIndex))
                {
                    return;
                }
            }
            else if (LoadFileImage(img, path))
            {
                return;
            }
        }
        // This fallback is reached when path is empty, the theme failed or the file failed. Its
        // result is ignored, so if the default theme also fails, img keeps whatever sprite it had.
        LoadThemeBg(img, index);
    }

    private static bool LoadThemeBg(Image img, int themeIndex)
    {
        var themeList = AllThemeConfig.ThemeCfgList;
        if (themeList == null || themeIndex < 0 || themeIndex >= themeList.Length)
        {
            return false;
        }
        // Resources.Load returns null when no sprite exists at that path, and that is reported as
        // false.
        Sprite sprite = Resources.Load<Sprite>("GameUI/ThemeBg/" + themeList[themeIndex].Bg);
        if (sprite == null)
        {
            return false;
        }
        img.sprite = sprite;
        return true;
    }

    private static bool LoadFileImage(Image img, string path)
    {
        if (Dic_FileSprite.TryGetValue(path, out Sprite cached) && cached != null)
        {
            img.sprite = cached;
            return true;
        }
        if (!File.Exists(path))
        {
            return false;
        }
        try
        {
            byte[] bytes = File.ReadAllBytes(path);
            // The 2x2 size is only a starting size; LoadImage replaces it with the decoded image's
            // own dimensions.
            Texture2D texture = new Texture2D(2, 2);
            if (!texture.LoadImage(bytes))
            {
                MyDebug.LogWarning("图片读取失败: " + path);
                return false;
            }
            // The sprite covers the whole texture, with its pivot at the center.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            // The key is the exact path string, so two spellings of the same file are loaded and
            // cached separately.
            Dic_FileSprite[path] = sprite;
            img.sprite = sprite;
            return true;
        }
        catch (Exception e)
        {
            MyDebug.LogWarning("图片读取失败: " + path + " " + e.Message);
            return false;
        }
    }

    private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
    private static readonly string[] VideoExtensions = { ".mp4", ".mov", ".webm", ".avi", ".m4v", ".wmv" };

    /// <summary>
    /// 列出目录下的图片（png/jpg）。dir 为相对游戏运行目录（工作目录）的路径，可用 \ 分隔；
    /// 返回按文件名排序的完整路径，目录不存在时返回空列表。
    /// </summary>
    public static List<string> GetImagePathsWindows(string dir)
    {
        return GetFilePaths(dir, ImageExtensions);
    }

    /// <summary>
    /// 列出目录下的视频文件，规则同 GetImagePathsWindows
    /// </summary>
    public static List<string> GetVideoPaths(string dir)
    {
        return GetFilePaths(dir, VideoExtensions);
    }

    private static List<string> GetFilePaths(string dir, string[] extensions)
    {
        List<string> paths = new List<string>();
        if (string.IsNullOrEmpty(dir))
        {
            return paths;
        }
        // Both separators are converted to the platform's separator before GetFullPath resolves a
        // relative path against the current working directory. For example, "Bg\Video" and
        // "Bg/Video" reach the same folder.
        string fullDir = Path.GetFullPath(dir.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar));
        if (!Directory.Exists(fullDir))
        {
            return paths;
        }
        foreach (string file in Directory.GetFiles(fullDir))
        {
            string ext = Path.GetExtension(file);
            // The match ignores case, so "A.PNG" is listed, and a file with no extension never
            // matches.
            if (Array.Exists(extensions, e => string.Equals(e, ext, StringComparison.OrdinalIgnoreCase)))
            {
                paths.Add(file);
            }
        }
        // The ordinal sort compares full paths character by character, so "b10.png" comes before
        // "b2.png" and uppercase names come before lowercase ones.
        paths.Sort(StringComparer.Ordinal);
        return paths;
    }

    #endregion

    #region 文本

    /// <summary>
    /// 名字缩写：不超过 maxLen 个字时原样返回；超过时保留前 keepLen 个字（默认 maxLen）并加 "..."。
    /// 按显示字符计数，表情等组合字符不会被截断。
    /// </summary>
    public static string GetNameAcronym(string name, int maxLen = 6, int keepLen = -1)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        // Length is counted in text elements, so a surrogate pair or a base character with
        // combining marks counts as one.
        StringInfo info = new StringInfo(name);
        if (info.LengthInTextElements <= maxLen)
        {
            return name;
        }
        // keepLen is capped at maxLen, and a value of 0 or less means keep maxLen. Example: an
        // 8-element name with maxLen 6 and keepLen 4 gives the first 4 elements plus "...".
        // Math.Max keeps a negative maxLen from reaching SubstringByTextElements.
        int keep = keepLen > 0 ? Math.Min(keepLen, maxLen) : maxLen;
        return info.SubstringByTextElements(0, Math.Max(0, keep)) + "...";
    }

    /// <summary>
    /// 数字缩写：小于 1000 原样显示，之后为 K / M / B，最多保留 digits 位小数（截断，去掉末尾的 0）。
    /// 例如 1500 -> "1.5K"，12345 (2) -> "12.34K"，100000000 -> "100M"。
    /// </summary>
    public static string NumToFormatString(long num, int digits = 1)
    {
        if (num < 0)
        {
            // The sign is formatted separately, so -1500 gives "-1.5K".
            return "-" + NumToFormatString(-num, digits);
        }
        if (num < 1000)
        {
            return num.ToString(CultureInfo.InvariantCulture);
        }
        string unit;
        decimal value;
        if (num < 1000000)
        {
            value = num / 1000m;
            unit = "K";
        }
        else if (num < 1000000000)
        {
            value = num / 1000000m;
            unit = "M";
        }
        else
        {
            value = num / 1000000000m;
            unit = "B";
        }
        // digits is clamped to 0..6 to match the six optional places in the "0.######" format used
        // below.
        digits = Math.Max(0, Math.Min(digits, 6));
        decimal scale = 1;
        for (int i = 0; i < digits; i++)
        {
            scale *= 10;
        }
        // Truncation happens in decimal, so no binary rounding creeps in. 999999 gives 999.999,
        // which truncates to "999.9K" and never rounds up to "1M". 2000 gives 2.0, and the format
        // drops the zero to give "2K".
        value = Math.Truncate(value * scale) / scale;
        return value.ToString("0.######", CultureInfo.InvariantCulture) + unit;
    }

    /// <summary>
    /// 排行榜数字：完整显示并按千位分隔，例如 1234567 -> "1,234,567"
    /// </summary>
    public static string NumToFormatStringRank(long num)
    {
        // N0 with the invariant culture always uses a comma as the group separator, whatever the
        // machine's locale.
        return num.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 富文本着色
    /// </summary>
    public static string StrToColor(string str, string color)
    {
        return $"<color={color}>{str}</color>";
    }

    #endregion

    #region 数学

    /// <summary>
    /// 保留 digits 位小数（四舍五入）
    /// </summary>
    public static float MathFlotRound(this float value, int digits = 2)
    {
        // The clamp keeps digits inside Math.Round's accepted range. With AwayFromZero, 2.5f at 0
        // digits gives 3 and -1.5f gives -2, where the default rounding would give 2 for 2.5.
        digits = Math.Max(0, Math.Min(digits, 7));
        return (float)Math.Round((double)value, digits, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// One generator is shared by all weighted and uniform picks in this class.
    /// </summary>
    private static System.Random Random = new System.Random();

    /// <summary>
    /// 按权重随机取下标：权重越大越容易选中，不大于 0 的权重不会选中；
    /// 权重全部不大于 0 时等概率选取，空列表返回 -1。
    /// </summary>
    public static int GetRandomIndexByWeightByFloat(List<float> weights)
    {
        if (weights == null || weights.Count == 0)
        {
            return -1;
        }
        double total = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            if (weights[i] > 0)
            {
                total += weights[i];
            }
        }
        if (total <= 0)
        {
            // When no weight is positive, every index is equally likely, including those with zero
            // or negative weights.
            return Random.Next(0, weights.Count);
        }
        // pick lies in [0, total). With weights [2, 0, 3] the total is 5. A pick of 3.1 drops to
        // 1.1 after index 0, skips index 1, and goes below zero at index 2, so 2 is returned. A
        // pick of 1.5 returns index 0.
        double pick = Random.NextDouble() * total;
        int last = -1;
        for (int i = 0; i < weights.Count; i++)
        {
            if (weights[i] <= 0)
            {
                continue;
            }
            last = i;
            pick -= weights[i];
            if (pick < 0)
            {
                return i;
            }
        }
        // Floating-point rounding can leave pick at or just above zero after the last positive
        // weight, so the last positive index is returned. It is never -1 here, because total > 0
        // means some weight was positive.
        return last;
    }

    /// <summary>
    /// 二次贝塞尔曲线上的 count 个点，从 start 到 end（包含两端）
    /// </summary>
    public static Vector3[] Bezier2Path(Vector3 start, Vector3 control, Vector3 end, int count)
    {
        if (count < 2)
        {
            count = 2;
        }
        Vector3[] path = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            // Raising count to 2 above keeps count - 1 from being zero. With count 3, t is 0, 0.5
            // and 1, and the middle point is 0.25 start + 0.5 control + 0.25 end.
            float t = (float)i / (count - 1);
            float u = 1 - t;
            float a = u * u;
            float b = 2 * u * t;
            float c = t * t;
            path[i] = new Vector3(
                a * start.x + b * control.x + c * end.x,
                a * start.y + b * control.y + c * end.y,
                a * start.z + b * control.z + c * end.z);
        }
        return path;
    }

    /// <summary>
    /// 时间戳（秒）
    /// </summary>
    public static long GetCurrentTimestampInSeconds()
    {
        // These are whole seconds since the Unix epoch, in UTC.
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    #endregion

    #region 节点

    /// <summary>
    /// 删除全部子节点。子节点先移出父节点，所以调用后 childCount 立即为 0。
    /// </summary>
    public static void DestroyAllChildren(Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        // Children are walked from the last index down, because each SetParent(null) removes a
        // child from the list. Destroy only takes effect at the end of the frame.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.SetParent(null);
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    #endregion
}
