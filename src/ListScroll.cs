using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 简单列表：在 ScrollRect 的 content 下按模板为每个下标生成一项，自上而下排列
/// Items are made from the template once and reused by later SetData calls; surplus items are
/// destroyed. A template placed under the content itself is hidden and never counted as an item.
/// </summary>
public class ListScroll
{
    private ScrollRect ScrollRect;
    private RectTransform Content;
    private GameObject Template;
    private Action<Transform, int> OnItem;
    private List<GameObject> Items = new List<GameObject>();

    /// <summary>
    /// 默认行高（模板没有高度时使用）
    /// </summary>
    private const float DefaultItemHeight = 100f;

    public ListScroll(Transform scrollRectTransform)
    {
        ScrollRect = scrollRectTransform.GetComponent<ScrollRect>();
        Content = ScrollRect != null && ScrollRect.content != null ? ScrollRect.content : scrollRectTransform as RectTransform;
    }

    /// <summary>
    /// 清除项回调
    /// </summary>
    public void ClearListScrollAction()
    {
        OnItem = null;
    }

    /// <summary>
    /// 设置模板与项回调 (项的 Transform, 下标)
    /// </summary>
    public void SetTemplate(GameObject template, Action<Transform, int> onItem)
    {
        Template = template;
        OnItem = onItem;
        if (Template != null && Template.transform.parent == Content)
        {
            Template.SetActive(false);
        }
    }

    /// <summary>
    /// 生成 count 项并逐项回调
    /// </summary>
    public void SetData(int count)
    {
        if (Template == null || Content == null)
        {
            return;
        }
        RectTransform templateRect = Template.transform as RectTransform;
        float itemHeight = templateRect != null ? templateRect.rect.height : 0f;
        if (itemHeight <= 0)
        {
            itemHeight = DefaultItemHeight;
        }
        Vector2 startPos = templateRect != null ? templateRect.anchoredPosition : Vector2.zero;

        for (int i = 0; i < count; i++)
        {
            GameObject item;
            if (i < Items.Count)
            {
                item = Items[i];
            }
            else
            {
                item = UnityEngine.Object.Instantiate(Template, Content);
                item.name = Template.name + i;
                Items.Add(item);
            }
            item.SetActive(true);
            RectTransform itemRect = item.transform as RectTransform;
            if (itemRect != null)
            {
                itemRect.anchoredPosition = new Vector2(startPos.x, startPos.y - i * itemHeight);
            }
            OnItem?.Invoke(item.transform, i);
        }
        for (int i = Items.Count - 1; i >= count; i--)
        {
            UnityEngine.Object.Destroy(Items[i]);
            Items.RemoveAt(i);
        }
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, count * itemHeight);
    }
}
