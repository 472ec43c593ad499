// Stand-in for Unity's UnityEngine.UI.ScrollRect (content/viewport, scroll position and velocity as state; drags move the content; nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public enum ScrollbarVisibility
        {
            Permanent,
            AutoHide,
            AutoHideAndExpandViewport
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private RectTransform m_Content;
        private RectTransform m_Viewport;
        private bool m_Horizontal = true;
        private bool m_Vertical = true;
        private MovementType m_MovementType = MovementType.Elastic;
        private float m_Elasticity = 0.1f;
        private bool m_Inertia = true;
        private float m_DecelerationRate = 0.135f;
        private float m_ScrollSensitivity = 1f;
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_Velocity;
        private bool m_Dragging;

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

        /// <summary>The visible area. When none was set, the child "Viewport" (found or made).</summary>
        public RectTransform viewport
        {
            get
            {
                if (m_Viewport == null) m_Viewport = UIChildren.FindOrCreate(transform, "Viewport") as RectTransform;
                return m_Viewport;
            }
            set => m_Viewport = value;
        }

        public bool horizontal
        {
            get => m_Horizontal;
            set => m_Horizontal = value;
        }

        public bool vertical
        {
            get => m_Vertical;
            set => m_Vertical = value;
        }

        public MovementType movementType
        {
            get => m_MovementType;
            set => m_MovementType = value;
        }

        public float elasticity
        {
            get => m_Elasticity;
            set => m_Elasticity = value;
        }

        public bool inertia
        {
            get => m_Inertia;
            set => m_Inertia = value;
        }

        public float decelerationRate
        {
            get => m_DecelerationRate;
            set => m_DecelerationRate = value;
        }

        public float scrollSensitivity
        {
            get => m_ScrollSensitivity;
            set => m_ScrollSensitivity = value;
        }

        public ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public Vector2 velocity
        {
            get => m_Velocity;
            set => m_Velocity = value;
        }

        /// <summary>Scroll position, 0..1 per axis ((0, 1) = left/top). Setting a new value raises onValueChanged.</summary>
        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set => SetNormalized(value);
        }

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => SetNormalized(new Vector2(value, m_NormalizedPosition.y));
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

        public virtual void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }

        public virtual void Rebuild(CanvasUpdate executing) { }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            m_Dragging = true;
        }

        /// <summary>Moves the content by the pointer delta along the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            Vector2 d = eventData.delta;
            if (!m_Horizontal) d.x = 0f;
            if (!m_Vertical) d.y = 0f;
            var c = content;
            if (c != null) c.anchoredPosition += d;
            float dt = Time.unscaledDeltaTime;
            m_Velocity = dt > 0f ? d / dt : Vector2.zero;
            m_OnValueChanged.Invoke(m_NormalizedPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
            if (!m_Inertia) m_Velocity = Vector2.zero;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            Vector2 d = data.scrollDelta * m_ScrollSensitivity;
            d.y *= -1f;
            if (!m_Horizontal) d.x = 0f;
            if (!m_Vertical) d.y = 0f;
            var c = content;
            if (c != null) c.anchoredPosition += d;
            m_OnValueChanged.Invoke(m_NormalizedPosition);
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }
    }
}
