// Stand-in for UnityEngine's ParticleSystem (+ its modules, MinMaxCurve/MinMaxGradient, ParticleSystemRenderer): play state and module values kept, no particles.
namespace UnityEngine
{
    /// <summary>
    /// Play and Stop only set a flag on this system and, by default, on every ParticleSystem below
    /// it. Nothing counts down duration, so a played system stays isPlaying until Stop or Simulate,
    /// whereas Unity's non-looping systems stop on their own.
    /// </summary>
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public MinMaxGradient mainStartColor = new MinMaxGradient(Color.white);
        public bool emissionEnabled = true;
        public MinMaxCurve emissionRateOverTime = new MinMaxCurve(10f);
        public MinMaxGradient colorOverLifetimeColor = new MinMaxGradient(Color.white);
        [System.NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public Color startColor
        {
            get { return mainStartColor.color; }
            set { mainStartColor = value; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return new ColorOverLifetimeModule(this); }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
                ps.playing = true;
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            // stopBehavior is ignored here, where Unity's StopEmittingAndClear also removes live
            // particles.
            foreach (ParticleSystem ps in Family(withChildren))
                ps.playing = false;
        }

        // There are no live particles to remove.
        public void Clear()
        {
        }

        // Fast-forwards (no particles to advance) and leaves the system paused, as Unity does.
        public void Simulate(float t)
        {
            playing = false;
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public MinMaxGradient startColor
            {
                get { return ps.mainStartColor; }
                set { ps.mainStartColor = value; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;

            internal EmissionModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public bool enabled
            {
                get { return ps.emissionEnabled; }
                set { ps.emissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime
            {
                get { return ps.emissionRateOverTime; }
                set { ps.emissionRateOverTime = value; }
            }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps;

            internal ColorOverLifetimeModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public MinMaxGradient color
            {
                get { return ps.colorOverLifetimeColor; }
                set { ps.colorOverLifetimeColor = value; }
            }
        }

        [System.Serializable]
        public struct MinMaxCurve
        {
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMax = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        [System.Serializable]
        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;

            public MinMaxGradient(Color color)
            {
                this.color = color;
                gradient = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                color = Color.white;
                this.gradient = gradient;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }

            public static implicit operator MinMaxGradient(Gradient gradient)
            {
                return new MinMaxGradient(gradient);
            }
        }
    }
}
