// Stand-in for TextMesh Pro's TMPro.FontStyles and TMPro.TextAlignmentOptions enums.
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0x0
    }

    public enum TextAlignmentOptions
    {
        TopLeft
    }
}
