// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions / TweenExtensions (the plug-in is not available here).
namespace DG.Tweening
{
    /// <summary>Settings and sequence building. Calls on a killed tween do nothing.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.ease = ease;
            }
            return t;
        }

        /// <summary>Number of loops (Restart); -1 loops forever (one loop when nested in a sequence).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.active && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.started && !t.IsSequenced)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>The end value becomes start value + end value (tweeners only).</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && t.active && !t.started && t is Tweener)
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        /// <summary>Sets (replaces) the callback run when the tween completes.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>Sets (replaces) the callback run each time the tween is updated.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.updateCallback = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (CanAdd(s, t))
            {
                s.AddTween(s.duration, t);
            }
            return s;
        }

        /// <summary>Inserts at the start time of the last tween added.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (CanAdd(s, t))
            {
                s.AddTween(s.lastInsertTime, t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active && !s.started)
            {
                s.duration += interval;
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active && !s.started && callback != null)
            {
                s.AddCallback(s.duration, callback);
            }
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null && s.active && !s.started && callback != null)
            {
                s.AddCallback(atPosition, callback);
            }
            return s;
        }

        static bool CanAdd(Sequence s, Tween t)
        {
            if (s == null || !s.active || s.started || t == null || !t.active || t == s)
            {
                return false;
            }
            if (t.IsSequenced || t.started)
            {
                UnityEngine.Debug.LogWarning("DOTween: a tween that is already nested or running can't be added to a sequence");
                return false;
            }
            return true;
        }
    }

    /// <summary>Control and queries. A nested tween is controlled by its sequence, so these ignore it.</summary>
    public static class TweenExtensions
    {
        /// <summary>Kills the tween without completing it (its OnComplete is not called).</summary>
        public static void Kill(this Tween t)
        {
            if (t == null || !t.active || t.IsSequenced)
            {
                return;
            }
            t.DoKill();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.IsSequenced)
            {
                t.playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.IsSequenced && !t.complete)
            {
                t.playing = true;
            }
            return t;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.playing && !t.complete;
        }

        /// <summary>Elapsed share of the whole tween (all loops, without the delay), 0..1.</summary>
        public static float ElapsedPercentage(this Tween t)
        {
            if (t == null || !t.active)
            {
                return 0f;
            }
            if (t.duration <= 0)
            {
                return t.complete ? 1f : 0f;
            }
            float p;
            if (t.loops < 0)
            {
                p = t.position / t.duration;
            }
            else
            {
                p = (float)((t.completedLoops * (double)t.duration + (t.completedLoops >= t.loops ? 0 : t.position)) / t.FullDuration);
            }
            return p < 0 ? 0 : (p > 1 ? 1 : p);
        }
    }
}
