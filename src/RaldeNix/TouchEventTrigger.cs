/*
 * Forwards pointer events that Unity's EventSystem sends to this object on to four public
 * delegates, each invoked with the object itself and skipped when unset. Get reuses an existing
 * component before adding one, so repeated calls on one object share a single trigger and its
 * handlers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 触摸事件监听：挂在 UI 对象上，把按下、抬起、移出、点击转成回调（参数为该对象）。
/// 用 TouchEventTrigger.Get(go).onClick += ... 注册。
/// </summary>
public class TouchEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Public delegate fields: += adds a handler, while = replaces every handler set before.
    /// </summary>
    public Action<GameObject> onDown;
    public Action<GameObject> onUp;
    public Action<GameObject> onExit;
    public Action<GameObject> onClick;

    /// <summary>
    /// 取对象上的监听，没有就添加
    /// </summary>
    public static TouchEventTrigger Get(GameObject go)
    {
        TouchEventTrigger trigger = go.GetComponent<TouchEventTrigger>();
        if (trigger == null)
        {
            // Added only when GetComponent found none, which keeps one trigger per object.
            trigger = go.AddComponent<TouchEventTrigger>();
        }
        return trigger;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit(gameObject);
        }
    }

    /// <summary>
    /// The EventSystem sends Up and Click as separate events, so handlers on both onUp and onClick
    /// each run on a tap.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
