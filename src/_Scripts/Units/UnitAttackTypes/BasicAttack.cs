/*
 * Implements the default melee attack as a ScriptableObject asset. Attack checks reach, spends one
 * action point and runs AttackCourutine, which chains BeforeAttack (the player's hook),
 * AnimateAttack, target.Defend and AttackComplete in that order. AnimateAttack stores HitCallback,
 * which OnUnitHitTarget later fires once to spawn the hit effect on the target. CounterAttack
 * reuses the same chain with a result that cannot crit, and spends a defense point instead of an
 * action point. Attack positions are free cells next to the target that are also in the reachable
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Heroes.HeroEffects;
using _Scripts.UI.Prefabs;
using UnityEngine;
using DG.Tweening;
using Nordedor.Framework.Core.ObjectPooling;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/BasicAttack")]
	public class BasicAttack : UnitAttackType
    {
        /// <summary>
        /// When set, every result gets CanotRetaliate and IsAbility reports true.
        /// </summary>
        [SerializeField]
        private bool NoRetaliation;
        public AttackEffectPrefabService AttackEffectService;

        /// <summary>
        /// Set by AnimateAttack and consumed once by OnUnitHitTarget.
        /// </summary>
        protected System.Action HitCallback;

		public override bool AttackNeedsPositioning => true;

		public override bool IsAbility => NoRetaliation;

        /// <summary>
        /// Only movement state and action points are checked. CounterAttack does not call this, so
        /// a unit with zero action points can still counter.
        /// </summary>
        public override bool CanAttack(ICombatStateMachine battleGrid, IUnit myself)
		{
			if (myself.IsMoving)
				return false;

			if (myself.ActionPoints == 0)
				return false;

			return true;
		}

		public override bool IsUnitReachableForAttack(ICombatStateMachine battleGrid, IUnit myself, IUnit other,
			Cell sourceCell,
			List<Cell> reachablePaths)
		{
			// A cheap distance filter runs first: a target cell within AttackRange plus
			// MovementPoints of sourceCell, e.g. range 1 and 3 movement allows distance 4. Only
			// then are real attack positions computed.
			return other.OccupiedCells.Any(c => c.GetDistance(sourceCell) <= myself.UnitStats.AttackRange + myself.MovementPoints) &&
                    GetAttackPositions(battleGrid, myself, other, reachablePaths).Any();
		}

		/// <summary>
		/// Neighbours of every target cell are deduplicated, because multi-cell targets share
		/// neighbours. Only free cells found in reachablePaths are kept, so the result may be
		/// empty.
		/// </summary>
		public override List<Cell> GetAttackPositions(ICombatStateMachine battleGrid, IUnit myself, IUnit other,
			List<Cell> reachablePaths)
		{
			var foundCells = new List<Cell>();
			//Search all neighbours:
			var targets = other.OccupiedCells.SelectMany(x => x.GetNeighbours(battleGrid.Cells))
				.Where(x => !x.IsTaken)
				.Distinct();
			foreach (var target in targets)
			{
				//check if we can reach it:
				if (reachablePaths.Contains(target))
					foundCells.Add(target);
			}
			return foundCells;
		}

		public override bool CanAttackTargetFrom(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
			Cell fromCell)
		{
			// fromCell must be the attacker's own cell or a free cell; cells taken by other units
			// are rejected.
			return CanAttack(battleGrid, myself)
			       && IsInAttackRange(battleGrid, myself, target, fromCell)
			       && (myself.OccupiedCells.Contains(fromCell) || !fromCell.IsTaken);
		}

		protected override bool IsInAttackRange(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
			Cell fromCell)
		{
			// Distance is measured to the nearest of the target's occupied cells.
			return target.OccupiedCells.Any(x => x.GetDistance(fromCell) <= myself.UnitStats.AttackRange);
		}

		public override IEnumerator CounterAttack(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
		{
			// Range is checked from FrontCell only; out of range, the counter does nothing.
			if(IsInAttackRange(battleGrid, myself, target, myself.FrontCell)) {
                myself.MarkAsAttacking(target.Instance);
                // noCritical is true, so counters never crit.
                var result = GetAttackResult(battleGrid, myself, target, true);
                myself.DefensePoints -= 1;
                result.IsCounter = true;
                yield return AttackCourutine(battleGrid, myself, target, result);
            }
		}

		public override AttackResult GetAttackResult(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
			bool noCritical = false)
		{
			var myPlayer = battleGrid.GetPlayer(myself.PlayerNumber);
			var result =  BattleCalculations.CalculateAttack(myself, target, myPlayer, GetDamageModifier(battleGrid, myself, target), noCritical);
            // Set after the calculation, so it overrides whatever CalculateAttack put there.
            result.CanotRetaliate = NoRetaliation;
            return result;
		}

		public override AttackPrewiev GetAttackPrewiev(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
		{
			var myPlayer = battleGrid.GetPlayer(myself.PlayerNumber);
			var result =  BattleCalculations.CalculateAttackPreview(myself, target, myPlayer, GetDamageModifier(battleGrid, myself, target));
			// The preview icon comes from the unit type, not from this attack's Icon.
			result.AttackIcon = myself.UnitType.Icon;
			return result;
		}

		public override float GetDamageModifier(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
		{
			// Neutral multiplier; subclasses override it to scale damage.
			return 1.0f;
		}

		public override IEnumerator Attack(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
		{
			// If no occupied cell qualifies, the coroutine ends without spending anything.
			if (myself.OccupiedCells.Any(x => CanAttackTargetFrom(battleGrid, myself, target, x)))
			{
				myself.MarkAsAttacking(target.Instance);
                myself.ActionPoints--;
                var res = GetAttackResult(battleGrid, myself, target);
                // The attack runs on the attacker's own MonoBehaviour.
                yield return myself.Instance.StartCoroutine(AttackCourutine(battleGrid, myself, target, res));
            }
		}

		public override void Target(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
		{
			GetAttackPrewiev(battleGrid, myself, target);
            target.OnUnitWasTargetted(myself);
		}


		public override IEnumerator AttackCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
		    AttackResult result)
		{
            yield return BeforeAttack(battleGrid, myself, target, result);
            // willCounter is true while the target still has DefensePoints. It lengthens the
            // turn-back delay so the counter plays while both units still face each other.
            yield return AnimateAttack(myself, target, target.DefensePoints > 0);
            yield return target.Defend(myself, result);
            yield return AttackComplete(battleGrid, myself, target, result);
		}

        protected IEnumerator BeforeAttack(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
		    AttackResult result)
		{
			var myPlayer = battleGrid.GetPlayer(myself.PlayerNumber);
			yield return myPlayer.OnUnitAttack(battleGrid, myself, target, result);
		}

        //When Unit Prepares For His Next Action
        protected IEnumerator AttackComplete(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
		    AttackResult result)
		{
			//Unexpectetd results (custom attack etc)
			if (!CanAttack(battleGrid, myself) && !result.IsCounter)
			{
				// Ends the turn only after the unit's own attack, once it can no longer attack;
				// counters never finish the defender's turn.
				myself.OnUnitFinished();
			}
			yield return 0;
		}
        

        protected IEnumerator AnimateAttack(IUnit myself, IUnit other, bool willCounter = false)
        {
            // Spawning the effect waits until the animation reports the hit through
            // OnUnitHitTarget.
            HitCallback = () => {CreateAttackEffect(myself, other); };

            var animationTime = AttackAnimation(myself, other, willCounter);
            // Waits only until the hit moment, so the move back and the flip back keep playing
            // while Defend runs.
            yield return new WaitForSeconds(animationTime.HitTime);
        }
        
        void CreateAttackEffect(IUnit myself, IUnit other)
        {
            // The prefab is picked by the attacker's template and placed under the target's
            // graphic root.
            var effect = PrefabPool<UnitEffectPrefab>.Instance.GetEffect(AttackEffectService.GetPrefab(myself.Template), other.UnitGraphicRoot);
        }

		public override void OnUnitHitTarget(IUnit myself)
		{
			// Clearing it after the call means repeated hit events spawn at most one effect per
			// attack.
			HitCallback?.Invoke();
			HitCallback = null;
		}

		public AttackAnimationTime AttackAnimation(IUnit myself, IUnit other, bool willCounter = false)
		{
			//Attack
			var direction = other.Instance.transform.position - myself.Instance.transform.position;
			// Lunge offset of 50 units toward the target.
			var flip = direction.normalized * 50;

			// Nonzero only for player 0 with the target on the left (-1) or player 1 with the
			// target on the right (1); any other player number gives 0.
			var playerPosition = myself.PlayerNumber == 0 && flip.x < 0 ? -1 : myself.PlayerNumber == 1 && flip.x > 0 ? 1 : 0;
			float flippingTime = 0f;

			var sequnce = DOTween.Sequence();

			float finishTime = 0;

			bool wasFlipped = myself.Animator.IsFlipped();
			if (!wasFlipped && playerPosition != 0)
			{
				//Flip units, they should face each other:
				flippingTime = FlipUnits(true, myself, other, sequnce);
				wasFlipped = true;
				finishTime += flippingTime;
			}

			//Attack
			float hitTime = myself.Animator.GetHitTime();
			sequnce.AppendCallback(() => { myself.Animator.SetAttacking(true); });
			sequnce.Append(myself.Instance.transform.DOMove(myself.Instance.transform.position + flip, hitTime));

			finishTime += hitTime;

			// The attack time left after the hit is spent moving back, e.g. length 1.0 and hit 0.4
			// gives 0.6.
			float finishTimeWithoutHit = myself.Animator.GetAttackLenght() - hitTime;

			//Move Back
			sequnce.Append(myself.Instance.transform.DOMove(myself.Instance.transform.position, finishTimeWithoutHit));
			sequnce.AppendCallback(() => { myself.Animator.SetAttacking(false); });

			finishTime += finishTimeWithoutHit;

			// wasFlipped is also true when the unit started flipped. In that case flippingTime is
			// still 0, yet both units are flipped back.
			if (wasFlipped && playerPosition != 0){
				//Flip unit Back
				if (willCounter)
				{
					// The extra 1.2 seconds lets the counter play before the units turn back.
					sequnce.AppendInterval(1.2f);
					finishTime += 1.2f;
				}
                sequnce.AppendInterval(0.2f);
				FlipUnits(false, myself, other, sequnce);
				finishTime += flippingTime;
			}
                
            sequnce.Play();

			// HitTime includes the first flip, so waiting on it covers the turn and the lunge.
			return new AttackAnimationTime
			{
                HitTime = hitTime + flippingTime,
                FinishTime = finishTime
			};
		}

		/// <summary>
		/// Queues both flips together and waits for the longer one. If the target's flip is equal
		/// or longer, 0.2 is added, e.g. 0.5 and 0.5 gives 0.7.
		/// </summary>
		private static float FlipUnits(bool flip, IUnit myself, IUnit other, Sequence sequnce)
		{
			sequnce.AppendCallback(() => { myself.Animator.SetFlipped(flip); });
			sequnce.AppendCallback(() => { other.Animator.SetFlipped(flip); });

			var flippingTime = 0f;
			var longestFlip = myself.Animator.GetFlippingLenght();
			var shortestFlip = other.Animator.GetFlippingLenght();

			if (longestFlip > shortestFlip)
				flippingTime = longestFlip;
			else
				flippingTime = shortestFlip + 0.2f;

			sequnce.AppendInterval(flippingTime);
			return flippingTime;
		}
		
		/// <summary>
		/// Melee attacks do not react to movement.
		/// </summary>
		public override void UnitMoved(ICombatStateMachine battleGrid, IUnit myself, List<Cell> path)
		{
		}
		/// <summary>
		/// Checks once per frame until the sequence stops playing.
		/// </summary>
		protected IEnumerator WaitForSequnce(Sequence sequnce)
        {
            while (sequnce.IsPlaying())
            {
                yield return 0;
            }
        }
	}
}
