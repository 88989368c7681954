/*
 * Unit animation contract. It sets up a RuntimeAnimatorController, replaces clips by name, and
 * sets attacking, defending, flipping and moving states. It also exposes hit, attack and flip
 * timings and can reset the animator.
 */
using UnityEngine;
using UnityEngine.Events;

namespace _Scripts.Units
{
    public interface IUnitAnimator
    {
        void Initialize(RuntimeAnimatorController animator);
        void SetOrienationFlip(bool orienattionFlip);
        void SetRandomSeed();
        void OvverideClip(string clipName, AnimationClip clip);
        /// <summary>
        /// These three getters return floats, suited to timing with AttackAnimationTime values.
        /// </summary>
        float GetHitTime();
        float GetAttackLenght();
        float GetFlippingLenght();
        /// <summary>
        /// speed defaults to 1 here and in the other state setters.
        /// </summary>
        void SetAttacking(bool attacking, float speed = 1);
        void SetDefending(bool defending, float speed = 1);
        void SetFlipped(bool flip, float speed = 1);
        bool IsFlipped();
        void Reset();
        void SetMoving(bool moving, float speed = 1);
    }
}
