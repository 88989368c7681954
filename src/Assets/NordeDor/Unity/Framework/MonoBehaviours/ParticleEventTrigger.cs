/*
 * Compares the particle count each frame with the previous frame and fires every birth callback
 * when the count rose, or every death callback when it fell.
 */
namespace Assets.NordeDor.Unity.Framework.MonoBehaviours {
   using System.Linq;
   using UnityEngine;
   using UnityEngine.UI;
   using UnityEngine.EventSystems;

   using global::NordeDor.Framework.Callbacks;

    public class ParticleEventTrigger : MonoBehaviour {

        [Header ("Use only objects with ICallbackReciever component")]
        public GameObject[] _OnBirthCallbacks;
        [Header ("Use only objects with ICallbackReciever component")]
        public GameObject[] _OnDeathCallbacks;

        /// <summary>
        /// Count from the previous frame; it starts at 0, so the first frame with any particles
        /// fires the birth callbacks.
        /// </summary>
        private int m_numberOfParticles;
        private ParticleSystem m_particleSystem;
        
        void Start () {
           m_particleSystem = transform.GetComponent<ParticleSystem> ();
        }

        /// <summary>
        /// Only the net change counts: births and deaths that cancel out in one frame fire nothing,
        /// and each callback fires at most once per frame however many particles changed.
        /// </summary>
        void Update () {
            int currNumberOfParticles = m_particleSystem.particleCount;
            if (currNumberOfParticles < m_numberOfParticles) {
                if ( _OnDeathCallbacks.Length > 0) {
                    _OnDeathCallbacks.ToList ().ForEach ( x => {
                        // Every entry must carry an ICallbackReciever, because the GetComponent
                        // result is used without a null check.
                        x.GetComponent<ICallbackReciever>().Callback ();
                    });
                }
            }
            if ( currNumberOfParticles > m_numberOfParticles ) {
                if ( _OnBirthCallbacks.Length > 0) {
                    _OnBirthCallbacks.ToList ().ForEach ( x => {
                        x.GetComponent<ICallbackReciever>().Callback ();
                    });
                }                
            }
            m_numberOfParticles = currNumberOfParticles;
        }
    }
    
}
