// Stand-in for Unity's UnityEngine.UI.Selectable (interactable state and pointer/select state; no transitions are drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour,
        IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
        ISelectHandler, IDeselectHandler
    {
        private bool m_Interactable = true;
        private Graphic m_TargetGraphic;

        /// <summary>Whether the control takes input.</summary>
        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        /// <summary>The graphic the transition acts on. When none was set, the Image on the same object
        /// (as the default prefab has it).</summary>
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                {
                    foreach (var c in GetComponents<Component>())
                    {
                        if (c is Graphic g) { m_TargetGraphic = g; break; }
                    }
                }
                return m_TargetGraphic;
            }
            set => m_TargetGraphic = value;
        }

        /// <summary>targetGraphic as an Image; when the object has no graphic yet, an Image is added (the
        /// prefab would carry it).</summary>
        public Image image
        {
            get
            {
                var img = targetGraphic as Image;
                if (img == null && targetGraphic == null)
                {
                    img = GetComponent<Image>();
                    if (img == null) img = gameObject.AddComponent<Image>();
                    m_TargetGraphic = img;
                }
                return img;
            }
            set => m_TargetGraphic = value;
        }

        /// <summary>interactable, and no enabled CanvasGroup above (up to one that ignores its parents) has
        /// interactable off.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            Transform t = transform;
            while (t != null)
            {
                foreach (var c in t.gameObject.GetComponents<Component>())
                {
                    if (c is CanvasGroup group && group.enabled)
                    {
                        if (!group.interactable) return false;
                        if (group.ignoreParentGroups) return true;
                    }
                }
                t = t.parent;
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }
}
