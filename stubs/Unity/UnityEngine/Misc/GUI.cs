// Stand-in for Unity's immediate-mode GUI types (GUI, GUILayout, GUIStyle, GUIContent, GUILayoutOption, Event, Gizmos); nothing is drawn and OnGUI is never called.
using System;

namespace UnityEngine
{
    public enum EventType { Layout = 8 }

    public sealed class GUIContent
    {
        public string text { get; set; } = "";
        public GUIContent() { }
    }

    public sealed class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public RectOffset() { }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public int fontSize { get; set; }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string m_Kind;
        internal readonly object m_Value;
    }
}
