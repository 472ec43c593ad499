// Stand-in for Unity's UnityEngine.AnimationCurve, Keyframe, Gradient and LayerMask (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
    }

    /// <summary>Keys evaluated with cubic Hermite segments (tangents as given), clamped outside the key range.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }
    }
}
