// Stand-in for Unity's UnityEngine.UI layout components (layout groups, ContentSizeFitter, LayoutElement, LayoutRebuilder) as plain settings; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
}
