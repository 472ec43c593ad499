// Stand-in engine internals: object registry, Unity's message order, activation, hierarchy and destroy (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit, Count }

        internal sealed class MessageSet
        {
            public readonly MethodInfo[] Methods = new MethodInfo[(int)Msg.Count];
        }

        internal static GameObject s_ConstructingFor;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        /// <summary>Root objects of every scene (DontDestroyOnLoad included), in sibling order. Asset templates are not here.</summary>
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> s_TimedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<Type, MessageSet> s_MessageCache = new Dictionary<Type, MessageSet>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_MethodCache = new Dictionary<(Type, string, int), MethodInfo>();
        private static int s_DeadCount;

        internal const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // ---------------------------------------------------------------- checks & errors

        internal static void CheckAlive(Object o)
        {
            if (o.m_Destroyed)
                throw new MissingReferenceException("The object of type '" + o.GetType().Name + "' has been destroyed but you are still trying to access it.\n"
                    + "Your script should either check if it is null or you should not destroy the object.");
        }

        /// <summary>Prints an exception thrown by game code run from the loop and records it in EngineLoop.Exceptions.</summary>
        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            Debug.LogException(e);
            lock (EngineLoop.Exceptions) EngineLoop.Exceptions.Add(e);
        }

        // ---------------------------------------------------------------- messages

        internal static MessageSet GetMessages(Type type)
        {
            if (s_MessageCache.TryGetValue(type, out var set)) return set;
            set = new MessageSet();
            for (int i = 0; i < (int)Msg.Count; i++) set.Methods[i] = FindMethod(type, ((Msg)i).ToString(), 0);
            s_MessageCache[type] = set;
            return set;
        }

        /// <summary>Instance method (any access) declared on the type or a base below the engine's own base classes.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_MethodCache.TryGetValue(key, out var m)) return m;
            m = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(InstanceAll | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    if (mi.GetParameters().Length != paramCount) continue;
                    m = mi;
                    break;
                }
                if (m != null) break;
            }
            s_MethodCache[key] = m;
            return m;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Call(Behaviour b, Msg msg)
        {
            var set = b.m_Messages ??= GetMessages(b.GetType());
            var m = set.Methods[(int)msg];
            if (m == null) return;
            try
            {
                var r = Invoke(m, b, null);
                if (msg == Msg.Start && r is IEnumerator e && b is MonoBehaviour mb) CoroutineRunner.Start(mb, e);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void CallScriptable(ScriptableObject so, Msg msg)
        {
            var m = GetMessages(so.GetType()).Methods[(int)msg];
            if (m == null) return;
            try { Invoke(m, so, null); }
            catch (Exception e) { Report(e); }
        }

        // ---------------------------------------------------------------- creation

        internal static void InitGameObject(GameObject go)
        {
            var prev = s_ConstructingFor;
            s_ConstructingFor = go;
            // Every object gets a RectTransform in this stub, where Unity creates a plain
            // Transform for a new GameObject.
            try { go.m_Transform = new RectTransform(); }
            finally { s_ConstructingFor = prev; }
            go.m_Transform.m_GameObject = go;
            go.m_Components.Add(go.m_Transform);
            go.m_SceneHandle = SceneManager.s_ActiveHandle;
            s_Objects.Add(go);
            s_Roots.Add(go);
        }

        /// <summary>Turns a fresh root object into an asset template (not in a scene, never active).</summary>
        internal static void MakeAsset(GameObject go)
        {
            go.m_IsAsset = true;
            s_Roots.Remove(go);
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill, bool lifecycle)
        {
            if (type == null) throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type '" + type.FullName + "'");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("Cannot add component of type '" + type.Name + "' to '" + go.m_Name + "' because it is abstract or generic.");
                return null;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                foreach (var existing in go.m_Components)
                {
                    if (!existing.m_Destroyed && existing.GetType() == type)
                    {
                        Debug.LogWarning("The component " + type.Name + " can't be added because " + go.m_Name + " already contains the same component.");
                        return null;
                    }
                }
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req == null || req.IsAbstract || req.IsInterface || go.FindComponent(req) != null) continue;
                    AddComponent(go, req, fill, lifecycle);
                }
            }

            Component c;
            var prev = s_ConstructingFor;
            s_ConstructingFor = go;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException tie) when (tie.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(tie.InnerException).Throw();
                throw;
            }
            finally
            {
                s_ConstructingFor = prev;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is Behaviour b) s_Behaviours.Add(b);
            if (fill) SceneFill.Fill(c);
            if (lifecycle && c is Behaviour behaviour && !behaviour.m_Destroyed && go.IsActiveInHierarchy) AwakeAndEnable(behaviour);
            return c;
        }

        // ---------------------------------------------------------------- activation

        internal static void AwakeAndEnable(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, Msg.Awake);
            }
            if (!b.m_Destroyed && b.m_Enabled && !b.m_EnableCalled && b.m_GameObject.IsActiveInHierarchy)
            {
                b.m_EnableCalled = true;
                Call(b, Msg.OnEnable);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.IsActiveInHierarchy;
            go.m_ActiveSelf = value;
            bool now = go.IsActiveInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        /// <summary>The object just became active in the hierarchy: Awake (once) and OnEnable, then its children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.IsActiveInHierarchy) return;
                if (c is Behaviour b && !b.m_Destroyed && ReferenceEquals(b.m_GameObject, go)) AwakeAndEnable(b);
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                if (!go.IsActiveInHierarchy) return;
                if (ReferenceEquals(child.m_Parent, go.m_Transform) && child.m_GameObject.IsActiveInHierarchy) Activate(child.m_GameObject);
            }
        }

        /// <summary>The object just became inactive in the hierarchy: OnDisable and coroutines stopped, then its children.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_EnableCalled)
                {
                    b.m_EnableCalled = false;
                    Call(b, Msg.OnDisable);
                }
                if (c is MonoBehaviour mb) CoroutineRunner.StopAll(mb);
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                if (ReferenceEquals(child.m_Parent, go.m_Transform) && child.m_GameObject.m_ActiveSelf && !child.m_Destroyed) Deactivate(child.m_GameObject);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value) return;
            b.m_Enabled = value;
            if (b.m_Destroyed || b.m_GameObject == null) return;
            if (value)
            {
                if (b.m_Awoken && !b.m_EnableCalled && b.m_GameObject.IsActiveInHierarchy)
                {
                    b.m_EnableCalled = true;
                    Call(b, Msg.OnEnable);
                }
            }
            else if (b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Call(b, Msg.OnDisable);
            }
        }

        // ---------------------------------------------------------------- hierarchy

        internal static GameObject RootOf(GameObject go)
        {
            Transform t = go.m_Transform;
            while (t.m_Parent != null) t = t.m_Parent;
            return t.m_GameObject;
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, t.m_Parent)) return;
            if (!ReferenceEquals(parent, null) && parent.m_Destroyed) parent = null;
            if (parent != null && parent.IsChildOf(t))
            {
                Debug.LogError("Cannot make GameObject '" + t.m_GameObject.m_Name + "' a child of itself or of one of its children.");
                return;
            }
            var go = t.m_GameObject;
            bool was = go.IsActiveInHierarchy;
            Vector3 wp = default, ws = default;
            Quaternion wr = default;
            if (worldPositionStays) { wp = t.position; wr = t.rotation; ws = t.lossyScale; }
            var oldRoot = RootOf(go);
            int scene = oldRoot.m_SceneHandle;
            bool wasAsset = oldRoot.m_IsAsset;

            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            t.m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(t);
                go.m_IsAsset = false;
            }
            else
            {
                go.m_IsAsset = false;
                go.m_SceneHandle = wasAsset ? SceneManager.s_ActiveHandle : scene;
                s_Roots.Add(go);
            }

            if (worldPositionStays)
            {
                t.rotation = wr;
                t.position = wp;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                t.localScale = new Vector3(Transform.SafeDiv(ws.x, ps.x), Transform.SafeDiv(ws.y, ps.y), Transform.SafeDiv(ws.z, ps.z));
            }

            bool now = go.IsActiveInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        private static List<GameObject> SceneRoots(int handle)
        {
            var list = new List<GameObject>();
            foreach (var r in s_Roots) if (r.m_SceneHandle == handle && !r.m_Destroyed) list.Add(r);
            return list;
        }

        internal static void SetSiblingIndex(Transform t, int index)
        {
            if (t.m_Parent != null)
            {
                var list = t.m_Parent.m_Children;
                if (!list.Remove(t)) return;
                list.Insert(Math.Max(0, Math.Min(index, list.Count)), t);
                return;
            }
            var go = t.m_GameObject;
            var same = SceneRoots(go.m_SceneHandle);
            if (!same.Remove(go)) return;
            same.Insert(Math.Max(0, Math.Min(index, same.Count)), go);
            int k = 0;
            for (int i = 0; i < s_Roots.Count; i++)
                if (s_Roots[i].m_SceneHandle == go.m_SceneHandle && !s_Roots[i].m_Destroyed) s_Roots[i] = same[k++];
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            if (ReferenceEquals(target, null)) throw new ArgumentException("The Object you want to set as DontDestroyOnLoad is null.");
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go == null || go.m_Destroyed) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.m_IsAsset) return;
            go.m_SceneHandle = SceneManager.DontDestroyOnLoadHandle;
        }

        // ---------------------------------------------------------------- queries

        /// <summary>Depth-first over a hierarchy (the object itself first).</summary>
        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var c in go.m_Transform.m_Children.ToArray())
                foreach (var g in Hierarchy(c.m_GameObject)) yield return g;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            var roots = new List<GameObject>();
            foreach (var r in s_Roots) if (r.m_SceneHandle != SceneManager.DontDestroyOnLoadHandle) roots.Add(r);
            foreach (var r in s_Roots) if (r.m_SceneHandle == SceneManager.DontDestroyOnLoadHandle) roots.Add(r);
            foreach (var root in roots)
            {
                foreach (var g in Hierarchy(root))
                {
                    if (g.m_Destroyed || (!includeInactive && !g.IsActiveInHierarchy)) continue;
                    if (type.IsInstanceOfType(g)) { yield return g; continue; }
                    foreach (var c in g.m_Components.ToArray())
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.IsActiveInHierarchy) return null;
            var c = go.FindComponent(type);
            if (c != null) return c;
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                var r = FindInChildren(child.m_GameObject, type, includeInactive);
                if (r != null) return r;
            }
            return null;
        }

        internal static IEnumerable<Component> AllInChildren(GameObject go, Type type, bool includeInactive)
        {
            foreach (var g in Hierarchy(go))
            {
                if (!includeInactive && !g.IsActiveInHierarchy) continue;
                foreach (var c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Component FindInParent(GameObject go, Type type, bool includeInactive)
        {
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                var g = t.m_GameObject;
                if (!includeInactive && !g.IsActiveInHierarchy) continue;
                var c = g.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (delay > 0f) s_TimedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        internal static bool HasPendingDestroys => s_DestroyQueue.Count > 0;

        /// <summary>End-of-frame destroy stage.</summary>
        internal static void ProcessDestroys()
        {
            for (int i = s_TimedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.time >= s_TimedDestroys[i].Value)
                {
                    if (!s_DestroyQueue.Contains(s_TimedDestroys[i].Key)) s_DestroyQueue.Add(s_TimedDestroys[i].Key);
                    s_TimedDestroys.RemoveAt(i);
                }
            }
            for (int pass = 0; pass < 16 && s_DestroyQueue.Count > 0; pass++)
            {
                var arr = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in arr) DestroyNow(o);
            }
            Compact();
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed || o.m_Destroying) return;
            switch (o)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform _: Debug.LogError("Destroying the transform component is not allowed."); break;
                case Component c: DestroyComponent(c); break;
                case ScriptableObject so:
                    so.m_Destroying = true;
                    CallScriptable(so, Msg.OnDisable);
                    CallScriptable(so, Msg.OnDestroy);
                    so.m_Destroyed = true;
                    break;
                default:
                    o.m_Destroying = true;
                    o.OnDestroyAsset();
                    o.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            go.m_Destroying = true;
            if (go.IsActiveInHierarchy) Deactivate(go);
            CallOnDestroy(go);
            var t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            MarkDestroyed(go);
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed && !b.m_Destroying)
                {
                    b.m_Destroying = true;
                    Call(b, Msg.OnDestroy);
                }
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (!child.m_GameObject.m_Destroyed) CallOnDestroy(child.m_GameObject);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            go.m_Destroying = true;
            s_DeadCount++;
            foreach (var c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is Behaviour b) { b.m_EnableCalled = false; }
                if (c is MonoBehaviour mb) { CoroutineRunner.StopAll(mb); InvokeRunner.Cancel(mb, null); }
            }
            foreach (var child in go.m_Transform.m_Children.ToArray()) MarkDestroyed(child.m_GameObject);
        }

        private static void DestroyComponent(Component c)
        {
            c.m_Destroying = true;
            if (c is Behaviour b)
            {
                if (b.m_EnableCalled)
                {
                    b.m_EnableCalled = false;
                    Call(b, Msg.OnDisable);
                }
                if (b.m_Awoken) Call(b, Msg.OnDestroy);
            }
            c.m_GameObject?.m_Components.Remove(c);
            c.m_Destroyed = true;
            s_DeadCount++;
            if (c is MonoBehaviour mb) { CoroutineRunner.StopAll(mb); InvokeRunner.Cancel(mb, null); }
        }

        /// <summary>Drops destroyed entries from the registries.</summary>
        internal static void Compact()
        {
            if (s_DeadCount == 0) return;
            s_DeadCount = 0;
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Roots.RemoveAll(g => g.m_Destroyed);
        }

        // ---------------------------------------------------------------- player-loop stages

        internal static void RunStart()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (var b in s_Behaviours.ToArray())
                {
                    if (b.m_Destroyed || b.m_Started || !b.m_EnableCalled) continue;
                    b.m_Started = true;
                    any = true;
                    Call(b, Msg.Start);
                }
                if (!any) break;
            }
        }

        internal static void RunUpdate(Msg msg)
        {
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_Destroyed || !b.m_Started || !b.m_EnableCalled) continue;
                var set = b.m_Messages ??= GetMessages(b.GetType());
                if (set.Methods[(int)msg] == null) continue;
                Call(b, msg);
            }
        }

        internal static void RunApplicationQuit()
        {
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_Awoken) Call(b, Msg.OnApplicationQuit);
        }

        /// <summary>Destroys every object (scene, DontDestroyOnLoad and asset templates) with OnDisable/OnDestroy, then clears the registries.</summary>
        internal static void DestroyAll()
        {
            foreach (var r in s_Roots.ToArray()) DestroyNow(r);
            foreach (var g in s_Objects.ToArray())
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null) DestroyNow(g);
            s_Objects.Clear();
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_TimedDestroys.Clear();
            s_DeadCount = 0;
        }

        /// <summary>Scene switch: destroys the roots whose scene is not DontDestroyOnLoad.</summary>
        internal static void DestroySceneRoots()
        {
            foreach (var r in s_Roots.ToArray())
                if (r.m_SceneHandle != SceneManager.DontDestroyOnLoadHandle) DestroyNow(r);
            Compact();
        }
    }
}
