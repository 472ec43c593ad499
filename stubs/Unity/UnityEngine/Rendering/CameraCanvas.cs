// Stand-in for Unity's UnityEngine.Camera, Canvas, CanvasGroup, CanvasRenderer, RectTransformUtility, Ray and Animator (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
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

        public static Camera current => main;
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
        public static int allCamerasCount => allCameras.Length;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public int targetDisplay { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect { get; set; } = 16f / 9f;
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public float orthographicScale => Screen.height / 2f;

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

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(pos), Vector3.forward);
        public Ray ViewportPointToRay(Vector3 pos) => new Ray(ViewportToWorldPoint(pos), Vector3.forward);
        public void Render() { }
    }

    /// <summary>A root canvas stretches over the screen when it wakes.</summary>
    public sealed class Canvas : Behaviour
    {
        public static event Action willRenderCanvases;

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool overridePixelPerfect { get; set; }
        public int renderOrder => sortingOrder;
        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);

        public bool isRootCanvas
        {
            get
            {
                for (var t = m_GameObject?.m_Transform.m_Parent; t != null; t = t.m_Parent)
                    if (t.m_GameObject.FindComponent(typeof(Canvas)) is Canvas c && c.isActiveAndEnabled) return false;
                return true;
            }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = m_GameObject?.m_Transform.m_Parent; t != null; t = t.m_Parent)
                    if (t.m_GameObject.FindComponent(typeof(Canvas)) is Canvas c && c.isActiveAndEnabled) root = c;
                return root;
            }
        }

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

        public static void ForceUpdateCanvases()
        {
            try { willRenderCanvases?.Invoke(); }
            catch (Exception e) { Lifecycle.Report(e); }
        }

        public static Material GetDefaultCanvasMaterial() => new Material(Shader.Find("UI/Default"));
        public static Material GetETC1SupportedCanvasMaterial() => new Material(Shader.Find("UI/DefaultETC1"));
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
    }

    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private float m_Alpha = 1f;
        private Material m_Material;
        private Texture m_Texture;

        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public bool hasMoved => false;
        public bool hasPopInstruction { get; set; }
        public int absoluteDepth => 0;
        public int relativeDepth => 0;
        public int materialCount { get; set; } = 1;
        public int popMaterialCount { get; set; }
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Alpha = alpha;
        public float GetAlpha() => m_Alpha;
        public float GetInheritedAlpha() => m_Alpha;
        public void SetMaterial(Material material, int index) => m_Material = material;
        public void SetMaterial(Material material, Texture texture) { m_Material = material; m_Texture = texture; }
        public Material GetMaterial() => m_Material;
        public Material GetMaterial(int index) => m_Material;
        public void SetTexture(Texture texture) => m_Texture = texture;
        public void SetAlphaTexture(Texture texture) { }
        public void SetMesh(Mesh mesh) { }
        public void Clear() { }
        public void EnableRectClipping(Rect rect) { }
        public void DisableRectClipping() { }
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

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x + Screen.width / 2f, worldPoint.y + Screen.height / 2f);
        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas) => point;
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) => rectTransform.rect;
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos) => new Ray(ScreenToWorld(screenPos, 0f), Vector3.forward);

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

        public static Bounds CalculateRelativeRectTransformBounds(Transform trans) => CalculateRelativeRectTransformBounds(trans, trans);

        public static void FlipLayoutOnAxis(RectTransform rect, int axis, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            Vector2 p = rect.pivot; p[axis] = 1f - p[axis]; rect.pivot = p;
            if (keepPositioning) return;
            Vector2 ap = rect.anchoredPosition; ap[axis] = -ap[axis]; rect.anchoredPosition = ap;
            Vector2 min = rect.anchorMin, max = rect.anchorMax;
            float t = min[axis]; min[axis] = 1f - max[axis]; max[axis] = 1f - t;
            rect.anchorMin = min; rect.anchorMax = max;
        }

        public static void FlipLayoutAxes(RectTransform rect, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            Vector2 Swap(Vector2 v) => new Vector2(v.y, v.x);
            rect.pivot = Swap(rect.pivot);
            rect.sizeDelta = Swap(rect.sizeDelta);
            if (keepPositioning) return;
            rect.anchoredPosition = Swap(rect.anchoredPosition);
            rect.anchorMin = Swap(rect.anchorMin);
            rect.anchorMax = Swap(rect.anchorMax);
        }
    }

    public class RuntimeAnimatorController : Object { }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public struct AnimatorStateInfo
    {
        internal int m_Hash;
        internal float m_Time;
        public int fullPathHash => m_Hash;
        public int shortNameHash => m_Hash;
        public float normalizedTime => m_Time;
        public float length => 1f;
        public float speed => 1f;
        public bool loop => false;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
        public bool IsTag(string tag) => false;
    }

    /// <summary>Parameters and the current state name as state; no animation is evaluated.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private int m_State;
        private double m_StateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public bool keepAnimatorStateOnDisable { get; set; }
        public bool isInitialized => true;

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
        public void Play(string stateName, int layer) => Play(StringToHash(stateName));
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName));
        public void Play(int stateNameHash) { m_State = stateNameHash; m_StateStart = Time.s_Time; }
        public void Play(int stateNameHash, int layer) => Play(stateNameHash);
        public void Play(int stateNameHash, int layer, float normalizedTime) => Play(stateNameHash);
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Play(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Hash = m_State, m_Time = (float)(Time.s_Time - m_StateStart) * speed };

        public void SetTrigger(string name) => m_Bools[StringToHash(name)] = true;
        public void SetTrigger(int id) => m_Bools[id] = true;
        public void ResetTrigger(string name) => m_Bools[StringToHash(name)] = false;
        public void ResetTrigger(int id) => m_Bools[id] = false;
        public void SetBool(string name, bool value) => m_Bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => m_Bools[id] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(StringToHash(name), out var v) && v;
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) && v;
        public void SetFloat(string name, float value) => m_Floats[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Floats[id] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(StringToHash(name), out var v) ? v : 0f;
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => m_Ints[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_Ints[id] = value;
        public int GetInteger(string name) => m_Ints.TryGetValue(StringToHash(name), out var v) ? v : 0;
        public int GetInteger(int id) => m_Ints.TryGetValue(id, out var v) ? v : 0;
        public void Rebind() { m_Floats.Clear(); m_Ints.Clear(); m_Bools.Clear(); }
        public void Update(float deltaTime) { }
    }

    /// <summary>Legacy Animation: play state only; a non-looping clip stops after its length.</summary>
    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        private readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        private string m_Playing;
        private double m_Until;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        public bool isPlaying => m_Playing != null && (wrapMode == WrapMode.Loop || Time.s_Time < m_Until);
        public bool IsPlaying(string name) => isPlaying && m_Playing == name;
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            AnimationClip c = m_Clips.TryGetValue(animation, out var found) ? found : (clip != null && clip.name == animation ? clip : null);
            m_Playing = animation;
            m_Until = Time.s_Time + (c != null ? c.length : 1f);
            return true;
        }
        public void Stop() => m_Playing = null;
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public void AddClip(AnimationClip clip, string newName) => m_Clips[newName] = clip;
        public void RemoveClip(string clipName) => m_Clips.Remove(clipName);
        public AnimationClip GetClip(string name) => m_Clips.TryGetValue(name, out var c) ? c : null;
        public int GetClipCount() => m_Clips.Count;
        public System.Collections.IEnumerator GetEnumerator() => m_Clips.Values.GetEnumerator();
    }
}
