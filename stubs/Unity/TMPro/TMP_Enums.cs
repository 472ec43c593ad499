// Stand-in for TextMesh Pro's TMPro.FontStyles and TMPro.TextAlignmentOptions enums.
using System;

namespace TMPro
{
}
