// Stand-in for Unity's UnityEngine.ScriptableObject, TextAsset, Font and AudioClip (engine not available here).
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        /// <summary>Instance with Unity's serialized defaults (null arrays/lists/strings made empty), then Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created because it is not a concrete ScriptableObject type.");
                return null;
            }
            var so = CreateRaw(type);
            RaiseCreated(so);
            return so;
        }

        internal static ScriptableObject CreateRaw(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SceneFill.InitDefaults(so);
            return so;
        }

        internal static void RaiseCreated(ScriptableObject so)
        {
            Lifecycle.CallScriptable(so, Lifecycle.Msg.Awake);
            Lifecycle.CallScriptable(so, Lifecycle.Msg.OnEnable);
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        public string text => Encoding.UTF8.GetString(m_Bytes);
        public override string ToString() => text;
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { m_Name = name ?? ""; }
    }

    /// <summary>A clip is a length and a name; a blank clip (missing sound) lasts 1 second.</summary>
    public sealed class AudioClip : Object
    {
        internal float m_Length = 1f;
        internal int m_Frequency = 44100;

        internal AudioClip() { }

        public float length => m_Length;
        public int frequency => m_Frequency;
    }
}
