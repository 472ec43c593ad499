// Stand-in for Unity's UnityEngine.UI.Text (text as state; nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";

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
