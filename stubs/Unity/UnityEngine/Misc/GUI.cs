// Stand-in for Unity's immediate-mode GUI types GUIStyle and GUILayoutOption; nothing is drawn and OnGUI is never called.

namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public GUIStyle() { }
    }

    public sealed class GUILayoutOption
    {
    }
}
