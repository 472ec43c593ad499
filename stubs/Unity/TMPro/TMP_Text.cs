// Stand-in for TextMesh Pro's TMPro.TMP_Text (text and its settings as state; bounds are rough estimates, nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>Concrete here (abstract in the library) so a serialized TMP_Text field can be filled.</summary>
    public class TMP_Text : MaskableGraphic
    {
        private string m_Text = "";
        private float m_FontSize = 36f;
        private bool m_RichText = true;
        private float m_LineSpacing;
        private Bounds m_TextBounds;
        private bool m_Dirty = true;

        /// <summary>The string shown; null is stored as "".</summary>
        public virtual string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                m_Dirty = true;
                SetVerticesDirty();
            }
        }

        /// <summary>Size of the text as laid out (rich-text tags not counted), centred on the pivot; brought up to
        /// date by ForceMeshUpdate or by reading it.</summary>
        public Bounds textBounds
        {
            get
            {
                if (m_Dirty) ForceMeshUpdate();
                return m_TextBounds;
            }
        }

        private float LineFactor()
        {
            return 1f + m_LineSpacing / 100f;
        }

        private Vector2 Measure()
        {
            return TextMeasure.Measure(m_Text, m_FontSize, m_RichText, LineFactor());
        }

        /// <summary>Recomputes textBounds from the current text.</summary>
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            Vector2 size = Measure();
            m_TextBounds = new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
            m_Dirty = false;
        }
    }
}
