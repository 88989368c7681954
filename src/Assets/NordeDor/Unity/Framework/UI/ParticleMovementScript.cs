/*
 * Jolts a particle system by alternating its velocity over lifetime between the axes. Every
 * _AnimationTime seconds, one axis gets a random speed of random sign drawn from _Range and the
 * other is set to zero. UpdateInEditor's Update2 drives it. PrefabPaths groups prefab path string
 * constants.
 */
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Utilities;
using UnityEngine;

namespace Assets.NordeDor.Unity.Framework.UI
{
    public class ParticleMovementScript : UpdateInEditor
    {
        public float _AnimationTime;
        public Vector2 _Range;
        float m_time;
        public ParticleSystem _Particles;
        /// <summary>
        /// Unity's particle modules are structs that write through to the system, so assigning to
        /// this stored copy changes the live particles.
        /// </summary>
        ParticleSystem.VelocityOverLifetimeModule m_velocityModule;

        private void Awake()
        {
            _Particles = GetComponent<ParticleSystem>();
            m_velocityModule = _Particles.velocityOverLifetime;
        }

        private void OnValidate()
        {
            _Particles = GetComponent<ParticleSystem>();
            m_velocityModule = _Particles.velocityOverLifetime;
        }

        bool _move;
        protected override void Update2()
        {
            // Re-fetches the system and module whenever the reference is missing.
            if (_Particles == null)
            {
                OnValidate();
            }

            if (m_time < _AnimationTime)
            {
                m_time += Time.deltaTime;
            }
            else
            {
                // The frame that passes _AnimationTime resets the timer and swaps axes, and _move
                // flips so successive swaps alternate between vertical and horizontal.
                m_time = 0;

                if (_move)
                {
                    m_velocityModule.x = new ParticleSystem.MinMaxCurve(0);
                    m_velocityModule.y = new ParticleSystem.MinMaxCurve(GetVelocity());
                }
                else
                {
                    m_velocityModule.x = new ParticleSystem.MinMaxCurve(GetVelocity());
                    m_velocityModule.y = new ParticleSystem.MinMaxCurve(0);
                }

                _move = !_move;
            }
        }

        private int GetVelocity()
        {
            // Random.value > 0.5 picks the sign with about even odds; the magnitude comes from
            // Random.Range between the two _Range components.
            return (Random.value > 0.5 ? -1 : 1) * Random.Range(_Range.X(), _Range.Y());
        }
    }

    public class PrefabPaths
    {
        public const string ParticlesLeft = "Prefabs/ParticlesLeft";
        public const string ParticlesRight = "Prefabs/ParticlesRight";
        public const string CirclingPathParticles = "Prefabs/CirclingPathParticles";
        public const string PointsPathParticles = "Prefabs/PointsPathParticles";
        public const string StarsParticles = "Prefabs/StarsEfect";

        public const string PoolablePointGraphic = "Prefabs/PoolablePointGraphic";
        public const string PoolableStageGraphic = "Prefabs/PoolableStageGraphic";

        public const string PoolableAnswerTrailParticles = "Prefabs/Particle_AnswerTrail";
    }
}
