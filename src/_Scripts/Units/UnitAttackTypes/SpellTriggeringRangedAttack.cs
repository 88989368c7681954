/*
 * Ranged ability attack that, when unblocked, shoots and lets the target defend. It then has a
 * Chance percent chance to cast a configured hero spell if the target survived. When an enemy is
 * adjacent it falls back to a melee animation and never triggers the spell. Counters go to the
 * base ranged attack unchanged.
 */
using System.Collections;
using _Scripts.Spells;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/SpellTrigerringRangedAttack", fileName = "SpellTriggeringRangedAttack")]
    public class SpellTriggeringRangedAttack : AbilityTrigerringRangedAttack
    {
        public HeroSpell Spell;
        public int Chance;
        
        [SerializeField] private bool powerOveride;
        [ConditionalHide("powerOveride")]
        public int Power;

        public bool TargetSelf;
        
        public override bool IsAbility => true;
        
        public override IEnumerator AttackCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target, AttackResult result) 
        {
            if (result.IsCounter)
            {
                yield return  base.AttackCourutine(battleGrid, myself, target, result);
            }
            else
            {
                yield return BeforeAttack(battleGrid, myself, target, result);
                if (!IsBlocked(battleGrid, myself))
                {
                    yield return Shoot(myself, target);
                    yield return target.Defend(myself, result);
                    
                    // Chance 25 triggers when Random.value is 0.25 or less. A target killed by the
                    // shot never gets the spell.
                    if (Random.value <= Chance/100f && target.Alive)
                    {
                        // SetTarget always receives Power. The cast below uses Power only when
                        // powerOveride is set, otherwise the attacker's current stack count.
                        Spell.SetTarget(TargetSelf ? myself : target, Power, true, 1);
                        yield return new WaitForSeconds(TriggeredAbility(myself));
                        yield return Spell.CastRoutine(battleGrid, myself.Instance.transform, 
                            powerOveride ? Power : myself.UnitStackCount, 1);
                    }
                }
                else
                {
                    yield return AnimateAttack(myself, target, target.DefensePoints > 0);
                    yield return target.Defend(myself, result);
                }
                yield return AttackComplete(battleGrid, myself, target, result);
            }
        }
    }
}
