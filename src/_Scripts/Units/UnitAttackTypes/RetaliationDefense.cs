/*
 * Defense that runs the base defense and then strikes back with the defender's own attack.
 */
using System.Collections;
using _Scripts.Units.UnitDefenseTypes;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Defense/RetaliationDefense")]
    public class RetaliationDefense : BasicDefense
    {
        public override IEnumerator Defend(ICombatStateMachine battleGrid, AttackResult attackResult, IUnit myself, IUnit attacker)
        {
            yield return base.Defend(battleGrid, attackResult, myself, attacker);
            // The defender retaliates only when there is an attacker, it still has defense points,
            // it survived, and the hit was neither a counter nor marked CanotRetaliate. The
            // IsCounter check stops a counter from triggering another counter.
            if (attacker != null && myself.DefensePoints > 0 && myself.Alive && !attackResult.IsCounter &&
                !attackResult.CanotRetaliate)
            {
                yield return myself.Attack.CounterAttack(battleGrid, myself, attacker);
            }
        }
    }
}
