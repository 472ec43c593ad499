// Stand-in for Unity's immediate-mode GUI types (GUI, GUILayout, GUIStyle, GUIContent, GUILayoutOption, Event, Gizmos); nothing is drawn and OnGUI is never called.
using System;

namespace UnityEngine
{
    public enum EventType { MouseDrag = 3, KeyDown = 4, KeyUp = 5, Layout = 8, Used = 12 }
    public enum ScaleMode {  }
    public enum ImagePosition {  }

    public sealed class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
    }

    public sealed class GUIStyleState
    {
    }

    public sealed class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
        public RectOffset() { }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }
        public float lineHeight => fontSize > 0 ? fontSize * 1.2f : 16f;
    }

    public enum TextClipping {  }

    public sealed class GUILayoutOption
    {
        internal readonly string m_Kind;
        internal readonly object m_Value;
        internal GUILayoutOption(string kind, object value) { m_Kind = kind; m_Value = value; }
    }

    public sealed class GUISkin : Object
    {
    }

    public sealed class Event
    {
        public EventType type { get; set; } = EventType.Layout;
    }

    /// <summary>No drawing: controls return their input unchanged and buttons are never pressed.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);
    }
}
