// Stand-in for DOTween's value tweeners (the plug-in is not available here): float, Vector3, Color, shake and path tweens.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Tweens a value from the getter's value at start-up to the end value (start + end when relative).</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, T> add;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> adjustEnd;
        readonly T endValue;
        T from;
        T to;

        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> add, Func<T, T, float, T> lerp, Func<T, T, T> adjustEnd = null)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.add = add;
            this.lerp = lerp;
            this.adjustEnd = adjustEnd;
        }

        internal override void Startup()
        {
            from = getter();
            if (isRelative)
            {
                to = add(from, endValue);
            }
            else
            {
                to = adjustEnd != null ? adjustEnd(from, endValue) : endValue;
            }
        }

        internal override void ApplyAt(float easedFraction)
        {
            setter(lerp(from, to, easedFraction));
        }
    }

    /// <summary>
    /// Shakes a Vector3 around its start value: offsets of decreasing size (when fading out) in turning directions,
    /// back to the start value at the end. Random numbers come from the tween manager's seeded generator.
    /// </summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly Vector3 strength;
        readonly int vibrato;
        readonly float randomness;
        readonly bool fadeOut;
        VectorOptions options;
        Vector3 start;
        Vector3[] offsets;

        internal ShakeTweener(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration,
            Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            this.fadeOut = fadeOut;
            options.snapping = snapping;
            ease = Ease.Linear;
        }

        internal override void Startup()
        {
            start = getter();
            int count = Math.Max(2, (int)(vibrato * duration));
            offsets = new Vector3[count + 1];
            // DOTween draws its shake angles from UnityEngine.Random, while here they come from
            // the tween manager's generator instead.
            System.Random random = TweenManager.Random;
            double angle = random.NextDouble() * 360.0;
            for (int i = 0; i < count; i++)
            {
                float size = fadeOut ? 1f - (float)i / count : 1f;
                double rad = angle * Math.PI / 180.0;
                offsets[i] = new Vector3(
                    (float)Math.Cos(rad) * strength.x * size,
                    (float)Math.Sin(rad) * strength.y * size,
                    (float)(random.NextDouble() * 2 - 1) * strength.z * size);
                angle += 180.0 + (random.NextDouble() * 2 - 1) * randomness;
            }
            offsets[count] = new Vector3(0, 0, 0);
        }

        internal override void ApplyAt(float easedFraction)
        {
            Vector3 offset;
            if (easedFraction >= 1f)
            {
                offset = offsets[offsets.Length - 1];
            }
            else
            {
                // Segment 0 goes from no offset to the first offset, then from each offset to the next.
                int segments = offsets.Length;
                float p = Math.Max(0f, easedFraction) * segments;
                int i = Math.Min(segments - 1, (int)p);
                float f = p - i;
                Vector3 a = i == 0 ? new Vector3(0, 0, 0) : offsets[i - 1];
                Vector3 b = offsets[i];
                offset = new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
            }
            Vector3 v = new Vector3(start.x + offset.x, start.y + offset.y, start.z + offset.z);
            if (options.snapping)
            {
                v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            }
            setter(v);
        }
    }

    /// <summary>Moves along straight lines from the value at start-up through the waypoints, at even speed.</summary>
    internal sealed class PathTweener : Tweener
    {
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly Vector3[] waypoints;
        Vector3[] points;
        float[] lengths;
        float totalLength;

        /// <summary>
        /// The mode argument is ignored here, while in DOTween the path mode sets how the target is
        /// oriented along the path (3D, top-down 2D or side-scrolling 2D).
        /// </summary>
        internal PathTweener(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] waypoints,
            float duration, PathMode mode)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.waypoints = waypoints ?? new Vector3[0];
            this.duration = duration;
        }

        internal override void Startup()
        {
            points = new Vector3[waypoints.Length + 1];
            points[0] = getter();
            Array.Copy(waypoints, 0, points, 1, waypoints.Length);
            lengths = new float[points.Length];
            totalLength = 0;
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 a = points[i - 1];
                Vector3 b = points[i];
                float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
                totalLength += (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
                lengths[i] = totalLength;
            }
        }

        internal override void ApplyAt(float easedFraction)
        {
            if (points.Length == 1 || easedFraction >= 1f || totalLength <= 0)
            {
                setter(easedFraction >= 1f || totalLength <= 0 ? points[points.Length - 1] : points[0]);
                return;
            }
            float d = Math.Max(0f, easedFraction) * totalLength;
            int i = 1;
            while (i < points.Length - 1 && lengths[i] < d)
            {
                i++;
            }
            float segment = lengths[i] - lengths[i - 1];
            float f = segment > 0 ? (d - lengths[i - 1]) / segment : 1f;
            Vector3 a = points[i - 1];
            Vector3 b = points[i];
            setter(new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f));
        }
    }
}
