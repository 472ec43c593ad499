// Stand-in for Unity's UnityEngine.RectTransform (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// Every GameObject's transform here. anchoredPosition/sizeDelta/anchors/pivot are the stored state;
    /// localPosition.xy = anchor reference point in the parent rect + anchoredPosition (as Unity).
    /// A root's parent rect is the screen (Screen.width x Screen.height, centred).
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchoredPosition;
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        internal Vector2 ParentSize() => m_Parent is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
        internal Vector2 ParentPivot() => m_Parent is RectTransform p ? p.m_Pivot : new Vector2(0.5f, 0.5f);

        internal Vector2 AnchorReference()
        {
            Vector2 ps = ParentSize(), pp = ParentPivot();
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2((ax - pp.x) * ps.x, (ay - pp.y) * ps.y);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 r = AnchorReference();
            return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 r = AnchorReference();
            m_AnchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
            m_LocalPosition = new Vector3(0f, 0f, value.z);
        }

        public Vector2 anchoredPosition
        {
            get => m_AnchoredPosition;
            set { m_AnchoredPosition = value; }
        }

        public Vector2 anchorMin { get => m_AnchorMin; set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get => m_AnchorMax; set { m_AnchorMax = value; } }
        public Vector2 sizeDelta { get => m_SizeDelta; set { m_SizeDelta = value; } }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize();
                float w = ps.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float h = ps.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }
    }
}
