/*
 * Destroys its GameObject on the first frame the ParticleSystem found at Start is no longer alive.
 * If the object has no ParticleSystem, it does nothing.
 */
using UnityEngine;


namespace Nordedor.Framework.Core.Particles
{
    /// <summary>
    /// Automatically destroy particle system when not alive.
    /// </summary>
    public class ParticleSystemAutoDestroy : MonoBehaviour
    {

        private ParticleSystem ps;

        public void Start()
        {
            ps = GetComponent<ParticleSystem>();
        }

        public void Update()
        {
            if (ps && !ps.IsAlive())
            {
                Object.Destroy(gameObject);
            }
        }
    }

}
