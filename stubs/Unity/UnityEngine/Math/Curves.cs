// Stand-in for Unity's UnityEngine.AnimationCurve, Keyframe, Gradient and LayerMask (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }

    /// <summary>Keys evaluated with cubic Hermite segments (tangents as given), clamped outside the key range.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }

        private void Sort() => Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }
}
