// Stand-in for Unity's UnityEngine.UI.RawImage (texture and uvRect state; nothing is drawn).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
    }
}
