/*
 * Forwards the EventSystem's begin-drag, drag and end-drag callbacks for this GameObject to three
 * UnityEvents that listeners can subscribe to in code or in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class EventDragListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public PointerEvent onBeginDrag = new PointerEvent();

    public PointerEvent onDrag = new PointerEvent();

    public PointerEvent onEndDrag = new PointerEvent();

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag.Invoke(eventData);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag.Invoke(eventData);
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null) onEndDrag.Invoke(eventData);
    }

}

/// <summary>
/// A concrete serializable subclass, because Unity's Inspector cannot show a generic
/// UnityEvent&lt;T&gt; field directly.
/// </summary>
[System.Serializable]
public class PointerEvent : UnityEvent<PointerEventData>
{
}
