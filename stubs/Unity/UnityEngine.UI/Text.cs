// Stand-in for Unity's UnityEngine.UI.Text (text and font settings as state; sizes are rough estimates, nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";
        private Font m_Font;
        private int m_FontSize = 14;
        private FontStyle m_FontStyle = FontStyle.Normal;
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        private bool m_RichText = true;
        private float m_LineSpacing = 1f;
        private bool m_BestFit;
        private int m_MinSize = 10;
        private int m_MaxSize = 40;
        private bool m_AlignByGeometry;
        private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        /// <summary>The string shown; null is stored as "".</summary>
        public virtual string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }
    }
}
