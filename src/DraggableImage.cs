/*
 * Makes a UI element draggable within its Canvas and lets a button turn an Inspector-assigned
 * Image on and off. OnBeginDrag stores the element-minus-pointer offset in Canvas-local space, and
 * OnDrag applies it to each new pointer position and then clamps. Start caches the RectTransform
 * and Canvas and wires the button listener, so it must run before a drag or click is handled.
 * isImageVisible flips on each button click and drives both Image.enabled and the button's sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableImage : MonoBehaviour, IDragHandler, IPointerClickHandler, IBeginDragHandler
{
    public Image image; // 图片的引用，直接在Inspector里设置
    public Button toggleButton; // 小按钮
    public Sprite buttonSpriteVisible; // 可见状态按钮图标 (Visible)
    public Sprite buttonSpriteHidden; // 隐藏状态按钮图标 (Hidden)
    /// <summary>
    /// The button sprite is not set in Start, so until the first click it shows whatever the
    /// Inspector assigned.
    /// </summary>
    private bool isImageVisible = true; // 判断图片是否显示

    public Canvas canvas; // 画布
    private RectTransform rectTransform;
    private Vector2 offset;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>(); // 获取RectTransform
        // The search starts at the parent and overwrites the Inspector value of canvas.
        canvas = transform.parent.GetComponentInParent<Canvas>(); // 获取父Canvas

        // 为小按钮添加点击事件
        toggleButton.onClick.AddListener(ToggleImageVisibility);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // 记录拖拽开始时的鼠标位置和图片中心的偏移量
        Vector2 localPointerPosition;
        // When the conversion fails, the previous offset is kept.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, canvas.worldCamera, out localPointerPosition))
        {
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
        ClampImagePosition(); // 确保图片在屏幕范围内
    }

    // 实现点击事件处理方法来避免警告
    public void OnPointerClick(PointerEventData eventData)
    {
    }

    // 限制图片在Canvas的范围内
    void ClampImagePosition()
    {
        // 获取CanvasScaler的相关信息
        var canvasScaler = canvas.GetComponent<UnityEngine.UI.CanvasScaler>();
        // Bounds come from the CanvasScaler's reference resolution, so the Canvas must carry a
        // CanvasScaler or this throws.
        float canvasWidth = canvasScaler.referenceResolution.x; // 参考分辨率的宽度
        float canvasHeight = canvasScaler.referenceResolution.y; // 参考分辨率的高度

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

    // 切换图片的显示与隐藏
    void ToggleImageVisibility()
    {
        isImageVisible = !isImageVisible; // 切换布尔值
        // Only the Image component is disabled, so this GameObject and its drag handling stay
        // active.
        image.enabled = isImageVisible; // 设置图片的可见性

        // 根据isImageVisible的值切换按钮的图标
        if (isImageVisible)
        {
            toggleButton.image.sprite = buttonSpriteHidden; // 图片可见时，按钮显示隐藏图标
        }
        else
        {
            toggleButton.image.sprite = buttonSpriteVisible; // 图片隐藏时，按钮显示可见图标
        }
    }
}
