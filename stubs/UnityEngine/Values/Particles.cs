// Stand-in for Unity's ParticleSystem: no simulation or drawing. It keeps its settings (the modules are
// handles onto the system, as in Unity), its play state on the game clock, and the particles Emit makes,
// each living startLifetime seconds.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private float duration = 5f;
        private bool loop = true;
        private bool playOnAwake = true;
        private MinMaxCurve startLifetime = new MinMaxCurve(5f);
        private MinMaxCurve startSize = new MinMaxCurve(1f);
        private MinMaxCurve startRotation = new MinMaxCurve(0f);
        private MinMaxGradient startColor = new MinMaxGradient(Color.white);
        private bool emissionEnabled = true;
        private MinMaxCurve rateOverDistance = new MinMaxCurve(0f);
        /// <summary>
        /// Velocity, colour over lifetime and rate over distance are only stored here, and nothing
        /// reads them, so particles never move or change colour. Unity applies these modules as it
        /// simulates.
        /// </summary>
        private MinMaxCurve velocityX = new MinMaxCurve(0f);
        private MinMaxCurve velocityY = new MinMaxCurve(0f);
        private MinMaxGradient colorOverLifetimeColor = new MinMaxGradient(Color.white);

        private bool started;
        private bool playing;
        private bool paused;
        private float playStart;
        private List<Particle> particles = new List<Particle>();

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        /// <summary>
        /// Only the play state and duration decide this. Unlike Unity, no particles are spawned
        /// while emitting, so Emit is the only thing that adds them.
        /// </summary>
        public bool isEmitting { get { Begin(); return playing && !paused && (loop || Time.time - playStart < duration); } }

        public int particleCount
        {
            get
            {
                Prune();
                return particles.Count;
            }
        }

        // A system that plays on awake counts as playing from the first time it is looked at.
        private void Begin()
        {
            if (!started)
            {
                started = true;
                if (playOnAwake)
                {
                    playing = true;
                    playStart = Time.time;
                }
            }
        }

        private void Prune()
        {
            particles.RemoveAll(p => p.birth + p.startLifetime <= Time.time);
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            started = true;
            if (!playing)
            {
                playStart = Time.time;
            }
            playing = true;
            paused = false;
            ForChildren(withChildren, ps => ps.Play(false));
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            started = true;
            playing = false;
            paused = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
            {
                particles.Clear();
            }
            ForChildren(withChildren, ps => ps.Stop(false, stopBehavior));
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            if (isEmitting || particleCount > 0)
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (ps != this && ps.IsAlive(false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each particle takes the constant start values and stays at the emit position. Unlike
        /// Unity, there is no random range and no maxParticles cap, so every requested particle is
        /// kept.
        /// </summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Particle p = new Particle();
                p.position = transform.position;
                p.startSize = startSize.constant;
                p.rotation = startRotation.constant * Mathf.Rad2Deg;
                p.startColor = startColor.color;
                p.startLifetime = startLifetime.constant;
                p.remainingLifetime = startLifetime.constant;
                p.birth = Time.time;
                particles.Add(p);
            }
        }

        public int GetParticles(Particle[] output)
        {
            Prune();
            int n = System.Math.Min(output.Length, particles.Count);
            for (int i = 0; i < n; i++)
            {
                Particle p = particles[i];
                p.remainingLifetime = p.birth + p.startLifetime - Time.time;
                output[i] = p;
            }
            return n;
        }

        public void SetParticles(Particle[] input, int size)
        {
            particles.Clear();
            for (int i = 0; i < size && i < input.Length; i++)
            {
                Particle p = input[i];
                if (p.remainingLifetime > 0f)
                {
                    p.birth = Time.time - (p.startLifetime - p.remainingLifetime);
                    particles.Add(p);
                }
            }
        }

        private void ForChildren(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                return;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (ps != this)
                {
                    action(ps);
                }
            }
        }

        public struct Particle
        {
            internal float birth;

            public Vector3 position { get; set; }
            public float rotation { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MinMaxCurve
        {
            private float min;
            private float max;

            public MinMaxCurve(float constant)
            {
                min = constant;
                max = constant;
            }

            public float constant { get { return max; } set { min = value; max = value; } }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            private Color c;
            private Gradient g;

            public MinMaxGradient(Color color)
            {
                c = color;
                g = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                c = Color.white;
                g = gradient;
            }

            public Color color { get { return c; } set { c = value; } }

            public static implicit operator MinMaxGradient(Gradient gradient)
            {
                return new MinMaxGradient(gradient);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
            public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value; } }
            public MinMaxCurve startRotation { get { return ps.startRotation; } set { ps.startRotation = value; } }
            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem ps;

            internal EmissionModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.rateOverDistance; } set { ps.rateOverDistance = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem ps;

            internal VelocityOverLifetimeModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public MinMaxCurve x { get { return ps.velocityX; } set { ps.velocityX = value; } }
            public MinMaxCurve y { get { return ps.velocityY; } set { ps.velocityY = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem ps;

            internal ColorOverLifetimeModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public MinMaxGradient color { get { return ps.colorOverLifetimeColor; } set { ps.colorOverLifetimeColor = value; } }
        }
    }
}
