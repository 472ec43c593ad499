// Stand-in for Unity's UnityEngine.UI.ScrollRect (content/viewport, scroll position and velocity as state; drags move the content; nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private RectTransform m_Content;
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        /// <summary>The scrolled content. When none was set, the child "Viewport/Content" (found or made, as the
        /// default scroll view prefab has it).</summary>
        public RectTransform content
        {
            get
            {
                if (m_Content == null) m_Content = UIChildren.FindOrCreate(transform, "Viewport/Content") as RectTransform;
                return m_Content;
            }
            set => m_Content = value;
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => SetNormalized(new Vector2(m_NormalizedPosition.x, value));
        }

        protected virtual void SetNormalized(Vector2 value)
        {
            if (m_NormalizedPosition == value) return;
            m_NormalizedPosition = value;
            m_OnValueChanged.Invoke(m_NormalizedPosition);
        }
    }
}
