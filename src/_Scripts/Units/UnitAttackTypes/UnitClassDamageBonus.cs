/*
 * Basic attack ability whose damage modifier is 1 plus Bonus percent against targets of exactly
 * the configured unit type.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/UnitClassDamageBonus")]
    public class UnitClassDamageBonus : BasicAttack
    {
        public int Bonus;
        public UnitType Type;

        public override bool IsAbility => true;

        public override float GetDamageModifier(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
        {
            var modifier = 1f;
            // Any other unit type gets 1.0. Bonus 50 against a matching type gives 1.5.
            if (target.UnitType == Type)
            { 
                modifier += Bonus / 100f;
            }
            return modifier;
        }
    }
}
