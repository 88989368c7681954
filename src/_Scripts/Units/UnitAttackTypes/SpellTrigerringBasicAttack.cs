/*
 * Melee ability attack that follows a non-counter hit with a chance to cast a configured hero
 * spell. The chance is Chance percent, and the spell is cast only if the target survived. Counters
 * fall through to the base attack unchanged.
 */
using System.Collections;
using _Scripts.Spells;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/SpellTrigerringAttack")]
    public class SpellTrigerringBasicAttack : AbilityTrigerringBasicAttack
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
                yield return base.AttackCourutine(battleGrid, myself, target, result);
            }
            else
            {
                yield return BeforeAttack(battleGrid, myself, target, result);
                yield return AnimateAttack(myself, target, target.DefensePoints > 0);
                yield return target.Defend(myself, result);
                // Random.value lies in 0 to 1, so Chance 30 triggers when the roll is 0.3 or less,
                // and Chance 100 always triggers.
                if (Random.value <= Chance / 100f && target.Alive)
                {
                    // With TargetSelf the spell targets the attacker. SetTarget always receives
                    // Power, while the cast power is Power only when powerOveride is set and the
                    // attacker's stack count otherwise. The TriggeredAbility delay runs before the
                    // cast.
                    Spell.SetTarget(TargetSelf ? myself : target, Power, true, 1);
                    yield return new WaitForSeconds(TriggeredAbility(myself));
                    yield return Spell.CastRoutine(battleGrid, myself.Instance.transform, powerOveride ? Power : myself.UnitStackCount, 1);
                }
                yield return AttackComplete(battleGrid, myself, target, result);
            }
        }
    }
}
