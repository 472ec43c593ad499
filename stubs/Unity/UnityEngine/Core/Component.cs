// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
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

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponent<T>()
        {
            var go = gameObject;
            var c = go.FindComponent(typeof(T));
            if (c == null && SceneFill.CanAutoAdd(typeof(T)) && SceneFill.IsOutside(Assembly.GetCallingAssembly()))
                c = go.AddComponentInternal(typeof(T), true, true);
            return c is T t ? t : default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Component GetComponent(Type type)
        {
            var go = gameObject;
            var c = go.FindComponent(type);
            if (c == null && SceneFill.CanAutoAdd(type) && SceneFill.IsOutside(Assembly.GetCallingAssembly()))
                c = go.AddComponentInternal(type, true, true);
            return c;
        }

        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public bool TryGetComponent(Type type, out Component component) => gameObject.TryGetComponent(type, out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t) => gameObject.GetComponentInChildren(t);
        public Component GetComponentInChildren(Type t, bool includeInactive) => gameObject.GetComponentInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => gameObject.GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => gameObject.GetComponentsInChildren(includeInactive, result);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => gameObject.GetComponentsInChildren(t, includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => gameObject.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type t) => gameObject.GetComponentInParent(t);
        public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => gameObject.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => gameObject.BroadcastMessage(methodName, parameter);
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
        public bool useGUILayout { get; set; } = true;
        public bool runInEditMode { get; set; }

        public static void print(object message) => Debug.Log(message);

        // ---- coroutines ----

        /// <summary>Runs the routine to its first yield now; null (with an error) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return CoroutineRunner.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Lifecycle.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return CoroutineRunner.Start(this, routine, methodName);
        }

        [Obsolete]
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

        public void StopCoroutine(IEnumerator routine) => CoroutineRunner.Stop(this, routine);
        public void StopCoroutine(Coroutine routine) => CoroutineRunner.Stop(this, routine);
        public void StopCoroutine(string methodName) => CoroutineRunner.Stop(this, methodName);
        public void StopAllCoroutines() => CoroutineRunner.StopAll(this);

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
        public bool IsInvoking() => InvokeRunner.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => InvokeRunner.IsInvoking(this, methodName);
    }
}
