/*
 * Targeted effect that turns a particle system toward the target and emits one particle whose
 * lifetime equals the travel time, then continues with DoShoot.
 */
using UnityEngine;

namespace _Scripts.Heroes.HeroEffects
{
    public class ParticleEmitPrefab : TargettedEffectPrefab
    {
        public ParticleSystem Particles;
        
        public override void Shoot(Transform target, Vector3 toShift = default, 
            Vector3 fromshift = default)
        {
            Vector3 vectorToTarget = target.transform.position + toShift - (transform.position + fromshift);
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            // The heading in the XY plane is applied as a rotation about X, together with a fixed
            // 90-degree turn about Y.
            transform.localEulerAngles = new Vector3(-angle, 90, 0);
            var distance = Vector3.Distance(transform.position + fromshift, target.transform.position + toShift);
            // Travel time is 0.001 seconds per world unit of shifted distance; 500 units gives 0.5
            // seconds.
            reachTime = 0.001f * distance;
            var main = Particles.main;
            main.startLifetime = reachTime;
            Particles.Emit(1);
            DoShoot(target, toShift);
        }
    }
}
