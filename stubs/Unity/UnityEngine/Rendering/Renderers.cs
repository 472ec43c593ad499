// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Mesh, LineRenderer, TrailRenderer and ParticleSystem (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LineAlignment { View, TransformZ }
    public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_Material;
        private Material m_SharedMaterial;
        private MaterialPropertyBlock m_Block;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isVisible => m_Enabled && m_GameObject != null && m_GameObject.IsActiveInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int rendererPriority { get; set; }
        public bool receiveShadows { get; set; } = true;
        public bool forceRenderingOff { get; set; }
        public uint renderingLayerMask { get; set; } = 1;
        public Bounds bounds => new Bounds(m_GameObject != null ? m_GameObject.m_Transform.position : Vector3.zero, Vector3.one);

        /// <summary>As Unity: the first read makes this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material(Shader.Find("Sprites-Default"));
                return m_Material;
            }
            set => m_Material = value;
        }

        public Material sharedMaterial
        {
            get => m_Material != null ? m_Material : m_SharedMaterial;
            set { m_SharedMaterial = value; m_Material = null; }
        }

        public Material[] materials
        {
            get => new[] { material };
            set => material = value != null && value.Length > 0 ? value[0] : null;
        }

        public Material[] sharedMaterials
        {
            get => sharedMaterial != null ? new[] { sharedMaterial } : new Material[0];
            set => sharedMaterial = value != null && value.Length > 0 ? value[0] : null;
        }

        public bool HasPropertyBlock() => m_Block != null && !m_Block.isEmpty;

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { m_Block = null; return; }
            m_Block = new MaterialPropertyBlock();
            properties.CopyTo(m_Block);
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) => SetPropertyBlock(properties);

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (dest == null) throw new ArgumentNullException(nameof(dest));
            if (m_Block != null) m_Block.CopyTo(dest);
            else dest.Clear();
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex) => GetPropertyBlock(dest);
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Vector2 m_Size = Vector2.one;

        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                m_Sprite = value;
                if (value != null) m_Size = new Vector2(value.rect.width / value.pixelsPerUnit, value.rect.height / value.pixelsPerUnit);
            }
        }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get => m_Size; set => m_Size = value; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public float adaptiveModeThreshold { get; set; } = 0.5f;
    }

    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }
    }

    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        public Mesh() { }
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int vertexCount => vertices.Length;
        public int subMeshCount { get; set; } = 1;
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; colors32 = new Color32[0]; }
        public void Clear(bool keepVertexLayout) => Clear();
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            Vector3 min = vertices[0], max = vertices[0];
            foreach (var v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            var b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();
        public void SetTriangles(int[] tris, int submesh) => triangles = tris;
        public void SetTriangles(List<int> tris, int submesh) => triangles = tris.ToArray();
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); }
        public void SetColors(List<Color> inColors) => colors = inColors.ToArray();
        public void SetColors(List<Color32> inColors) => colors32 = inColors.ToArray();
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh mesh { get => m_Mesh ??= new Mesh(); set => m_Mesh = value; }
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[2];

        public int positionCount
        {
            get => m_Positions.Length;
            set
            {
                int n = Math.Max(0, value);
                if (n != m_Positions.Length) Array.Resize(ref m_Positions, n);
            }
        }

        [Obsolete("Use positionCount instead")]
        public int numPositions { get => positionCount; set => positionCount = value; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) throw new UnityException("Index out of bounds " + index);
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length) throw new UnityException("Index out of bounds " + index);
            return m_Positions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            if (positions == null) return;
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }

        public int GetPositions(Vector3[] positions)
        {
            if (positions == null) return 0;
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, n);
            return n;
        }

        [Obsolete("Use startWidth, endWidth or widthCurve instead.")]
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        [Obsolete("Use startColor, endColor or colorGradient instead.")]
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Constant(0f, 1f, 1f);
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public int numCapVertices { get; set; }
        public int numCornerVertices { get; set; }
        public LineAlignment alignment { get; set; }
        public LineTextureMode textureMode { get; set; }
        public bool generateLightingData { get; set; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool emitting { get; set; } = true;
        public bool autodestruct { get; set; }
        public float minVertexDistance { get; set; } = 0.1f;
        public int positionCount => 0;
        public void Clear() { }
    }

    /// <summary>Play state only (no particles, no automatic stop).</summary>
    public sealed class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;
        private bool m_Emitting;
        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal float m_SimulationSpeed = 1f;
        internal bool m_PlayOnAwake = true;
        internal int m_MaxParticles = 1000;
        internal MinMaxCurve m_StartDelay, m_StartLifetime = 5f, m_StartSpeed = 5f, m_StartSize = 1f, m_StartRotation, m_GravityModifier;
        internal MinMaxGradient m_StartColor = Color.white;
        internal ParticleSystemSimulationSpace m_SimulationSpace;
        internal ParticleSystemStopAction m_StopAction;
        internal bool m_EmissionEnabled = true;
        internal MinMaxCurve m_RateOverTime = 10f;

        public bool isPlaying => m_Playing && !m_Paused;
        public bool isEmitting => m_Emitting && isPlaying;
        public bool isStopped => !m_Playing && !m_Paused;
        public bool isPaused => m_Paused;
        public float time { get; set; }
        public int particleCount => 0;
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;
        public float totalTime => time;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            m_Playing = true;
            m_Paused = false;
            m_Emitting = true;
            if (withChildren) foreach (var ps in ChildSystems()) ps.Play(false);
        }

        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            m_Playing = false;
            m_Paused = false;
            m_Emitting = false;
            if (withChildren) foreach (var ps in ChildSystems()) ps.Stop(false, stopBehavior);
        }

        public void Pause() => Pause(true);
        public void Pause(bool withChildren)
        {
            if (m_Playing) m_Paused = true;
            if (withChildren) foreach (var ps in ChildSystems()) ps.Pause(false);
        }

        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { time += t; }
        public void Simulate(float t, bool withChildren) => Simulate(t);
        public void Simulate(float t, bool withChildren, bool restart) { if (restart) time = 0f; Simulate(t); }
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep) => Simulate(t, withChildren, restart);
        public void Emit(int count) { }
        public bool IsAlive() => m_Playing;
        public bool IsAlive(bool withChildren) => m_Playing;

        private IEnumerable<ParticleSystem> ChildSystems()
        {
            if (m_GameObject == null) yield break;
            foreach (var c in m_GameObject.m_Transform.m_Children.ToArray())
                foreach (var g in Lifecycle.Hierarchy(c.m_GameObject))
                {
                    var ps = g.FindComponent(typeof(ParticleSystem)) as ParticleSystem;
                    if (ps != null) yield return ps;
                }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; curveMultiplier = 1f; }
            public float Evaluate(float time) => constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public MinMaxGradient(Color color) { this.color = color; colorMin = color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) { color = max; colorMin = min; colorMax = max; }
            public Color Evaluate(float time) => color;
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_Owner;
            internal MainModule(ParticleSystem owner) { m_Owner = owner; }
            public float duration { get => m_Owner.m_Duration; set => m_Owner.m_Duration = value; }
            public bool loop { get => m_Owner.m_Loop; set => m_Owner.m_Loop = value; }
            public float simulationSpeed { get => m_Owner.m_SimulationSpeed; set => m_Owner.m_SimulationSpeed = value; }
            public bool playOnAwake { get => m_Owner.m_PlayOnAwake; set => m_Owner.m_PlayOnAwake = value; }
            public int maxParticles { get => m_Owner.m_MaxParticles; set => m_Owner.m_MaxParticles = value; }
            public MinMaxCurve startDelay { get => m_Owner.m_StartDelay; set => m_Owner.m_StartDelay = value; }
            public MinMaxCurve startLifetime { get => m_Owner.m_StartLifetime; set => m_Owner.m_StartLifetime = value; }
            public MinMaxCurve startSpeed { get => m_Owner.m_StartSpeed; set => m_Owner.m_StartSpeed = value; }
            public MinMaxCurve startSize { get => m_Owner.m_StartSize; set => m_Owner.m_StartSize = value; }
            public MinMaxCurve startRotation { get => m_Owner.m_StartRotation; set => m_Owner.m_StartRotation = value; }
            public MinMaxCurve gravityModifier { get => m_Owner.m_GravityModifier; set => m_Owner.m_GravityModifier = value; }
            public MinMaxGradient startColor { get => m_Owner.m_StartColor; set => m_Owner.m_StartColor = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => m_Owner.m_SimulationSpace; set => m_Owner.m_SimulationSpace = value; }
            public ParticleSystemStopAction stopAction { get => m_Owner.m_StopAction; set => m_Owner.m_StopAction = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_Owner;
            internal EmissionModule(ParticleSystem owner) { m_Owner = owner; }
            public bool enabled { get => m_Owner.m_EmissionEnabled; set => m_Owner.m_EmissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => m_Owner.m_RateOverTime; set => m_Owner.m_RateOverTime = value; }
        }
    }
}
