// Stand-in engine internals: scene content that a scene or prefab would hold, made on AddComponent (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// When a game component is added, each null serialized field (public or [SerializeField], not
    /// [NonSerialized], not static) is given what a scene would hold:
    /// Component type -> child GameObject named after the field carrying it (abstract types skipped);
    /// Transform/RectTransform -> such a child's transform; GameObject -> a child named after the field;
    /// other UnityEngine.Object types (Sprite, Texture2D, AudioClip, Material, ScriptableObject …) -> a blank
    /// asset named after the field. Arrays/lists become empty, strings "", [Serializable] classes a new
    /// instance (as Unity's serializer leaves them). A type is not filled inside its own filling and
    /// filling nests at most 4 deep. Only fields declared in types outside the stand-in assembly.
    /// </summary>
    internal static class SceneFill
    {
        private static readonly Assembly s_Engine = typeof(Object).Assembly;
        private static readonly List<Type> s_Filling = new List<Type>();
        internal const int MaxDepth = 4;

        private static readonly HashSet<Type> s_NotAddable = new HashSet<Type>
        {
            typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Renderer), typeof(Transform), typeof(RectTransform),
        };

        internal static bool IsOutside(Assembly caller) => caller != s_Engine;

        internal static bool CanAutoAdd(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && !s_NotAddable.Contains(t);

        internal static void Fill(Component c)
        {
            var type = c.GetType();
            if (type.Assembly == s_Engine) return;
            if (s_Filling.Count >= MaxDepth) return;
            s_Filling.Add(type);
            try
            {
                foreach (var f in SerializedFields(type))
                {
                    if (f.GetValue(c) != null) continue;
                    var v = MakeValue(f.FieldType, DisplayName(f), c);
                    if (v != null) f.SetValue(c, v);
                }
            }
            finally
            {
                s_Filling.RemoveAt(s_Filling.Count - 1);
            }
        }

        /// <summary>Null arrays/lists/strings/[Serializable] classes of a fresh ScriptableObject become empty (as Unity's serializer leaves them).</summary>
        internal static void InitDefaults(object o)
        {
            var type = o.GetType();
            if (type.Assembly == s_Engine) return;
            foreach (var f in SerializedFields(type))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(o) != null) continue;
                var v = MakePlainValue(f.FieldType);
                if (v != null) f.SetValue(o, v);
            }
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var levels = new List<Type>();
            for (var t = type; t != null && t.Assembly != s_Engine && t != typeof(object); t = t.BaseType) levels.Add(t);
            levels.Reverse();
            foreach (var t in levels)
                foreach (var f in t.GetFields(Lifecycle.InstanceAll | BindingFlags.DeclaredOnly))
                    if (Cloner.IsUnitySerialized(f)) yield return f;
        }

        private static string DisplayName(FieldInfo f)
        {
            string n = f.Name;
            if (n.StartsWith("<", StringComparison.Ordinal))
            {
                int e = n.IndexOf('>');
                if (e > 1) return n.Substring(1, e - 1);
            }
            return n;
        }

        private static object MakeValue(Type ft, string name, Component owner)
        {
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft == typeof(GameObject)) return NewChild(owner, name);
                if (typeof(Transform).IsAssignableFrom(ft)) return NewChild(owner, name).m_Transform;
                if (typeof(Component).IsAssignableFrom(ft))
                {
                    if (!CanAutoAdd(ft) || s_Filling.Contains(ft)) return null;
                    return NewChild(owner, name).AddComponentInternal(ft, true, true);
                }
                return Assets.CreateBlank(ft, name);
            }
            return MakePlainValue(ft);
        }

        private static object MakePlainValue(Type ft)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray && ft.GetArrayRank() == 1) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft.IsClass && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)
                && !ft.ContainsGenericParameters && ft.Assembly != typeof(object).Assembly && !(ft.Namespace ?? "").StartsWith("System", StringComparison.Ordinal))
            {
                try { return Activator.CreateInstance(ft, true); }
                catch (Exception) { return null; }
            }
            return null;
        }

        private static GameObject NewChild(Component owner, string name)
        {
            var g = new GameObject(name);
            Lifecycle.SetParent(g.m_Transform, owner.m_GameObject.m_Transform, false);
            return g;
        }
    }
}
