/*
 * Forwards Unity lifecycle events of a panel object to assignable callbacks and can fit the
 * panel's RectTransform to the device safe area.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Component/PanelComp")]
public class PanelComp : MonoBehaviour
{
    public Action onEnable;
    public Action start;
    public Action onDisable;
    public Action onDestroy;
    public object basePanel;

    private void OnEnable()
    {
        this.onEnable?.Invoke();
    }

    private void Start()
    {
        this.start?.Invoke();
    }

    private void OnDisable()
    {
        this.onDisable?.Invoke();
    }

    /// <summary>
    /// The destroy callback runs first, then every callback and the panel reference are cleared so
    /// nothing they hold stays referenced by this component.
    /// </summary>
    private void OnDestroy()
    {
        this.onDestroy?.Invoke();
        this.onDestroy = null;
        this.onEnable = null;
        this.start = null;
        this.onDisable = null;
        this.basePanel = null;
    }

    // 设置全屏幕自适应
    public void UpdateAdaptive()
    {
        Rect safeArea = Screen.safeArea;
        Vector2 anchorMin = safeArea.position;
        Vector2 anchorMax = safeArea.position + safeArea.size;
        // Anchors are normalized to 0..1; for example a safe area starting at y 88 on a
        // 2436-pixel-high screen gives anchorMin.y of about 0.036.
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        ApplySafeArea(anchorMin, anchorMax);
    }

    void ApplySafeArea(Vector2 anchorMin, Vector2 anchorMax)
    {
        RectTransform panelRectTransform = transform.GetComponent<RectTransform>();
        if (panelRectTransform != null)
        {
            panelRectTransform.anchorMin = anchorMin;
            panelRectTransform.anchorMax = anchorMax;
        }
    }
}
