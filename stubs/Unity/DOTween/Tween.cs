// Stand-in for DOTween's DG.Tweening.Tween / Tweener / TweenCallback (the plug-in is not available here).
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A tween or sequence, played by the tween manager on the engine loop's tween stage.
    /// Time handling common to both: delay, loops (Restart), ease, completion and callbacks.
    /// </summary>
    public abstract class Tween
    {
        // Completion tolerance, so a tween of 1 s ends on the frame where the summed
        // frame times reach 1 s despite float rounding.
        internal const double Epsilon = 1e-5;

        public TweenCallback onComplete;

        /// <summary>Run when the tween is killed: by Kill, or after it completes (auto-kill).</summary>
        public TweenCallback onKill;

        internal TweenCallback updateCallback;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal Ease ease;
        internal bool isRelative;

        internal bool active = true;
        internal bool playing = true;
        internal bool complete;
        internal bool started;
        internal bool delayDone;
        internal double elapsedDelay;
        internal double elapsed;
        internal int completedLoops;
        internal float position;
        internal bool renderedInLoop;

        internal Sequence sequenceParent;
        internal bool IsSequenced => sequenceParent != null;

        internal int LoopCount => loops < 0 ? int.MaxValue : loops;

        internal double FullDuration => loops < 0 ? double.PositiveInfinity : (double)duration * loops;

        /// <summary>Start values are captured here, on the first frame the tween really runs.</summary>
        internal abstract void Startup();

        /// <summary>Renders the tween inside one loop, from time <paramref name="from"/> to <paramref name="to"/> (0..duration).</summary>
        internal abstract void Render(float from, float to, bool freshLoop);

        /// <summary>Puts the tween back at the start of a loop (Restart loops, or a parent sequence's new loop).</summary>
        internal abstract void RewindForLoop();

        /// <summary>True if the object this tween (or a nested one still to play) drives has been destroyed.</summary>
        internal virtual bool TargetDestroyed()
        {
            return target is UnityEngine.Object o && o == null;
        }

        /// <summary>Advances a top-level tween by one frame's time.</summary>
        internal void Advance(float dt)
        {
            if (!active || !playing || complete)
            {
                return;
            }
            if (!delayDone)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Epsilon)
                {
                    return;
                }
                delayDone = true;
                dt = (float)Math.Max(0, elapsedDelay - delay);
            }
            elapsed += dt;
            Goto(elapsed);
        }

        /// <summary>
        /// Moves the tween to <paramref name="time"/> seconds after its start (loops included, delay excluded),
        /// firing the callbacks that lie on the way.
        /// </summary>
        internal void Goto(double time)
        {
            if (!started)
            {
                started = true;
                if (duration <= 0 && loops < 0)
                {
                    loops = 1;
                }
                Startup();
            }
            int total = LoopCount;
            bool done = loops >= 0 && time >= FullDuration - Epsilon;
            int targetLoop;
            float targetPos;
            if (done)
            {
                targetLoop = total;
                targetPos = duration;
            }
            else
            {
                targetLoop = duration > 0 ? (int)Math.Floor(time / duration) : 0;
                targetPos = (float)(time - (double)targetLoop * duration);
                if (targetPos < 0)
                {
                    targetPos = 0;
                }
            }

            bool fresh = position <= 0 && !renderedInLoop;
            while (completedLoops < targetLoop)
            {
                float prev = position;
                position = duration;
                Render(prev, duration, fresh);
                completedLoops++;
                if (!active)
                {
                    return;
                }
                if (completedLoops < total)
                {
                    RewindForLoop();
                    position = 0;
                    renderedInLoop = false;
                    fresh = true;
                }
                else
                {
                    position = duration;
                }
            }
            if (completedLoops < total)
            {
                float prev = position;
                position = targetPos;
                Render(prev, targetPos, fresh);
                renderedInLoop = true;
            }
            if (!active)
            {
                return;
            }
            Fire(updateCallback);
            if (done && !complete)
            {
                complete = true;
                playing = false;
                Fire(onComplete);
                // A completed top-level tween is killed (auto-kill); a nested one stays for its sequence's next loop.
                if (!IsSequenced)
                {
                    DoKill();
                }
            }
        }

        /// <summary>Back to the very start (used when a parent sequence restarts a loop).</summary>
        internal void ResetForParentLoop()
        {
            if (!started)
            {
                return;
            }
            RewindForLoop();
            position = 0;
            completedLoops = 0;
            complete = false;
            playing = true;
            renderedInLoop = false;
        }

        internal void DoKill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            playing = false;
            Fire(onKill);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                TweenManager.Report(e);
            }
        }
    }

    /// <summary>A tween that drives one value of a target.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            ease = Ease.OutQuad;
        }

        internal abstract void ApplyAt(float easedFraction);

        internal override void Render(float from, float to, bool freshLoop)
        {
            float f = duration > 0 ? to / duration : 1f;
            ApplyAt(to >= duration ? 1f : EaseCurves.Evaluate(ease, f));
        }

        internal override void RewindForLoop()
        {
            ApplyAt(0f);
        }
    }
}
