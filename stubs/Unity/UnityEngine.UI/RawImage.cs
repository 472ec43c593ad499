// Stand-in for Unity's UnityEngine.UI.RawImage (texture and uvRect state; nothing is drawn).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
    }
}
