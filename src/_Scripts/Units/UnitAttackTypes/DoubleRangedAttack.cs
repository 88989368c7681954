/*
 * Ranged ability using the same roll as the melee double attack. Counters, or a roll at or below
 * Chance percent, fall back to one RangedAttack. Otherwise, after movement points are zeroed, an
 * unblocked unit shoots and, if the target survives, shoots again with a fresh result.
 */
using _Scripts.UI.Prefabs;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;
using System.Collections;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/DoubleRangedAttack")]
	public class DoubleRangedAttack : RangedAttack
	{
        int attacks;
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

                if(!result.IsCounter)
                    myself.MovementPoints = 0;
                // A blocked unit, as RangedAttack's IsBlocked decides, strikes once with the melee
                // animation instead of shooting.
                if(!IsBlocked(battleGrid, myself)) {
                    yield return Shoot(myself, target);
                    yield return target.Defend(myself, result);
                    if(target.Alive) {
                        yield return Shoot(myself, target);
                        // The second shot rolls its own result, which may crit.
                        yield return target.Defend(myself, GetAttackResult(battleGrid, myself, target));
                    }
                }
                else {
                    yield return AnimateAttack(myself, target, target.DefensePoints > 0);
                    yield return target.Defend(myself, result);
                }
                yield return AttackComplete(battleGrid, myself, target, result);
            }
        }
	}
}
