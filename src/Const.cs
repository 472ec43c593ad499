/*
 * Holds project-wide constants and a few mutable static settings, such as the default effect
 * volume and the 750 by 1334 design resolution used as the layout reference.
 */
using RaldeNix;
using UnityEngine;

public class Const
{
    public const string Str_Key = "YOUR_KEY";

    public const string Str_IV = "YOUR_IV";

    public const string Str_BundleSuffix = ".qqby";

    public const string Str_PackInf = "packInfo";

    public const string Str_LanguagelLocalDataKey = "LanguagelLocalDataKey";

    public const int AssetBundleOffset = 128;
    public static float Flt_EffectSoundDefaultVolume = 1;
    // 设计图的分辨率
    public const int FLT_INITSCREENWIDTH = 750;
    public const int FLT_INITSCREENHEIGHT = 1334;

    public static int DotTime { get; internal set; }

    public static int StarTime { get; internal set; }

}
