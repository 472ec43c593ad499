// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Mesh, LineRenderer, TrailRenderer and ParticleSystem (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmitting }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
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
    }

    public class MeshRenderer : Renderer
    {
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

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) throw new UnityException("Index out of bounds " + index);
            m_Positions[index] = position;
        }

        public void SetPositions(Vector3[] positions)
        {
            if (positions == null) return;
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
    }

    /// <summary>Play state only (no particles, no automatic stop).</summary>
    public sealed class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;
        private bool m_Emitting;
        internal float m_SimulationSpeed = 1f;

        public MainModule main => new MainModule(this);

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            m_Playing = true;
            m_Paused = false;
            m_Emitting = true;
            if (withChildren) foreach (var ps in ChildSystems()) ps.Play(false);
        }

        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            m_Playing = false;
            m_Paused = false;
            m_Emitting = false;
            if (withChildren) foreach (var ps in ChildSystems()) ps.Stop(false, stopBehavior);
        }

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

        public struct MainModule
        {
            private readonly ParticleSystem m_Owner;
            internal MainModule(ParticleSystem owner) { m_Owner = owner; }
            public float simulationSpeed { get => m_Owner.m_SimulationSpeed; set => m_Owner.m_SimulationSpeed = value; }
        }
    }
}
