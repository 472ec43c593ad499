// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent and generic variants) (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>
    /// Runtime listeners only (no inspector-made ones). Invoke calls a snapshot of the listeners in the
    /// order added; an exception from a listener propagates to the caller, as in Unity.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

        internal List<Delegate> Listeners => m_Listeners ??= new List<Delegate>();

        internal void AddDelegate(Delegate d)
        {
            if (d != null) Listeners.Add(d);
        }

        internal void RemoveDelegate(Delegate d)
        {
            if (d == null) return;
            var list = Listeners;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (Equals(list[i], d))
                {
                    list.RemoveAt(i);
                }
            }
        }

        internal Delegate[] Snapshot() => Listeners.ToArray();

        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void RemoveListener(UnityAction call) => RemoveDelegate(call);
        public void Invoke()
        {
            foreach (UnityAction a in Snapshot()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in Snapshot()) a(arg0);
        }
    }

    /// <summary>
    /// This stub declares no AddListener or RemoveListener on the three-argument event, unlike
    /// Unity's, which has both. Its Invoke calls only delegates put in the list through
    /// AddDelegate.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public UnityEvent() { }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (UnityAction<T0, T1, T2> a in Snapshot()) a(arg0, arg1, arg2);
        }
    }
}
