/*
 * Targeted effect that draws a lightning bolt from this object to the target, using the shift
 * vectors as the bolt's start and end positions. After reachTime it hides the bolt, moves itself
 * to the target and reports arrival.
 */
using DigitalRuby.LightningBolt;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using DG.Tweening;

namespace _Scripts.Heroes.HeroEffects
{
    public class LighningEffectPrefab : TargettedEffectPrefab {
        public LightningBoltScript Lighnting;
     

        public override void Shoot(Transform target, Vector3 toShift = default, Vector3 fromshift = default)
        {
            // Runs before the sequence is built, so any reachTime it sets is used as the delay
            // below.
            SetAliveTime(target);
            Lighnting.StartObject = gameObject;
            Lighnting.StartPosition = fromshift;
            Lighnting.EndObject = target.gameObject;
            Lighnting.EndPosition = toShift;
            Lighnting.gameObject.Activate();
            // The callback fires once after the interval and invokes OnReachTarget only when a
            // handler is attached.
            DOTween.Sequence().AppendInterval(reachTime).AppendCallback(() => {
                Lighnting.gameObject.Deactivate();
                transform.position = target.position;
                OnReachTarget?.Invoke();
                }
           
            );
        }
    }
}
