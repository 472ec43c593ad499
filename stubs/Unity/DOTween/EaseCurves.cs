// Stand-in for DOTween's ease functions (the plug-in is not available here): the standard ease formulas.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        const float HalfPi = (float)(Math.PI / 2);
        const float Pi = (float)Math.PI;

        /// <summary>Eased fraction for a time fraction <paramref name="t"/> in 0..1.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Pi * t) - 1f);
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                {
                    float u = 1f - t;
                    return 1f - u * u * u;
                }
                // Neither value can be changed in this stub, whereas DOTween's SetEase overload
                // also takes an amplitude and a period for the elastic eases.
                case Ease.OutElastic:
                {
                    // Period 0.3 of the duration, amplitude 1.
                    const float period = 0.3f;
                    const float s = period / 4f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - s) * (2 * Math.PI) / period)) + 1f;
                }
                default:
                    return t;
            }
        }
    }
}
