/*
 * Melee ability that can strike twice. Counters, and rolls where Random.value is at most Chance
 * percent, play one normal attack. Otherwise the unit attacks, and if the target survives it
 * attacks again with a newly calculated result.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;
using System.Collections;

namespace _Scripts.Units.UnitAttackTypes
{
	[CreateAssetMenu(menuName = "Heroes/Units/Attacks/DoubleMeleeAttack")]
	public class DoubleMeleeAttack : BasicAttack
	{
		/// <summary>
		/// In percent, e.g. 30 gives a 30% single attack and a 70% double strike.
		/// </summary>
		public int Chance;
		public override bool IsAbility => true;
        public override IEnumerator AttackCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target, AttackResult result)
        {
            if(result.IsCounter) {
                yield return base.AttackCourutine(battleGrid, myself, target, result);
            }
            else if(Random.value <= Chance / 100f) {
                yield return base.AttackCourutine(battleGrid, myself, target, result);
            }
            else {
                yield return BeforeAttack(battleGrid, myself, target, result);
                yield return AnimateAttack(myself, target, target.DefensePoints > 0);
                yield return target.Defend(myself, result);
                if(target.Alive) {
                    yield return AnimateAttack(myself, target, target.DefensePoints > 0);
                    // The second hit rolls its own result, which may crit.
                    yield return target.Defend(myself, GetAttackResult(battleGrid, myself, target));
                }
                // Finishes with the first result; IsCounter is false here, so the turn can end.
                yield return AttackComplete(battleGrid, myself, target, result);
            }
        }
	}
}
