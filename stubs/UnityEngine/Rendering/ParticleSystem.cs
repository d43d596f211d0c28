// Stand-in for UnityEngine's ParticleSystem: play state and the module settings the game sets; no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        Color m_StartColor = Color.white;
        float m_RateOverTime = 10f;
        Vector3 m_ShapePosition;
        bool m_Playing = true, m_Paused; // plays on awake

        public bool isPlaying => m_Playing && !m_Paused;
        /// <summary>
        /// Play and Pause act on this system alone here, whereas Unity's take a withChildren
        /// argument, true by default, and also act on child particle systems.
        /// </summary>
        public void Play() { m_Playing = true; m_Paused = false; }
        public void Pause() { if (m_Playing) m_Paused = true; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        // The modules are views onto the system, as in the engine: setting a field changes the system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get => ps.m_StartColor; set => ps.m_StartColor = value.color; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve rateOverTime { get => ps.m_RateOverTime; set => ps.m_RateOverTime = value.constant; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public Vector3 position { get => ps.m_ShapePosition; set => ps.m_ShapePosition = value; }
        }
    }
}
