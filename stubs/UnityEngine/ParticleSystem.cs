// Stand-in for the Unity engine: ParticleSystem (play state and emission settings; no particles simulated)
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;
        }

        // Writes through to its system, as the engine's module does.
        public struct EmissionModule
        {
            private ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }

            public MinMaxCurve rate
            {
                get { return system.emissionRate; }
                set { system.emissionRate = value; }
            }
        }

        // Systems play on awake; a copy starts afresh.
        [System.NonSerialized]
        private bool playing = true;
        [System.NonSerialized]
        private bool paused;
        public bool emissionEnabled = true;
        public MinMaxCurve emissionRate = new MinMaxCurve { constantMin = 10f, constantMax = 10f };
        public int particleCount;

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isPaused
        {
            get { return paused; }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public bool enableEmission
        {
            get { return emissionEnabled; }
            set { emissionEnabled = value; }
        }

        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            if (playing)
            {
                playing = false;
                paused = true;
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Emit(int count)
        {
            particleCount += count;
        }

        // Leaves the system paused, as the engine does; restart clears the particles.
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart)
            {
                particleCount = 0;
            }
            playing = false;
            paused = true;
        }
    }

    // The renderer a particle system's object carries (GetComponent<Renderer>() on it).
    public class ParticleSystemRenderer : Renderer
    {
    }
}
