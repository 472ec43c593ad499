// Stand-in for Unity's UnityEngine.UI.CanvasScaler (scaling settings as state; nothing is scaled).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>The design resolution the UI was laid out for (Unity's default 800x600 until set).</summary>
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }
}
