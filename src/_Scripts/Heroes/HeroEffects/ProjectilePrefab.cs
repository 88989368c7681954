/*
 * Pooled projectile that flies in a straight line to a target while optional child parts swing
 * along their local Y axis, then reports arrival. Shoot works in world space and LocalShoot in
 * local space. Each turns toward the target, sets reachTime to distance times Speed and liveTime
 * to Lenght plus that, and runs a DOTween sequence. On completion the sequence snaps to the
 * target, invokes OnReachTarget and sets ReachTrigered. Reset calls ActiveObjectsToggler.Toggle
 * only after such an arrival, and Finish or disabling hands the object back to the shared
 * PrefabPool.
 */
using System.Collections.Generic;
using DG.Tweening;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;

namespace _Scripts.Heroes.HeroEffects
{
    public class ProjectilePrefab : TargettedEffectPrefab
    {
        /// <summary>
        /// Seconds per unit of distance, not units per second, so larger values slow the flight;
        /// distance 300 at 0.001 gives 0.3 seconds.
        /// </summary>
        public float Speed = 0.001f;
        public List<Transform> OffsetParts;
        /// <summary>
        /// Local Y displacement per unit of distance for each OffsetPart, shaped over the flight by
        /// OffsetAnimationCurve.
        /// </summary>
        public float Offset;
        public AnimationCurve OffsetAnimationCurve;
        public bool OrientationBased;
        /// <summary>
        /// Set on arrival and cleared in Reset, so Toggle runs at most once per flight.
        /// </summary>
        private  bool ReachTrigered;
        public override void Finish()
        {
            // Releases to the pool only while the GameObject still exists, since Unity's null
            // check treats destroyed objects as null.
            if (gameObject != null)
            {
                PrefabPool<ProjectilePrefab>.Instance.Release(this);
            }
        }

        protected override void WhenDisabled()
        {
            PrefabPool<ProjectilePrefab>.Instance.ReleaseInactive(this);
        }

        public void SetOrientation(UnitOrientation orientation)
        {
            if (OrientationBased)
            {
                // Multiplies the current X and Y scale by the orientation's integer value, so a
                // value of -1 flips both axes. Each call compounds on the existing scale.
                transform.localScale = new Vector3(transform.localScale.x * (int)orientation, transform.localScale.y*(int)orientation, transform.localScale.z);
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Toggles only if the projectile arrived since the last reset, and clears the flag so
            // a second Reset does nothing.
            if (ReachTrigered)
            {
                GetComponent<ActiveObjectsToggler>()?.Toggle();
                ReachTrigered = false;
            }
        }
        
        public override void Shoot(Transform target, Vector3 toShift = default, 
            Vector3 fromshift = default)
        {
            // Heading in the XY plane from the shifted start to the shifted target, applied as a
            // rotation about Z.
            Vector3 vectorToTarget = target.transform.position + toShift - (transform.position + fromshift);
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            
            transform.rotation = q;
            
            // The start shift is applied before measuring, and distance is taken to the target's
            // position without toShift.
            transform.position = transform.position + fromshift;
           
            var distance = Vector3.Distance(transform.position,target.transform.position);
            reachTime = Speed * distance;
            
            liveTime = Lenght + reachTime;
            
            var seq = DOTween.Sequence()
                .Append(transform.DOMove(target.transform.position + toShift,
                    reachTime, false).SetEase(Ease.Linear));
            
            // Each part's move joins the flight and runs for the same duration. The total local Y
            // shift is distance times Offset, so distance 10 with Offset 0.2 gives 2 units.
            foreach (var offsetPart in OffsetParts)
            {
                seq.Join(offsetPart.transform.DOBlendableLocalMoveBy(new Vector3(0,
                    distance * Offset), reachTime, false).SetEase(OffsetAnimationCurve));
            }
            seq.OnComplete(() =>
                {
                    // Snaps exactly onto the shifted target before notifying, so listeners see the
                    // final position.
                    transform.position = target.transform.position + toShift;
                    OnReachTarget?.Invoke();
                    ReachTrigered = true;
                }
            );
        }
        
        /// <summary>
        /// Same flow as Shoot but with local positions, so it only lines up when projectile and
        /// target share a parent space. The rotation is still assigned in world terms.
        /// </summary>
        public virtual void LocalShoot(Transform target, Vector3 toShift = default, 
            Vector3 fromshift = default)
        {
            Vector3 vectorToTarget = target.transform.localPosition + toShift - (transform.localPosition + fromshift);
            float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            
            transform.rotation = q;
            
            transform.localPosition = transform.localPosition + fromshift;
           
            var distance = Vector3.Distance(transform.localPosition,target.transform.localPosition);
            reachTime = Speed * distance;
            
            liveTime = Lenght + reachTime;
            
            
            var seq = DOTween.Sequence()
                .Append(transform.DOLocalMove(target.transform.localPosition + toShift,
                    reachTime, false).SetEase(Ease.Linear));
            
            foreach (var offsetPart in OffsetParts)
            {
                seq.Join(offsetPart.transform.DOBlendableLocalMoveBy(new Vector3(0,
                    distance * Offset), reachTime, false).SetEase(OffsetAnimationCurve));
            }
            seq.OnComplete(() =>
                {
                  
                    
                     transform.localPosition = target.transform.localPosition + toShift;
                    OnReachTarget?.Invoke();
                    ReachTrigered = true;
                }
            );
        }
    }
}
