/*
 * Keeps a process-wide table from integer colour index to Color, filled by Init and read through
 * GetColor; the ColorEnum overloads cast to int and use the same table. Init must run before
 * lookups, otherwise every index falls back to white.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Colors
{
    /// <summary>
    /// Shared by every caller; 32 is only the initial capacity, not a limit.
    /// </summary>
    private static Dictionary<int, Color> dic_color = new Dictionary<int, Color>(32);

    public static Color GetColor(ColorEnum colorEnum)
    {
        return GetColor((int)colorEnum);
    }

    public static Color GetColor(int colorIndex)
    {
        if (dic_color.TryGetValue(colorIndex, out Color ret_Color))
        {
            return ret_Color;
        }
        // Unknown or never-set indexes return white rather than failing.
        return Color.white;
    }

    public static void SetColor(ColorEnum colorEnum, Color color)
    {
        SetColor((int)colorEnum, color);
    }

    public static void SetColor(int colorIndex, Color color)
    {
        dic_color[colorIndex] = color;
    }

    public static void Init()
    {
        // 透明
        SetColor(ColorEnum.TRANSPARENCY, new Color(0f, 0f, 0f, 0f));
        // Alpha 188/255 is about 0.74, so the mask is mostly opaque black.
        SetColor(ColorEnum.MASKCOLOR, new Color(0f, 0f, 0f, 188f / 255));
        // 灰黑
        if (ColorUtility.TryParseHtmlString("#808080", out Color grayByBlackColor))
        {
            SetColor(ColorEnum.GRAYBYBLACK, grayByBlackColor);
        }
        // 字体白色
        if (ColorUtility.TryParseHtmlString("#DADADA", out Color fontWhiteColor))
        {
            SetColor(ColorEnum.FONTWHITE, fontWhiteColor);
        }
        // 数字涨的颜色
        if (ColorUtility.TryParseHtmlString("#1FD37E", out Color numGreen))
        {
            SetColor(ColorEnum.NumGreen, numGreen);
        }
        // 数字下降的颜色
        if (ColorUtility.TryParseHtmlString("#EA5454", out Color NumRed))
        {
            SetColor(ColorEnum.NumRed, NumRed);
        }
    }
}
