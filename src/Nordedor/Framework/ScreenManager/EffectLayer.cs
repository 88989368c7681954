/*
 * Spawns particle effect prefabs through LoadResourcesCache and parents each one under the object
 * tagged "MainCanvas" at unit scale. Awake publishes the component as the static Instance and
 * keeps it alive across scene loads, so callers reach the effects through EffectLayer.Instance.
 * ParticleChanceScreen places a left and a right emitter at the horizontal edges using
 * ScreenSettings.ScreenWidth, while the other three methods hand the spawned effect back to the
 * caller to drive.
 */
using Nordedor.Framework.Core.Cashe;
using Nordedor.Framework.Core.Settings;
using UnityEngine;
using Assets.NordeDor.Unity.Framework.UI.ParticleEffects;

namespace Nordedor.Framework.ScreenManager
{
    public class EffectLayer : MonoBehaviour
    {
        /// <summary>
        /// Assigned in every Awake, so it points at the most recently awoken EffectLayer.
        /// </summary>
        public static EffectLayer Instance;
        public ScreenSettings ScreenSettings;
        public bool Enabled;

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }

        public ParticleSystem ParticleChanceScreen() {
            // Only this method checks Enabled; the other effect methods spawn regardless of it.
            if (Enabled == false) return null;

            GameObject canvas = GameObject.FindGameObjectWithTag("MainCanvas");

            ParticleSystem leftPart = LoadResourcesCache.Instance.LoadAndInit<ParticleSystem>("Prefabs/ParticlesLeft");

            // Unity's bool conversion is false for a null or destroyed object, so a failed load
            // just skips placement.
            if (leftPart) {
                leftPart.transform.SetParent(canvas.transform);
                leftPart.transform.localScale = Vector3.one;
                // Local coordinates are relative to the canvas centre, so a ScreenWidth of 1080
                // puts this emitter at x = -540 and the right one at x = 540.
                leftPart.transform.localPosition = new Vector3(-(ScreenSettings.ScreenWidth/2), 0);
            }

            ParticleSystem rightPart = LoadResourcesCache.Instance.LoadAndInit<ParticleSystem>("Prefabs/ParticlesRight");

            if (rightPart)
            {
                rightPart.transform.SetParent(canvas.transform);
                rightPart.transform.localScale = Vector3.one;
                rightPart.transform.localPosition = new Vector3((ScreenSettings.ScreenWidth / 2),0);
            }

            return null;
        }

        public ParticlesTrailEffectScript CirclingPathParticles()
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("MainCanvas");
            ParticlesTrailEffectScript particle = LoadResourcesCache.Instance.LoadAndInit<ParticlesTrailEffectScript>("Prefabs/CirclingPathParticles");

            // SetParent keeps the world transform by default and adjusts local scale to do so,
            // which is why the scale is reset to one right after.
            particle.transform.SetParent(canvas.transform);
            particle.transform.localScale = Vector3.one;

            return particle;
        }

        public ParticlesTrailEffectScript PointsMovePathParticles()
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("MainCanvas");
            ParticlesTrailEffectScript particle = LoadResourcesCache.Instance.LoadAndInit<ParticlesTrailEffectScript>("Prefabs/PointsPathParticles");

            particle.transform.SetParent(canvas.transform);
            particle.transform.localScale = Vector3.one;

            return particle;
        }

        public ParticleSystem StarsParticleEffect()
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("MainCanvas");
            ParticleSystem particle = LoadResourcesCache.Instance.LoadAndInit<ParticleSystem>("Prefabs/StarsEfect");

            particle.transform.SetParent(canvas.transform);
            particle.transform.localScale = Vector3.one;

            return particle;
        }
    }
}
