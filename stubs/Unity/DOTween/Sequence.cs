// Stand-in for DOTween's DG.Tweening.Sequence (the plug-in is not available here).
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A timeline of nested tweens and callbacks. Nested tweens are played by the sequence (not on their own);
    /// their start values are taken when the sequence first reaches them; each new loop of the sequence puts
    /// them back at their start values (Restart).
    /// </summary>
    public sealed class Sequence : Tween
    {
        internal sealed class Item
        {
            internal float start;
            internal Tween tween;
            internal TweenCallback callback;
        }

        internal readonly List<Item> items = new List<Item>();
        internal float lastInsertTime;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void AddTween(float atPosition, Tween t)
        {
            TweenManager.RemoveFromActive(t);
            t.sequenceParent = this;
            // A nested tween can't loop forever: it plays one loop.
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            float start = atPosition + t.delay;
            t.delayDone = true;
            lastInsertTime = start;
            items.Add(new Item { start = start, tween = t });
            float end = start + (float)t.FullDuration;
            if (end > duration)
            {
                duration = end;
            }
        }

        internal void AddCallback(float atPosition, TweenCallback callback)
        {
            items.Add(new Item { start = atPosition, callback = callback });
            if (atPosition > duration)
            {
                duration = atPosition;
            }
        }

        internal override void Startup()
        {
        }

        float EasedTime(float t)
        {
            if (duration <= 0)
            {
                return t;
            }
            if (t >= duration)
            {
                return duration;
            }
            return EaseCurves.Evaluate(ease, t / duration) * duration;
        }

        internal override void Render(float from, float to, bool freshLoop)
        {
            float a = EasedTime(from);
            float b = EasedTime(to);
            foreach (Item item in items.ToArray())
            {
                if (!active)
                {
                    return;
                }
                if (item.callback != null)
                {
                    bool passed = item.start <= b && (item.start > a || (freshLoop && item.start >= a));
                    if (passed)
                    {
                        Fire(item.callback);
                    }
                    continue;
                }
                Tween t = item.tween;
                if (t.complete || !t.active)
                {
                    continue;
                }
                float local = b - item.start;
                if (local < 0)
                {
                    continue;
                }
                double full = t.FullDuration;
                t.Goto(local > full ? full : local);
            }
        }

        internal override void RewindForLoop()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Tween t = items[i].tween;
                if (t != null && t.active && !t.TargetDestroyed())
                {
                    t.ResetForParentLoop();
                }
            }
        }

        internal override bool TargetDestroyed()
        {
            foreach (Item item in items)
            {
                Tween t = item.tween;
                if (t != null && t.active && (!t.complete || completedLoops + 1 < LoopCount) && t.TargetDestroyed())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
