using System;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.Heroes.HeroEffects
{
    /// <summary>
    /// An effect sent from its position to a target (projectile, lightning, particle). It reaches
    /// the target after reachTime, raises OnReachTarget there and lives Lenght seconds more. Callers
    /// wait until it has reached the target (WaitTime). Instances made for one shot are destroyed
    /// when they finish.
    /// </summary>
    public abstract class TargettedEffectPrefab : UnitEffectPrefab
    {
        /// <summary>
        /// Seconds to reach the target; set by Shoot for effects that travel.
        /// </summary>
        [SerializeField]
        protected float reachTime;

        public Action OnReachTarget;

        public override float WaitTime => reachTime + base.WaitTime;

        /// <summary>
        /// Sends the effect to the target; toShift and fromshift offset the end and start points.
        /// </summary>
        public virtual void Shoot(Transform target, Vector3 toShift = default, Vector3 fromshift = default)
        {
            DoShoot(target, toShift);
        }

        /// <summary>
        /// Lives until it has reached the target and played its length.
        /// </summary>
        protected void SetAliveTime(Transform target)
        {
            liveTime = Lenght + reachTime;
        }

        /// <summary>
        /// Raises OnReachTarget after reachTime and lives Lenght seconds beyond that.
        /// </summary>
        protected void DoShoot(Transform target, Vector3 shift)
        {
            SetAliveTime(target);
            DOTween.Sequence().AppendInterval(reachTime).AppendCallback(() => OnReachTarget?.Invoke());
        }

        public override void Reset()
        {
            base.Reset();
            OnReachTarget = null;
        }

        public override void Finish()
        {
            Destroy(gameObject);
        }
    }
}
