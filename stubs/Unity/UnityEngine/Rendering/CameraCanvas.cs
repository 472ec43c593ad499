// Stand-in for Unity's UnityEngine.Camera, Canvas, CanvasGroup and RectTransformUtility (state only, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

    /// <summary>
    /// Screen/world mapping used by the stand-ins: screen pixel (x, y) is world (x - Screen.width/2,
    /// y - Screen.height/2) for an orthographic size of Screen.height/2 at the camera's position (so a
    /// root canvas centred at the origin lines up with the screen).
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> s_All = new List<Camera>();

        public Camera() { lock (s_All) s_All.Add(this); }
    }

    /// <summary>A root canvas stretches over the screen when it wakes.</summary>
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }

        private void Awake()
        {
            var rt = m_GameObject.m_Transform;
            if (rt.m_Parent == null && renderMode != RenderMode.WorldSpace)
            {
                rt.m_AnchorMin = Vector2.zero;
                rt.m_AnchorMax = Vector2.one;
                rt.m_SizeDelta = Vector2.zero;
                rt.m_AnchoredPosition = Vector2.zero;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    /// <summary>Uses the stand-in screen mapping (see Camera): screen (x, y) is world (x - W/2, y - H/2); the camera is ignored.</summary>
    public static class RectTransformUtility
    {
        private static Vector3 ScreenToWorld(Vector2 sp, float z) => new Vector3(sp.x - Screen.width / 2f, sp.y - Screen.height / 2f, z);

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            if (rect == null) return false;
            worldPoint = ScreenToWorld(screenPoint, rect.position.z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            localPoint = rect.InverseTransformPoint(ScreenToWorld(screenPoint, rect.position.z));
            return true;
        }
    }
}
