// Stand-in for Unity's UnityEngine.Transform (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Hierarchy and local/world placement. World position = parent chain of
    /// localPosition + localRotation * (localScale * p).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        protected Transform() { }

        internal virtual Vector3 GetLocalPosition() => m_LocalPosition;
        internal virtual void SetLocalPosition(Vector3 value) => m_LocalPosition = value;

        public Vector3 localPosition
        {
            get => GetLocalPosition();
            set { SetLocalPosition(value); }
        }

        public Vector3 position
        {
            get => m_Parent == null ? GetLocalPosition() : m_Parent.TransformPoint(GetLocalPosition());
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set { m_LocalRotation = value; }
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// This stub only multiplies scales down the parent chain and ignores rotation, whereas
        /// Unity derives lossyScale from the world matrix, so the two differ under rotated parents
        /// with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        // ---- hierarchy ----

        public Transform parent
        {
            get => m_Parent;
            // Setting a parent here changes it silently while keeping world placement; Unity also
            // keeps world placement, but logs a warning when a RectTransform's parent is set
            // through this property.
            set => SetParent(value, true);
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays) => Lifecycle.SetParent(this, parent, worldPositionStays);

        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.m_Parent)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        public void DetachChildren()
        {
            foreach (var c in m_Children.ToArray()) c.SetParent(null, true);
        }

        public void SetSiblingIndex(int index) => Lifecycle.SetSiblingIndex(this, index);

        /// <summary>
        /// Finds a child by name or "a/b/c" path (inactive children too). Called from outside the stand-in
        /// assembly, a missing part of the path is created (a scene would hold it).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException("name");
            var r = FindPath(n, false);
            // Unlike Unity, whose Find returns null when no child matches, a caller outside this
            // assembly gets the missing path built as new GameObjects. A call from inside gets
            // null, as in Unity.
            if (r == null && SceneFill.IsOutside(Assembly.GetCallingAssembly())) r = FindPath(n, true);
            return r;
        }

        internal Transform FindPath(string path, bool create)
        {
            Transform cur = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { cur = cur.m_Parent; if (cur == null) return null; continue; }
                Transform next = null;
                foreach (var c in cur.m_Children)
                    if (!c.m_Destroyed && c.m_GameObject.m_Name == part) { next = c; break; }
                if (next == null)
                {
                    if (!create) return null;
                    var go = new GameObject(part);
                    go.m_Transform.SetParent(cur, false);
                    next = go.m_Transform;
                }
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator() => new ChildEnumerator(this);

        private sealed class ChildEnumerator : IEnumerator
        {
            private readonly Transform m_Outer;
            private int m_Index = -1;
            public ChildEnumerator(Transform outer) { m_Outer = outer; }
            public object Current => m_Outer.GetChild(m_Index);
            public bool MoveNext() => ++m_Index < m_Outer.childCount;
            public void Reset() => m_Index = -1;
        }

        // ---- space conversion ----

        internal Vector3 LocalToParent(Vector3 p) => GetLocalPosition() + m_LocalRotation * Vector3.Scale(m_LocalScale, p);

        internal Vector3 ParentToLocal(Vector3 q)
        {
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (q - GetLocalPosition());
            return new Vector3(SafeDiv(v.x, m_LocalScale.x), SafeDiv(v.y, m_LocalScale.y), SafeDiv(v.z, m_LocalScale.z));
        }

        internal static float SafeDiv(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = LocalToParent(position);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 q = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return ParentToLocal(q);
        }
    }
}
