/*
 * Drives a unit's Unity Animator. Initialize wraps the given controller in an
 * AnimatorOverrideController so clips can later be swapped by name. The setters write attack,
 * defend, move, flip, orientation and random-offset parameters whose names come from
 * AnimationStates and AnimationParameters. The first clip whose name contains "attack", "move" or
 * "flip", ignoring case, is cached and used for timing, with fixed fallback durations when none
 * exists. OvverideClip needs Initialize to have run, since the override controller is created
 * there.
 */
using System.Linq;
using UnityEngine;

namespace _Scripts.Units
{
    public class UnitAnimator : MonoBehaviour, IUnitAnimator
    {
        public Animator Animator;

        private RuntimeAnimatorController runtimeAnimator;

        /// <summary>
        /// Created in Initialize, and OvverideClip writes clip replacements into it.
        /// </summary>
        private AnimatorOverrideController ovverideAnimator;

        private AnimationClip DefaultAttackAnimationClip;

        private AnimationClip DefaultMoveAnimationClip;

        private AnimationClip DefaultFlipAnimationClip;

        public void Initialize(RuntimeAnimatorController animator)
        {
            Animator.runtimeAnimatorController = animator;
            // The override controller is built from the assigned controller and assigned back to
            // Animator, so clips swapped through OvverideClip are the ones played.
            this.ovverideAnimator = new AnimatorOverrideController(Animator.runtimeAnimatorController);
            Animator.runtimeAnimatorController = this.ovverideAnimator;
            // Fills the three clip caches up front from the controller's clips.
            GetAttackAnimationClip();
            GetMoveAnimationClip();
            GetFlipAnimationClip();
        }

        public void SetRandomSeed()
        {
            // Random.value lies between 0 and 1 inclusive.
            Animator.SetFloat(AnimationStates.RandomOffset.Name, Random.value);
        }

        public void SetOrienationFlip(bool orienattionFlip)
        {
            Animator.SetBool(AnimationStates.Orientation.Name, orienattionFlip);
        }

        public void OvverideClip(string clipName, AnimationClip clip)
        {
            ovverideAnimator[clipName] = clip;
        }

        public void SetAttacking(bool attacking, float speed = 1)
        {
            Animator.SetBool(AnimationStates.Attack.Name, attacking);
        }

        public float GetHitTime()
        {
            // Hit time is the time of the first animation event on the attack clip. It is 0 when
            // the clip has no events and 0.3 seconds when no attack clip exists.
            var attackClip = GetAttackAnimationClip();
            if (DefaultAttackAnimationClip != null)
            {
                var attackEvents = attackClip.events;
                if (attackEvents.Length == 0) return 0;
                return attackEvents[0].time;
            }

            return 0.3f;
        }

        public float GetAttackLenght()
        {
            var attackClip = GetAttackAnimationClip();
            // Falls back to 0.6 seconds without an attack clip.
            return attackClip != null ? attackClip.length : 0.6f;
        }

        private AnimationClip GetAttackAnimationClip()
        {
            // The search runs only while nothing is cached. A controller without such a clip is
            // rescanned on each call, while a found clip stays cached even if the controller
            // changes.
            if (DefaultAttackAnimationClip == null)
            {
                var attackClip = Animator.runtimeAnimatorController.animationClips
                    .FirstOrDefault(x => x.name.IndexOf("attack", System.StringComparison.CurrentCultureIgnoreCase) != -1);
                if (attackClip != null)
                {
                    DefaultAttackAnimationClip = attackClip;
                }

                return attackClip;
            }

            return DefaultAttackAnimationClip;
        }

        private AnimationClip GetMoveAnimationClip()
        {
            if (DefaultMoveAnimationClip == null)
            {
                var moveClip = Animator.runtimeAnimatorController.animationClips
                    .FirstOrDefault(x => x.name.IndexOf("move", System.StringComparison.CurrentCultureIgnoreCase) != -1);
                if (moveClip != null)
                {
                    DefaultMoveAnimationClip = moveClip;
                }

                return moveClip;
            }

            return DefaultMoveAnimationClip;
        }

        private AnimationClip GetFlipAnimationClip()
        {
            if (DefaultFlipAnimationClip == null)
            {
                var flipClip = Animator.runtimeAnimatorController.animationClips
                    .FirstOrDefault(x => x.name.IndexOf("flip", System.StringComparison.CurrentCultureIgnoreCase) != -1);
                if (flipClip != null)
                {
                    DefaultFlipAnimationClip = flipClip;
                }

                return flipClip;
            }

            return DefaultFlipAnimationClip;
        }

        public float GetFlippingLenght()
        {
            var flipingClip = GetFlipAnimationClip();
            return flipingClip != null ? flipingClip.length : 0.3f;
        }

        public void SetFlipped(bool flip, float speed = 1)
        {
            Animator.SetBool(AnimationStates.Flip.Name, flip);
        }

        public bool IsFlipped()
        {
            // Reads back the Flip flag last written by SetFlipped or Reset.
            return Animator.GetBool(AnimationStates.Flip.Name);
        }

        public void SetDefending(bool defending, float speed = 1)
        {
            Animator.SetBool(AnimationStates.Defend.Name, defending);
        }

        public void Reset()
        {
            // Clears the attack, defend, move and flip flags, and SetMoving(false) also puts the
            // speed parameter back to 1.
            SetAttacking(false);
            SetDefending(false);
            SetMoving(false);
            SetFlipped(false);
        }

        public void SetMoving(bool moving, float speed = 1)
        {
            if (moving && GetMoveAnimationClip() != null)
            {
                // Speed is the move clip's length divided by speed, so a 0.5 s clip at speed 2
                // gives 0.25.
                float newSpeed = GetMoveAnimationClip().length / speed;
                Animator.SetFloat(AnimationParameters.Speed.Trigger, newSpeed);
            }
            else
            {
                Animator.SetFloat(AnimationParameters.Speed.Trigger, 1);
            }

            Animator.SetBool(AnimationStates.Move.Name, moving);
        }
    }
}
