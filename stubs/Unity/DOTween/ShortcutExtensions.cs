// Stand-in for DOTween's shortcut extensions on Transform and UI Graphic (the plug-in is not available here).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly Func<float, float, float> AddFloat = (a, b) => a + b;
        static readonly Func<float, float, float, float> LerpFloat = (a, b, f) => a + (b - a) * f;
        static readonly Func<Vector3, Vector3, Vector3> AddVector = (a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        static readonly Func<Vector3, Vector3, float, Vector3> LerpVector = (a, b, f) =>
            new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        static readonly Func<Color, Color, Color> AddColor = (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        static readonly Func<Color, Color, float, Color> LerpColor = (a, b, f) =>
            new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);

        static Tweener FloatTween(object target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return TweenManager.AddTweener(new ValueTweener<float>(target, () => get(), v => set(v), endValue, duration, AddFloat, LerpFloat));
        }

        static Tweener VectorTween(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration,
            Func<Vector3, Vector3, Vector3> adjustEnd = null)
        {
            return TweenManager.AddTweener(new ValueTweener<Vector3>(target, () => get(), v => set(v), endValue, duration, AddVector, LerpVector, adjustEnd));
        }

        // Transform

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            // This stub has no snapping parameter, unlike DOTween's DOLocalMove, DOLocalMoveX and
            // DOLocalMoveY, which each take an optional snapping flag that defaults to false.
            return VectorTween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return VectorTween(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Tweens the local Euler angles. RotateMode.Fast takes the shortest way (each axis within 180 degrees);
        /// with SetRelative the given angles are added as they are, so 360 is a full turn.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return VectorTween(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration,
                (start, end) => new Vector3(start.x + ShortestDelta(start.x, end.x), start.y + ShortestDelta(start.y, end.y),
                    start.z + ShortestDelta(start.z, end.z)));
        }

        static float ShortestDelta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return TweenManager.AddTweener(new ShakeTweener(target, () => target.localPosition, v => target.localPosition = v,
                duration, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut));
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato, float randomness,
            bool fadeOut)
        {
            // Here vibrato, randomness and fadeOut must all be passed, whereas DOTween's
            // DOShakeScale gives them defaults (10, 90 and true).
            return TweenManager.AddTweener(new ShakeTweener(target, () => target.localScale, v => target.localScale = v,
                duration, strength, vibrato, randomness, false, fadeOut));
        }

        /// <summary>Moves the local position along straight lines through the waypoints.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathMode pathMode)
        {
            // This stub takes no path type and expects the path mode as the third argument,
            // whereas DOTween's DOLocalPath takes a path type (Linear by default) before an
            // optional path mode, resolution and gizmo colour.
            return TweenManager.AddTweener(new PathTweener(target, () => target.localPosition, v => target.localPosition = v,
                path, duration, pathMode));
        }

        // UI Graphic (Image, Text …)

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return TweenManager.AddTweener(new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue,
                duration, AddColor, LerpColor));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration);
        }
    }
}
