/*
 * Static table of #RRGGBB hex color strings, read by index.
 */
using UnityEngine;

public static class ProgressColor
{
    public static string[] Colors = new string[]
    {
        "#FFFDEF",
        "#84A7FE",
        "#FF8DF0",
        "#FF7774",
        "#85F2FF",
        "#FFF2A7",
        "#FFA36C",
        "#E6B7FF",
        "#5BD058",
        "#CA8569",
        "#FFA0B9",
        "#B9F06B",
        "#A0FFBB",
    };
}
