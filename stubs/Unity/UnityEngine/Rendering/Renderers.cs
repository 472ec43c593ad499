// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer, LineRenderer and ParticleSystem (state only, nothing is drawn).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                m_Sprite = value;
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

    /// <summary>No particles: Play and Stop do nothing; main.simulationSpeed is kept.</summary>
    public sealed class ParticleSystem : Component
    {
        internal float m_SimulationSpeed = 1f;

        public MainModule main => new MainModule(this);

        /// <summary>
        /// Play and Stop do nothing in this stub; Unity's Play starts the system emitting and Stop
        /// halts it.
        /// </summary>
        public void Play() { }

        public void Stop() { }

        public struct MainModule
        {
            private readonly ParticleSystem m_Owner;
            internal MainModule(ParticleSystem owner) { m_Owner = owner; }
            public float simulationSpeed { get => m_Owner.m_SimulationSpeed; set => m_Owner.m_SimulationSpeed = value; }
        }
    }
}
