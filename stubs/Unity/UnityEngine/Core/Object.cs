// Stand-in for Unity's UnityEngine.Object (engine not available here).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false,
    /// as in Unity (C# `?.` and `??` still see the real reference).
    /// </summary>
    public class Object
    {
        private static int s_NextId;
        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal bool m_Destroying;
        internal string m_Name = "";

        public Object()
        {
            m_InstanceID = NewInstanceId();
        }

        internal static int NewInstanceId() => -Interlocked.Increment(ref s_NextId);

        public string name
        {
            get => GetNameInternal();
            set => SetNameInternal(value);
        }

        internal virtual string GetNameInternal() => m_Name;
        internal virtual void SetNameInternal(string value) => m_Name = value ?? "";

        public int GetInstanceID() => m_InstanceID;

        public override int GetHashCode() => m_InstanceID;

        public override bool Equals(object other)
        {
            if (other is Object o) return CompareBaseObjects(this, o);
            return other == null && m_Destroyed;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNullOrDestroyed(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        private static bool CompareBaseObjects(Object a, Object b)
        {
            bool an = IsNullOrDestroyed(a), bn = IsNullOrDestroyed(b);
            if (an && bn) return true;
            if (an || bn) return false;
            return ReferenceEquals(a, b);
        }

        public static implicit operator bool(Object exists) => !IsNullOrDestroyed(exists);
        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);

        /// <summary>Copy of an asset-like object (not GameObject/Component); overridden where a deep copy matters.</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            Cloner.ResetIdentity(copy);
            return copy;
        }

        /// <summary>Called when an asset-like object (not GameObject/Component/ScriptableObject) is destroyed.</summary>
        internal virtual void OnDestroyAsset() { }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);

        // ---- Destroy ----

        /// <summary>Destroyed at the end of the current frame (after queued callbacks).</summary>
        public static void Destroy(Object obj) => Lifecycle.QueueDestroy(obj, 0f);

        public static void DontDestroyOnLoad(Object target) => Lifecycle.DontDestroyOnLoad(target);

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (var o in Lifecycle.FindObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (var o in Lifecycle.FindObjects(type, includeInactive)) return o;
            return null;
        }
    }

    public class UnityException : SystemException
    {
        public UnityException() : base("A Unity Runtime error occurred!") { }
        public UnityException(string message) : base(message) { }
    }

    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
}
