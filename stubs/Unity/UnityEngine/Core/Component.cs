// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (engine not available here).
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component()
        {
            // Set while GameObject.AddComponent constructs the component, so constructors may use gameObject.
            m_GameObject = Lifecycle.s_ConstructingFor;
        }

        public GameObject gameObject
        {
            get { Lifecycle.CheckAlive(this); return m_GameObject; }
        }

        public Transform transform
        {
            get { Lifecycle.CheckAlive(this); return m_GameObject?.m_Transform; }
        }

        internal override string GetNameInternal() => m_GameObject != null ? m_GameObject.m_Name : m_Name;
        internal override void SetNameInternal(string value)
        {
            if (m_GameObject != null) m_GameObject.m_Name = value ?? "";
            else m_Name = value ?? "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponent<T>()
        {
            var go = gameObject;
            var c = go.FindComponent(typeof(T));
            // When T is missing, this stub can add a T and return it. That happens when
            // SceneFill.CanAutoAdd allows the type and SceneFill.IsOutside holds for the calling
            // assembly. Unity's GetComponent instead returns null and adds nothing.
            if (c == null && SceneFill.CanAutoAdd(typeof(T)) && SceneFill.IsOutside(Assembly.GetCallingAssembly()))
                c = go.AddComponentInternal(typeof(T), true, true);
            return c is T t ? t : default;
        }

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>(false);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;
        internal Lifecycle.MessageSet m_Messages;

        /// <summary>Raises OnEnable/OnDisable on change while the object is active.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set => Lifecycle.SetEnabled(this, value);
        }

        public bool isActiveAndEnabled => !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.IsActiveInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // ---- coroutines ----

        /// <summary>Runs the routine to its first yield now; null (with an error) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return CoroutineRunner.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) => CoroutineRunner.Stop(this, routine);
        public void StopCoroutine(Coroutine routine) => CoroutineRunner.Stop(this, routine);

        // ---- invokes (game time) ----

        public void Invoke(string methodName, float time) => InvokeRunner.Add(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 1E-05f)
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F)");
            InvokeRunner.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() => InvokeRunner.Cancel(this, null);
        public void CancelInvoke(string methodName) => InvokeRunner.Cancel(this, methodName);
    }
}
