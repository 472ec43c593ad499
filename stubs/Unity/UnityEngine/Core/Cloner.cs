// Stand-in engine internals: Instantiate (copy of a hierarchy with its components and serialized field values) (engine not available here).
#pragma warning disable SYSLIB0050 // FieldAttributes.NotSerialized is how [NonSerialized] shows in reflection
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Copies as Unity's serializer would: game types copy public/[SerializeField] fields; the stand-in
    /// libraries' own types copy all instance fields except [NonSerialized]/readonly. References to
    /// objects inside the copied hierarchy are remapped to their copies; lists/arrays/[Serializable]
    /// classes are deep-copied; delegates, dictionaries and other non-serializable values keep the
    /// copy's own constructor value; UnityEvents start without runtime listeners.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static void ResetIdentity(Object o)
        {
            o.m_InstanceID = Object.NewInstanceId();
            o.m_Destroyed = false;
            o.m_Destroying = false;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNullOrDestroyed(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!ReferenceEquals(parent, null) && parent.m_Destroyed) parent = null;
            switch (original)
            {
                case GameObject go:
                    return CloneGameObject(go, parent, worldStays, pos, rot, out _);
                case Component c:
                {
                    CloneGameObject(c.m_GameObject, parent, worldStays, pos, rot, out var map);
                    return (Object)map[c];
                }
                case ScriptableObject so:
                {
                    var copy = ScriptableObject.CreateRaw(so.GetType());
                    CopyFields(so, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                    copy.m_Name = so.m_Name + "(Clone)";
                    ScriptableObject.RaiseCreated(copy);
                    return copy;
                }
                default:
                {
                    var a = original.CloneAsset();
                    a.m_Name = original.m_Name + "(Clone)";
                    return a;
                }
            }
        }

        private static GameObject CloneGameObject(GameObject src, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneNode(src, null, map, pairs, true);
            root.m_Name = src.m_Name + "(Clone)";
            foreach (var p in pairs) CopyComponent(p.Key, p.Value, map);

            var st = src.m_Transform;
            var t = root.m_Transform;
            if (parent != null) Lifecycle.SetParent(t, parent, false);
            if (pos.HasValue)
            {
                t.position = pos.Value;
                t.rotation = rot ?? Quaternion.identity;
            }
            else if (parent == null || worldStays)
            {
                t.rotation = st.rotation;
                t.position = st.position;
                if (parent != null)
                {
                    Vector3 ls = st.lossyScale, ps = parent.lossyScale;
                    t.localScale = new Vector3(Transform.SafeDiv(ls.x, ps.x), Transform.SafeDiv(ls.y, ps.y), Transform.SafeDiv(ls.z, ps.z));
                }
            }

            root.m_ActiveSelf = src.m_ActiveSelf;
            if (root.IsActiveInHierarchy) Lifecycle.Activate(root);
            return root;
        }

        private static GameObject CloneNode(GameObject s, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, bool isRoot)
        {
            var g = new GameObject(s.m_Name);
            g.m_ActiveSelf = !isRoot && s.m_ActiveSelf;
            g.tag = s.tag;
            g.layer = s.layer;
            g.isStatic = s.isStatic;
            map[s] = g;
            map[s.m_Transform] = g.m_Transform;
            CopyTransformState(s.m_Transform, g.m_Transform);
            if (parent != null)
            {
                Lifecycle.s_Roots.Remove(g);
                g.m_Transform.m_Parent = parent;
                parent.m_Children.Add(g.m_Transform);
            }
            foreach (var c in s.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                var d = AddRaw(g, c.GetType());
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (var child in s.m_Transform.m_Children.ToArray())
            {
                if (child.m_Destroyed) continue;
                CloneNode(child.m_GameObject, g.m_Transform, map, pairs, false);
            }
            return g;
        }

        private static Component AddRaw(GameObject g, Type type)
        {
            Component c;
            var prev = Lifecycle.s_ConstructingFor;
            Lifecycle.s_ConstructingFor = g;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Lifecycle.s_ConstructingFor = prev; }
            c.m_GameObject = g;
            g.m_Components.Add(c);
            if (c is Behaviour b) Lifecycle.s_Behaviours.Add(b);
            return c;
        }

        internal static void CopyTransformState(Transform a, Transform b)
        {
            b.m_LocalPosition = a.m_LocalPosition;
            b.m_LocalRotation = a.m_LocalRotation;
            b.m_LocalScale = a.m_LocalScale;
            if (a is RectTransform ra && b is RectTransform rb)
            {
                rb.m_AnchorMin = ra.m_AnchorMin;
                rb.m_AnchorMax = ra.m_AnchorMax;
                rb.m_AnchoredPosition = ra.m_AnchoredPosition;
                rb.m_SizeDelta = ra.m_SizeDelta;
                rb.m_Pivot = ra.m_Pivot;
            }
        }

        private static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb && dst is Behaviour db) db.m_Enabled = sb.m_Enabled;
            BeforeSerialize(src);
            CopyFields(src, dst, map, 0);
            AfterDeserialize(dst);
        }

        private static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform);

        internal static bool IsUnitySerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            // [SerializeReference] fields are deep-copied here like any other serialized field, so
            // two such fields that point at one object get separate copies; Unity keeps a
            // reference shared between [SerializeReference] fields of one object shared in the
            // copy.
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeReference), true);
        }

        private static bool IsBcl(Type t)
        {
            if (t.Assembly == typeof(object).Assembly) return true;
            var ns = t.Namespace;
            return ns != null && (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft.", StringComparison.Ordinal));
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool engineLevel = t.Assembly == s_Engine;
                foreach (var f in t.GetFields(Lifecycle.InstanceAll | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!engineLevel && !IsUnitySerialized(f)) continue;
                    object v = f.GetValue(src);
                    if (TryCloneValue(v, map, depth, engineLevel, f.GetValue(dst), out object nv)) f.SetValue(dst, nv);
                }
            }
        }

        private static bool TryCloneValue(object v, Dictionary<object, object> map, int depth, bool engineLevel, object existing, out object nv)
        {
            nv = null;
            // A null field stays null in the copy here, even when its type is a [Serializable]
            // class; outside [SerializeReference], Unity's serializer gives such a field a new
            // default instance.
            if (v == null) return true;
            if (v is Object o)
            {
                nv = map.TryGetValue(o, out var m) ? m : o;
                return true;
            }
            var vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || v is decimal) { nv = v; return true; }
            if (v is Delegate) return false;
            if (v is UnityEventBase)
            {
                // The source event's listeners are never carried over. The copy keeps the event
                // its own constructor made, or gets a new empty one. Unity copies the persistent
                // listeners set in the Inspector; runtime listeners added by code are dropped in
                // both.
                if (existing != null) return false;
                nv = Activator.CreateInstance(vt, true);
                return true;
            }
            if (vt.IsValueType) { nv = v; return true; }
            if (depth > 10) return false;
            if (v is Array arr && vt.GetArrayRank() == 1)
            {
                var et = vt.GetElementType();
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (TryCloneValue(arr.GetValue(i), map, depth + 1, engineLevel, null, out var e)) na.SetValue(e, i);
                nv = na;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                var et = vt.GetGenericArguments()[0];
                foreach (var item in (IList)v)
                    nl.Add(TryCloneValue(item, map, depth + 1, engineLevel, null, out var e) ? e : (et.IsValueType ? Activator.CreateInstance(et) : null));
                nv = nl;
                return true;
            }
            if (IsBcl(vt) || !vt.IsDefined(typeof(SerializableAttribute), false)) return false;
            object copy;
            // The copy is made from the value's runtime type, so a derived object in a base-typed
            // field keeps its derived type. Outside [SerializeReference], Unity's serializer
            // stores it as the field's declared type.
            try { copy = Activator.CreateInstance(vt, true); }
            catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(vt); }
            BeforeSerialize(v);
            CopyPlain(v, copy, map, depth + 1);
            AfterDeserialize(copy);
            nv = copy;
            return true;
        }

        private static void BeforeSerialize(object o)
        {
            if (o is ISerializationCallbackReceiver r)
            {
                try { r.OnBeforeSerialize(); }
                catch (Exception e) { Lifecycle.Report(e); }
            }
        }

        private static void AfterDeserialize(object o)
        {
            if (o is ISerializationCallbackReceiver r)
            {
                try { r.OnAfterDeserialize(); }
                catch (Exception e) { Lifecycle.Report(e); }
            }
        }

        private static void CopyPlain(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineLevel = t.Assembly == s_Engine;
                foreach (var f in t.GetFields(Lifecycle.InstanceAll | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!engineLevel && !IsUnitySerialized(f)) continue;
                    if (TryCloneValue(f.GetValue(src), map, depth, engineLevel, f.GetValue(dst), out object nv)) f.SetValue(dst, nv);
                }
            }
        }
    }
}
