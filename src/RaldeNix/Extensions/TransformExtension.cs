using UnityEngine;

/// <summary>
/// Transform / RectTransform 的位置和尺寸扩展。
/// 放在全局命名空间：DaLaoPlayer、CampItemPreview 等没有引用 RaldeNix.Extensions 的脚本也要用。
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// 只改 x、y，z 保持不变
    /// </summary>
    public static void SetLocalPosition(this Transform selfTrans, float x, float y)
    {
        selfTrans.localPosition = new Vector3(x, y, selfTrans.localPosition.z);
    }

    public static void SetLocalPosition(this Transform selfTrans, float x, float y, float z)
    {
        selfTrans.localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// 设置宽度（锚点重合时即 rect.width），高度不变
    /// </summary>
    public static void SetSizeWidth(this RectTransform selfRectTrans, float width)
    {
        selfRectTrans.sizeDelta = new Vector2(width, selfRectTrans.sizeDelta.y);
    }

    /// <summary>
    /// 设置高度（锚点重合时即 rect.height），宽度不变
    /// </summary>
    public static void SetSizeHeight(this RectTransform selfRectTrans, float height)
    {
        selfRectTrans.sizeDelta = new Vector2(selfRectTrans.sizeDelta.x, height);
    }
}
