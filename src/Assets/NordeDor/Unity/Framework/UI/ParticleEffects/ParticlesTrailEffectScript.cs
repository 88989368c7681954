/*
 * Drives a trail built from four particle systems. Play and Stop start or stop all four and also
 * set emission on the base and noise trails. The setters return this for chaining and mostly
 * change the main module of the base or glow system.
 */
namespace Assets.NordeDor.Unity.Framework.UI.ParticleEffects {
    using global::Nordedor.Framework.Core.Particles;
    using global::Nordedor.Framework.Core.Logging;
    using UnityEngine;

    public class ParticlesTrailEffectScript : MonoBehaviour {
        public ParticleSystem _BaseTrailParticles;
        public ParticleSystem _GlowParticles;
        public ParticleSystem _NoiseTrailParticles;
        public ParticleSystem _ShardsParticles;

        public void Play () {
            _BaseTrailParticles.Play ();
            _GlowParticles.Play ();
            _NoiseTrailParticles.Play ();
            _ShardsParticles.Play ();
            // Particle system modules write through to their system, so setting enabled on the
            // local copy takes effect.
            var _BaseTrailParticlesEmition = _BaseTrailParticles.emission;
            _BaseTrailParticlesEmition.enabled = true;
            var _NoiseTrailParticlesEmition = _NoiseTrailParticles.emission;
            _NoiseTrailParticlesEmition.enabled = true;
        }

        public void Stop () {
            _BaseTrailParticles.Stop ();
            _GlowParticles.Stop ();
            _NoiseTrailParticles.Stop ();
            _ShardsParticles.Stop ();
            var _BaseTrailParticlesEmition = _BaseTrailParticles.emission;
            _BaseTrailParticlesEmition.enabled = false;
            var _NoiseTrailParticlesEmition = _NoiseTrailParticles.emission;
            _NoiseTrailParticlesEmition.enabled = false;
        }

        /// <summary>
        /// Changes only the base trail's start colour, so only particles emitted afterwards take
        /// it.
        /// </summary>
        public ParticlesTrailEffectScript SetColor (Color color) {
            var main = _BaseTrailParticles.main;
            main.startColor = new ParticleSystem.MinMaxGradient ( color);
            return this;
        }

        /// <summary>
        /// Needs a ParticleSystemAdvanced on the glow object; Refresh is called after the texture
        /// is replaced.
        /// </summary>
        public ParticlesTrailEffectScript SetSprite (Sprite image) {
            ParticleSystemAdvanced emmiter = _GlowParticles.GetComponent<ParticleSystemAdvanced> (); 
            emmiter._Texture = image.texture;
            emmiter.Refresh ();
            return this;
        }

        /// <summary>
        /// The angle from down to the direction (0 to 180) gets its sign from whether their cross
        /// product points along transform.forward, and is then shifted by 180 modulo 360. With
        /// forward (0,0,1) and direction right, the cross product is (0,0,1), the sign is +1, and
        /// 90 becomes 270; straight down gives 180 and straight up gives 0.
        /// </summary>
        public ParticlesTrailEffectScript SetLookingDirection (Vector3 direction) {
            float angle = Vector3.Angle ( Vector3.down, direction.normalized);
            float sign = Mathf.Sign (Vector3.Dot (transform.forward, Vector3.Cross (Vector3.down, direction.normalized)));
            float finalAngle = ((sign * angle) + 180) % 360;
            var main = _GlowParticles.main;
            Log.Debug ( finalAngle);
            // startRotation takes radians, while Particle.rotation below takes degrees, so only
            // this value is converted.
            main.startRotation = new ParticleSystem.MinMaxCurve ( finalAngle * Mathf.Deg2Rad);
            // The live glow particles are read, turned and written back so they rotate immediately
            // rather than only the new ones.
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[_GlowParticles.particleCount];
            _GlowParticles.GetParticles (particles);
            for (int i = 0; i < _GlowParticles.particleCount; i++) {
                particles[i].rotation = finalAngle;
            }
            _GlowParticles.SetParticles (particles, particles.Length);
            return this;
        }

        /// <summary>
        /// Sets a constant start lifetime in seconds for the base trail; a longer lifetime leaves a
        /// longer trail.
        /// </summary>
        public ParticlesTrailEffectScript AdjustLenght (float lenght) {
            var main = _BaseTrailParticles.main;
            main.startLifetime = new ParticleSystem.MinMaxCurve (lenght);
            return this;
        }

        /// <summary>
        /// The value becomes the constant start size of the base trail particles.
        /// </summary>
        public ParticlesTrailEffectScript AdjustSize (float lenght) {
            var main = _BaseTrailParticles.main;
            main.startSize = new ParticleSystem.MinMaxCurve (lenght);
            return this;
        }

        /// <summary>
        /// Sets how many noise particles are emitted per unit of distance moved.
        /// </summary>
        public ParticlesTrailEffectScript NoiseTrailEmmision (int emmision) {
            var emmiterEmision = _NoiseTrailParticles.emission;
            emmiterEmision.rateOverDistance = new ParticleSystem.MinMaxCurve (emmision);
            return this;
        }

        /// <summary>
        /// Only starts or stops the system; the emission enabled flag that Play and Stop set is
        /// left as it is, and the same holds for the next two methods.
        /// </summary>
        public ParticlesTrailEffectScript EnableNoiseTrail (bool enabled) {
            if (enabled == true) {
                _NoiseTrailParticles.Play ();
            } else {
                _NoiseTrailParticles.Stop ();
            }
            return this;
        }

        public ParticlesTrailEffectScript EnableBaseTrail (bool enabled) {
            if (enabled == true) {
                _BaseTrailParticles.Play ();
            } else {
                _BaseTrailParticles.Stop ();
            }
            return this;
        }

        public ParticlesTrailEffectScript EnableShards (bool enabled) {
            if (enabled == true) {
                _ShardsParticles.Play ();
            } else {
                _ShardsParticles.Stop ();
            }
            return this;
        }

        /// <summary>
        /// Gives all four renderers the same sorting order.
        /// </summary>
        public ParticlesTrailEffectScript SetRenderOrder ( int order) {
            _NoiseTrailParticles.GetComponent<Renderer> ().sortingOrder = order;
            _BaseTrailParticles.GetComponent<Renderer> ().sortingOrder = order;
            _GlowParticles.GetComponent<Renderer> ().sortingOrder = order;
            _ShardsParticles.GetComponent<Renderer> ().sortingOrder = order;
            return this;
        }
    }
}
