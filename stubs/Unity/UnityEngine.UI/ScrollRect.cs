// Stand-in for Unity's UnityEngine.UI.ScrollRect (its content; nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private RectTransform m_Content;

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
    }
}
