// Stand-in for Unity's coroutine types (Coroutine, YieldInstruction, WaitForSeconds …, AsyncOperation) and their scheduler (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { None, Frame, Seconds, EndOfFrame, Coroutine, Async }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal WaitKind m_Kind;
        internal object m_WaitObj;
        internal double m_Until;
        internal int m_YieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            m_Owner = owner;
            m_Root = root;
            m_Stack.Push(root);
        }
    }

    /// <summary>Waits in game time (scaled); the instance holds no state, so one may be cached and reused.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Base of the asynchronous operations; `completed` handlers run on the loop (at once if already done).</summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone => m_IsDone;
        public float progress => m_IsDone ? 1f : m_Progress;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone) { try { value?.Invoke(this); } catch (Exception e) { Lifecycle.Report(e); } }
                else m_Completed += value;
            }
            remove => m_Completed -= value;
        }

        internal void SetDone()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            m_Progress = 1f;
            var c = m_Completed;
            m_Completed = null;
            if (c == null) return;
            foreach (Action<AsyncOperation> h in c.GetInvocationList())
            {
                try { h(this); }
                catch (Exception e) { Lifecycle.Report(e); }
            }
        }
    }

    internal static class CoroutineRunner
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the MonoBehaviour has been destroyed!");
                return null;
            }
            if (mb.m_GameObject == null || !mb.m_GameObject.IsActiveInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (mb.m_GameObject != null ? mb.m_GameObject.m_Name : "") + "' is inactive!");
                return null;
            }
            var co = new Coroutine(mb, routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            int guard = 0;
            while (!co.m_Done)
            {
                // After 1,000,000 steps without a wait, this stub stops the coroutine and reports
                // an error. Unity has no such limit: a coroutine that never yields a wait freezes
                // the player.
                if (++guard > 1000000)
                {
                    co.m_Done = true;
                    Lifecycle.Report(new InvalidOperationException("Coroutine of " + co.m_Owner.GetType().Name + " ran a million steps without waiting; stopped."));
                    return;
                }
                var top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    co.m_Done = true;
                    Lifecycle.Report(e);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                        ResumeWaiters(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_YieldFrame = Time.s_FrameCount;
                co.m_WaitObj = y;
                switch (y)
                {
                    case null:
                        co.m_Kind = Coroutine.WaitKind.Frame;
                        return;
                    case WaitForSeconds w:
                        co.m_Kind = Coroutine.WaitKind.Seconds;
                        co.m_Until = Time.s_Time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_Kind = Coroutine.WaitKind.EndOfFrame;
                        return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        co.m_Kind = Coroutine.WaitKind.Coroutine;
                        return;
                    case AsyncOperation _:
                        co.m_Kind = Coroutine.WaitKind.Async;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    default:
                        co.m_Kind = Coroutine.WaitKind.Frame;
                        return;
                }
            }
        }

        /// <summary>Coroutines waiting on <paramref name="finished"/> (yield return StartCoroutine(…)) go on at once.</summary>
        private static void ResumeWaiters(Coroutine finished)
        {
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Done || co.m_Kind != Coroutine.WaitKind.Coroutine || !ReferenceEquals(co.m_WaitObj, finished)) continue;
                var owner = co.m_Owner;
                if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.IsActiveInHierarchy) { co.m_Done = true; continue; }
                co.m_Kind = Coroutine.WaitKind.None;
                co.m_WaitObj = null;
                Advance(co);
            }
        }

        /// <summary>Coroutine stage (endOfFrame false) or the end-of-frame resume point (true).</summary>
        internal static void Tick(bool endOfFrame)
        {
            if (s_Running.Count == 0) return;
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Done) continue;
                var owner = co.m_Owner;
                if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.IsActiveInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                bool isEnd = co.m_Kind == Coroutine.WaitKind.EndOfFrame;
                if (isEnd != endOfFrame) continue;
                bool later = Time.s_FrameCount > co.m_YieldFrame;
                bool ready;
                switch (co.m_Kind)
                {
                    case Coroutine.WaitKind.Frame: ready = later; break;
                    case Coroutine.WaitKind.Seconds: ready = later && Time.s_Time >= co.m_Until - 1e-6; break;
                    case Coroutine.WaitKind.EndOfFrame: ready = true; break;
                    case Coroutine.WaitKind.Coroutine: ready = ((Coroutine)co.m_WaitObj).m_Done; break;
                    case Coroutine.WaitKind.Async: ready = later && ((AsyncOperation)co.m_WaitObj).isDone; break;
                    default: ready = later; break;
                }
                if (ready)
                {
                    co.m_Kind = Coroutine.WaitKind.None;
                    co.m_WaitObj = null;
                    Advance(co);
                }
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (var co in s_Running)
                if (ReferenceEquals(co.m_Owner, mb) && ReferenceEquals(co.m_Root, routine)) co.m_Done = true;
        }

        internal static void Stop(MonoBehaviour mb, Coroutine routine)
        {
            if (routine == null) return;
            if (ReferenceEquals(routine.m_Owner, mb)) routine.m_Done = true;
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var co in s_Running)
                if (ReferenceEquals(co.m_Owner, mb)) co.m_Done = true;
        }

        internal static void Clear()
        {
            foreach (var co in s_Running) co.m_Done = true;
            s_Running.Clear();
        }
    }

    internal static class InvokeRunner
    {
        private sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Name;
            public System.Reflection.MethodInfo Method;
            public double Next;
            public float Rate;
            public bool Cancelled;
        }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour mb, string methodName, float delay, float rate)
        {
            var m = methodName == null ? null : Lifecycle.FindMethod(mb.GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Entries.Add(new Entry { Owner = mb, Name = methodName, Method = m, Next = Time.s_Time + Math.Max(0f, delay), Rate = rate });
        }

        /// <summary>Invoke stage: each due entry runs once this frame (game time), whether or not its object is active.</summary>
        internal static void Tick()
        {
            if (s_Entries.Count == 0) return;
            foreach (var e in s_Entries.ToArray())
            {
                if (e.Cancelled) continue;
                if (e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
                if (Time.s_Time + 1e-6 < e.Next) continue;
                if (e.Rate > 0f) e.Next += e.Rate;
                else e.Cancelled = true;
                try { Lifecycle.Invoke(e.Method, e.Owner, null); }
                catch (Exception ex) { Lifecycle.Report(ex); }
            }
            s_Entries.RemoveAll(x => x.Cancelled);
        }

        internal static void Cancel(MonoBehaviour mb, string methodName)
        {
            foreach (var e in s_Entries)
                if (ReferenceEquals(e.Owner, mb) && (methodName == null || e.Name == methodName)) e.Cancelled = true;
        }

        internal static void Clear() => s_Entries.Clear();
    }
}
