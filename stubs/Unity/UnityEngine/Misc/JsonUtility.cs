// Stand-in for Unity's UnityEngine.JsonUtility (engine not available here).
#pragma warning disable SYSLIB0050 // FieldAttributes.NotSerialized is how [NonSerialized] shows in reflection
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Newtonsoft with Unity's field rules: public fields and [SerializeField] private fields (base classes
    /// included), never properties; [NonSerialized], static, readonly and delegate/dictionary fields are
    /// skipped; UnityEngine.Object references are not written. Reading a JSON object into a
    /// ScriptableObject-typed field creates it with ScriptableObject.CreateInstance.
    /// </summary>
    public static class JsonUtility
    {
        internal sealed class UnityFieldResolver : DefaultContractResolver
        {
            internal static readonly UnityFieldResolver Instance = new UnityFieldResolver();

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                var seen = new HashSet<string>();
                var levels = new List<Type>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject)
                     && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    levels.Add(t);
                levels.Reverse();
                foreach (var t in levels)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                        if (!seen.Add(f.Name)) continue;
                        list.Add(f);
                    }
                }
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                var ft = ((FieldInfo)member).FieldType;
                // Unity writes such references as an instanceID object; this stub leaves them out.
                // Unlike Unity, it also writes ScriptableObject fields inline as nested objects.
                if (typeof(Object).IsAssignableFrom(ft) && !typeof(ScriptableObject).IsAssignableFrom(ft))
                {
                    p.ShouldSerialize = _ => false;
                    p.Ignored = false;
                }
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (typeof(ScriptableObject).IsAssignableFrom(objectType))
                    c.DefaultCreator = () => ScriptableObject.CreateInstance(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    c.OnSerializingCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return c;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                // Unity value types (Vector3, Color, Rect …) are plain objects of their fields too.
                return base.CreateContract(objectType);
            }
        }

        internal static JsonSerializerSettings Settings(bool pretty) => new JsonSerializerSettings
        {
            ContractResolver = UnityFieldResolver.Instance,
            Formatting = pretty ? Formatting.Indented : Formatting.None,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
            FloatFormatHandling = FloatFormatHandling.DefaultValue,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Error = (s, e) =>
            {
                // Malformed JSON and conversion errors are logged and skipped here, whereas
                // Unity's FromJson throws an ArgumentException on a parse error.
                Debug.LogWarning("JsonUtility: " + e.ErrorContext.Error.Message);
                e.ErrorContext.Handled = true;
            },
        };

        internal static JsonSerializer Serializer() => JsonSerializer.Create(Settings(false));

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // Arrays, lists and primitives also serialize here through Newtonsoft, while Unity's
            // JsonUtility handles only a plain object at the top level.
            return JsonConvert.SerializeObject(obj, Settings(prettyPrint));
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            return JsonConvert.DeserializeObject(json, type, Settings(false));
        }

        internal static void Populate(JToken token, object target, JsonSerializer serializer)
        {
            using (var reader = token.CreateReader()) serializer.Populate(reader, target);
        }
    }
}
