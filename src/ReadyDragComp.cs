/*
 * Lets the user drag a UI element: the start of a drag stores the offset between the element and
 * the pointer, and each drag event moves the element with the pointer and then clamps its local
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using RaldeNix.Extensions;
using RaldeNix;

public class ReadyDragComp : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public RectTransform rectTransform;
    public RectTransform parentRect;
    Vector3 offset;

    public void OnDrag(PointerEventData eventData)
    {
        //使用ScreenPointToWorldPointInRectangle方法，将屏幕空间中的一个点转换到指定的矩形空间中，并将结果存储在worldPoint变量中。
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(parentRect, eventData.position, eventData.pressEventCamera, out Vector3 worldPoint))
        {
            rectTransform.position = new Vector3((worldPoint.x + offset.x), (worldPoint.y + offset.y));
            float x = rectTransform.localPosition.x;
            float y = rectTransform.localPosition.y;
            // Local x is held between -120 and 65 and y between -10 and 15; for example a drag to
            // local (90, -30) ends at (65, -10).
            if (x > 65)
            {
                x = 65;
            }
            else if (x < -120)
            {
                x = -120;
            }

            if (y > 15)
            {
                y = 15;
            }
            else if (y < -10)
            {
                y = -10;
            }
            rectTransform.SetLocalPosition(x, y);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out Vector3 worldPoint))
        {
            // Keeping this offset stops the element from jumping so its pivot sits under the
            // pointer.
            offset = rectTransform.position - worldPoint;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }
}
