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

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t;
                try { t = asm.GetType(className, false); }
                catch (Exception) { continue; }
                if (t == null)
                {
                    foreach (var c in SafeTypes(asm))
                        if (c.Name == className && typeof(ScriptableObject).IsAssignableFrom(c)) { t = c; break; }
                }
                if (t != null) return CreateInstance(t);
            }
            Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
            return null;
        }

        private static Type[] SafeTypes(System.Reflection.Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (Exception) { return new Type[0]; }
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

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

        public void SetDirty() { }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text => Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => m_Bytes;
        public long dataSize => m_Bytes.Length;
        public override string ToString() => text;
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { m_Name = name ?? ""; }

        public int fontSize { get; set; } = 14;
        public bool dynamic => true;
        public int lineHeight => (int)(fontSize * 1.15f);
        public int ascent => fontSize;
        public Material material { get; set; }
        public string[] fontNames { get; set; } = new string[0];
        public bool HasCharacter(char c) => true;
        public static string[] GetOSInstalledFontNames() => new[] { "Arial" };
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname) { fontSize = size };
        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size) => new Font(fontnames != null && fontnames.Length > 0 ? fontnames[0] : "Arial") { fontSize = size };
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum TextAlignment { Left, Center, Right }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }

    /// <summary>A clip is a length and a name; a blank clip (missing sound) lasts 1 second.</summary>
    public sealed class AudioClip : Object
    {
        internal float m_Length = 1f;
        internal int m_Frequency = 44100;
        internal int m_Channels = 2;

        internal AudioClip() { }

        public float length => m_Length;
        public int samples => (int)(m_Length * m_Frequency);
        public int frequency => m_Frequency;
        public int channels => m_Channels;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public AudioClipLoadType loadType => AudioClipLoadType.DecompressOnLoad;
        public bool preloadAudioData => true;
        public bool loadInBackground => false;
        public bool ambisonic => false;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
        public bool GetData(float[] data, int offsetSamples) => true;
        public bool SetData(float[] data, int offsetSamples) => true;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                m_Name = name ?? "",
                m_Frequency = Math.Max(1, frequency),
                m_Channels = Math.Max(1, channels),
                m_Length = lengthSamples / (float)Math.Max(1, frequency),
            };
        }
    }
}
