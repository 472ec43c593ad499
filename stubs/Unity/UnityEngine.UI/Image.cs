// Stand-in for Unity's UnityEngine.UI.Image (sprite and preserveAspect state; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;
        private bool m_PreserveAspect;

        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public bool preserveAspect
        {
            get => m_PreserveAspect;
            // Unity also marks vertices dirty on a change; this stub does not.
            set => m_PreserveAspect = value;
        }
    }
}
