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
        private MinMaxCurve startSpeed = new MinMaxCurve(5f);
        private MinMaxGradient startColor = new MinMaxGradient(Color.white);
        private bool emissionEnabled = true;
        private MinMaxCurve rateOverTime = new MinMaxCurve(10f);
        private MinMaxCurve rateOverDistance = new MinMaxCurve(0f);
        private bool velocityEnabled;
        private MinMaxCurve velocityX = new MinMaxCurve(0f);
        private MinMaxCurve velocityY = new MinMaxCurve(0f);
        private MinMaxCurve velocityZ = new MinMaxCurve(0f);
        private bool colorEnabled;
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

        public bool isPlaying { get { Begin(); return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { Begin(); return !playing && !paused && particleCount == 0; } }
        public bool isEmitting { get { Begin(); return playing && !paused && (loop || Time.time - playStart < duration); } }
        public float time { get { Begin(); return playing ? Time.time - playStart : 0f; } }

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

        public void Pause()
        {
            paused = true;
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

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            particles.Clear();
            ForChildren(withChildren, ps => ps.Clear(false));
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
            public Vector3 velocity { get; set; }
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

            public MinMaxCurve(float min, float max)
            {
                this.min = min;
                this.max = max;
            }

            public float constant { get { return max; } set { min = value; max = value; } }
            public float constantMin { get { return min; } set { min = value; } }
            public float constantMax { get { return max; } set { max = value; } }

            public float Evaluate(float time)
            {
                return Mathf.Lerp(min, max, time);
            }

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
            public Gradient gradient { get { return g; } set { g = value; } }

            public Color Evaluate(float time)
            {
                return g != null ? g.Evaluate(time) : c;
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

        public struct MainModule
        {
            private readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public float duration { get { return ps.duration; } set { ps.duration = value; } }
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
            public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
            public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value; } }
            public MinMaxCurve startRotation { get { return ps.startRotation; } set { ps.startRotation = value; } }
            public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value; } }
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
            public MinMaxCurve rateOverTime { get { return ps.rateOverTime; } set { ps.rateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.rateOverDistance; } set { ps.rateOverDistance = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem ps;

            internal VelocityOverLifetimeModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public bool enabled { get { return ps.velocityEnabled; } set { ps.velocityEnabled = value; } }
            public MinMaxCurve x { get { return ps.velocityX; } set { ps.velocityX = value; } }
            public MinMaxCurve y { get { return ps.velocityY; } set { ps.velocityY = value; } }
            public MinMaxCurve z { get { return ps.velocityZ; } set { ps.velocityZ = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem ps;

            internal ColorOverLifetimeModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public bool enabled { get { return ps.colorEnabled; } set { ps.colorEnabled = value; } }
            public MinMaxGradient color { get { return ps.colorOverLifetimeColor; } set { ps.colorOverLifetimeColor = value; } }
        }
    }
}
