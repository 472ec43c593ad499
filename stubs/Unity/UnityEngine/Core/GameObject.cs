// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        /// <summary>
        /// The constructor always gives a RectTransform here, whereas a new GameObject in Unity
        /// gets a plain Transform unless a RectTransform is asked for.
        /// </summary>
        internal RectTransform m_Transform;
        internal bool m_ActiveSelf = true;
        internal int m_SceneHandle;
        /// <summary>A loaded template (Resources.Load) : never active in a scene, not a root of any scene.</summary>
        internal bool m_IsAsset;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name ?? "";
            Lifecycle.InitGameObject(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components == null) return;
            foreach (var t in components) AddComponentInternal(t, true, true);
        }

        public Transform transform
        {
            get { Lifecycle.CheckAlive(this); return m_Transform; }
        }

        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => IsActiveInHierarchy;

        internal bool IsActiveInHierarchy
        {
            get
            {
                GameObject g = this;
                while (true)
                {
                    if (g.m_Destroyed || !g.m_ActiveSelf) return false;
                    var p = g.m_Transform.m_Parent;
                    if (ReferenceEquals(p, null)) return !g.m_IsAsset;
                    g = p.m_GameObject;
                }
            }
        }

        public void SetActive(bool value)
        {
            Lifecycle.CheckAlive(this);
            Lifecycle.SetActive(this, value);
        }

        public bool isStatic { get; set; }

        public string tag
        {
            get => m_Tag;
            // Any non-empty string is stored here, while Unity throws when the tag is not defined
            // in the project's tag list.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public int layer
        {
            get => m_Layer;
            // Any int is stored, while Unity rejects layers outside 0 to 31.
            set => m_Layer = value;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            Lifecycle.CheckAlive(this);
            return (T)AddComponentInternal(typeof(T), true, true);
        }

        internal Component AddComponentInternal(Type type, bool fill, bool lifecycle) => Lifecycle.AddComponent(this, type, fill, lifecycle);

        /// <summary>First live component assignable to <paramref name="type"/>, or null (no auto-add).</summary>
        internal Component FindComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                var c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>
        /// As Unity, plus the scene-content rule: when called from outside the stand-in assembly and no
        /// component of a concrete, addable T exists, one is added (a prefab would carry it).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponent<T>()
        {
            Lifecycle.CheckAlive(this);
            var c = FindComponent(typeof(T));
            if (c == null && SceneFill.CanAutoAdd(typeof(T)) && SceneFill.IsOutside(Assembly.GetCallingAssembly()))
                c = AddComponentInternal(typeof(T), true, true);
            return c is T t ? t : default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in m_Components)
                if (!c.m_Destroyed && c is T t) results.Add(t);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var c = Lifecycle.FindInChildren(this, typeof(T), includeInactive);
            return c is T t ? t : default;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var c in Lifecycle.AllInChildren(this, typeof(T), includeInactive)) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            var c = Lifecycle.FindInParent(this, typeof(T), includeInactive);
            return c is T t ? t : default;
        }
    }
}
