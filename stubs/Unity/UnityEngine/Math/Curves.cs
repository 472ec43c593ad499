// Stand-in for Unity's UnityEngine.AnimationCurve, Keyframe, Gradient and LayerMask (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
    }
}
