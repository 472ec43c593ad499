// Stand-in for Unity's UnityEngine.Camera, Canvas, CanvasGroup, CanvasRenderer, RectTransformUtility, Ray and Animator (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum CameraClearFlags { Skybox = 1 }
    [Flags]
    public enum AdditionalCanvasShaderChannels {  }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>
    /// Screen/world mapping used by the stand-ins: screen pixel (x, y) is world (x - Screen.width/2,
    /// y - Screen.height/2) for an orthographic size of Screen.height/2 at the camera's position (so a
    /// root canvas centred at the origin lines up with the screen).
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> s_All = new List<Camera>();

        public Camera() { lock (s_All) s_All.Add(this); }

        public static Camera main
        {
            get
            {
                Camera any = null;
                lock (s_All)
                {
                    s_All.RemoveAll(c => c.m_Destroyed);
                    foreach (var c in s_All)
                    {
                        if (!c.isActiveAndEnabled) continue;
                        if (c.m_GameObject.tag == "MainCamera") return c;
                        if (any == null) any = c;
                    }
                }
                return any;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                lock (s_All)
                {
                    s_All.RemoveAll(c => c.m_Destroyed);
                    return s_All.FindAll(c => c.isActiveAndEnabled).ToArray();
                }
            }
        }

        private Vector3 CamPos => m_GameObject != null ? m_GameObject.m_Transform.position : Vector3.zero;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = CamPos;
            return new Vector3(position.x - p.x + Screen.width / 2f, position.y - p.y + Screen.height / 2f, position.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = CamPos;
            return new Vector3(position.x - Screen.width / 2f + p.x, position.y - Screen.height / 2f + p.y, position.z + p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
    }

    /// <summary>A root canvas stretches over the screen when it wakes.</summary>
    public sealed class Canvas : Behaviour
    {
        public static event Action willRenderCanvases;

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }

        private void Awake()
        {
            var rt = m_GameObject.m_Transform;
            if (rt.m_Parent == null && renderMode != RenderMode.WorldSpace)
            {
                rt.m_AnchorMin = Vector2.zero;
                rt.m_AnchorMax = Vector2.one;
                rt.m_SizeDelta = Vector2.zero;
                rt.m_AnchoredPosition = Vector2.zero;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private float m_Alpha = 1f;
        private Material m_Material;
        private Texture m_Texture;
    }

    /// <summary>Uses the stand-in screen mapping (see Camera): screen (x, y) is world (x - W/2, y - H/2); the camera is ignored.</summary>
    public static class RectTransformUtility
    {
        private static Vector3 ScreenToWorld(Vector2 sp, float z) => new Vector3(sp.x - Screen.width / 2f, sp.y - Screen.height / 2f, z);

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            if (rect == null) return false;
            worldPoint = ScreenToWorld(screenPoint, rect.position.z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            localPoint = rect.InverseTransformPoint(ScreenToWorld(screenPoint, rect.position.z));
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
        }

        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            var corners = new Vector3[4];
            var b = new Bounds();
            bool first = true;
            if (child is RectTransform rt)
            {
                rt.GetWorldCorners(corners);
                foreach (var c in corners)
                {
                    var p = root.InverseTransformPoint(c);
                    if (first) { b = new Bounds(p, Vector3.zero); first = false; }
                    else b.Encapsulate(p);
                }
            }
            return b;
        }
    }

    public class RuntimeAnimatorController : Object { }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public enum WrapMode { Loop = 2 }

    public struct AnimatorStateInfo
    {
        internal int m_Hash;
        internal float m_Time;
    }

    /// <summary>Parameters and the current state name as state; no animation is evaluated.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private int m_State;
        private double m_StateStart;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name) => name == null ? 0 : StableHash(name);

        private static int StableHash(string s)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in s) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void Play(string stateName) => Play(StringToHash(stateName));
        public void Play(int stateNameHash) { m_State = stateNameHash; m_StateStart = Time.s_Time; }
    }

    /// <summary>Legacy Animation: play state only; a non-looping clip stops after its length.</summary>
    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        private readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        private string m_Playing;
        private double m_Until;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public bool isPlaying => m_Playing != null && (wrapMode == WrapMode.Loop || Time.s_Time < m_Until);
        public bool Play(string animation)
        {
            AnimationClip c = m_Clips.TryGetValue(animation, out var found) ? found : (clip != null && clip.name == animation ? clip : null);
            m_Playing = animation;
            m_Until = Time.s_Time + (c != null ? c.length : 1f);
            return true;
        }
        public System.Collections.IEnumerator GetEnumerator() => m_Clips.Values.GetEnumerator();
    }
}
