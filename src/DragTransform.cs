/*
 * Lets a UI element be dragged with the pointer inside its Canvas and kept within the Canvas
 * rectangle. Start caches the RectTransform and Canvas. OnBeginDrag stores the gap between the
 * element's local position and the pointer, both in Canvas-local space. Each OnDrag adds that gap
 * to the new pointer position and then clamps the result.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragTransform : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    public Canvas canvas; // 画布

    private RectTransform rectTransform;
    private Vector2 offset;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>(); // 获取RectTransform
        // The search starts at the parent and replaces any Canvas assigned in the Inspector.
        canvas = transform.parent.GetComponentInParent<Canvas>(); // 获取父Canvas
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // 记录拖拽开始时的鼠标位置和图片中心的偏移量
        Vector2 localPointerPosition;
        // If the conversion fails, offset keeps its previous value, which is zero before any
        // successful drag start.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, canvas.worldCamera, out localPointerPosition))
        {
            // With the element at (100,50) and the pointer at (120,40), offset is (-20,10), so the
            // grabbed point stays under the pointer.
            offset = new Vector2(rectTransform.localPosition.x, rectTransform.localPosition.y) - localPointerPosition;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // 将鼠标的移动转换为Canvas空间中的坐标，并应用偏移量
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, canvas.worldCamera, out Vector2 localPointerPosition))
        {
            rectTransform.localPosition = localPointerPosition + offset; // 图片的偏移已经被考虑
        }
        // The clamp runs even when the conversion failed.
        ClampImagePosition(); // 确保图片在屏幕范围内
    }

    // 限制图片在Canvas的范围内
    void ClampImagePosition()
    {
        // 获取Canvas的实际大小（屏幕比例与参考分辨率不同时，它不等于参考分辨率）
        var canvasRect = (canvas.transform as RectTransform).rect;
        float canvasWidth = canvasRect.width; // Canvas的宽度
        float canvasHeight = canvasRect.height; // Canvas的高度

        // 获取图片的宽高
        float imageWidth = rectTransform.rect.width;
        float imageHeight = rectTransform.rect.height;

        // 限制图片的位置，确保它在Canvas的范围内
        float minX = -canvasWidth / 2 + imageWidth / 2;
        float maxX = canvasWidth / 2 - imageWidth / 2;
        float minY = -canvasHeight / 2 + imageHeight / 2;
        float maxY = canvasHeight / 2 - imageHeight / 2;

        // 限制图片的位置
        rectTransform.anchoredPosition = new Vector2(
            Mathf.Clamp(rectTransform.anchoredPosition.x, minX, maxX),
            Mathf.Clamp(rectTransform.anchoredPosition.y, minY, maxY)
        );
    }
}
