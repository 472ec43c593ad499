// Stand-in for DOTween's DG.Tweening.DOTween entry class and its tween manager (the plug-in is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>A new empty sequence, playing from the next tween stage of the engine loop.</summary>
        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            TweenManager.Add(s);
            return s;
        }
    }

    /// <summary>
    /// Plays the top-level tweens once a frame on EngineLoop.TweenUpdate, by Time.deltaTime, in creation order.
    /// A tween whose target was destroyed is killed with a warning (DOTween's safe mode). EngineLoop.OnReset kills all.
    /// </summary>
    internal static class TweenManager
    {
        const int Seed = 12345;

        static readonly List<Tween> tweens = new List<Tween>();

        internal static System.Random Random = new System.Random(Seed);

        internal static void Add(Tween t)
        {
            Hook();
            tweens.Add(t);
        }

        internal static T AddTweener<T>(T t) where T : Tween
        {
            Add(t);
            return t;
        }

        internal static void RemoveFromActive(Tween t)
        {
            tweens.Remove(t);
        }

        // Hooked again on each new tween, so a loop whose events were cleared still plays the tweens.
        static void Hook()
        {
            EngineLoop.TweenUpdate -= Update;
            EngineLoop.TweenUpdate += Update;
            EngineLoop.OnReset -= KillAll;
            EngineLoop.OnReset += KillAll;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            Tween[] current = tweens.ToArray();
            foreach (Tween t in current)
            {
                if (!t.active || t.IsSequenced)
                {
                    continue;
                }
                if (t.playing && !t.complete && t.TargetDestroyed())
                {
                    Debug.LogWarning("DOTween safe mode: the target of a tween was destroyed; the tween was killed");
                    t.DoKill();
                    continue;
                }
                try
                {
                    t.Advance(dt);
                }
                catch (Exception e)
                {
                    Report(e);
                    t.DoKill();
                }
            }
            tweens.RemoveAll(t => !t.active || t.IsSequenced);
        }

        static void KillAll()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.DoKill();
            }
            tweens.Clear();
            Random = new System.Random(Seed);
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            lock (EngineLoop.Exceptions)
            {
                EngineLoop.Exceptions.Add(e);
            }
        }
    }
}
