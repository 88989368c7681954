/*
 * Moves an effect whose child objects are switched on and off. SetStart turns the children off,
 * moves the effect and turns them back on, so the effect restarts at the new point. Move turns the
 * move emitter so it points back toward the previous position before jumping to the target.
 * FinishMove emits a burst of 50 particles.
 */
namespace Assets.NordeDor.Unity.Framework.UI.ParticleEffects {
    using UnityEngine;
    using global::Nordedor.Framework.Core.Logging;
    using global::Nordedor.Framework.Core.Extensions;

    public class ParticlesLinesEffectScript : MonoBehaviour {

        public ParticleSystem _FinisihnParticles;
        public ParticleSystem _MoveStarEminsionParticles;

        public void SetStart (Vector3 position) {
            // Deactivating first makes the children come back on at the new position.
            Deactivate ();
            if ( transform.position != position) {
                transform.position = position;
                Log.Debug ("Starting Particles position" + position);
            }
            Activate();
        }

        public void SetPosition ( Vector3 position) {
            transform.position = position;
            Log.Debug ("Setting Particles position" + position);
        }

        public void Move (Vector3 position) {
            Activate();
            Vector3 direction = (position - transform.position).normalized;
            _MoveStarEminsionParticles.transform.rotation = Quaternion.LookRotation ( direction);
            // After LookRotation toward the target, the extra 180 degrees about X reverses the
            // forward axis, so the emitter points away from the target.
            _MoveStarEminsionParticles.transform.localEulerAngles += new Vector3 (180, 0,0);           
            transform.position = position;
        }

        public void FinishMove () {
            _FinisihnParticles.Emit (50);
        }

        public void Activate () {
            foreach (Transform child in transform) {
                child.gameObject.Activate ();
            }
        }
        public void Deactivate () {
            foreach (Transform child in transform) {
                child.gameObject.Deactivate ();
            }
        }
    }
}
