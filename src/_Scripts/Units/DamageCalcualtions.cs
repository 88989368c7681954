/*
 * Turns a damage value against a unit stack into an AttackResult. It pools the stack's health,
 * subtracts the damage and splits what remains back into whole units and a wounded top unit.
 * Damage below 1 is raised to 1.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units
{
    public abstract class DamageCalcualtions:ScriptableObject
    {
        public virtual AttackResult CalcResult(IUnit defender, float damage)
        {
            if (damage < 1)
                damage = 1;
            var fullHealth = (defender.UnitStackCount - 1) * defender.UnitStats.Health +
                             defender.CurrentHealth - damage;

            if (fullHealth <= 0)
            {
                return new AttackResult
                {
                    Damage = defender.CurrentHealth,
                    StackDead = defender.UnitStackCount,
                    FullDamage = (defender.UnitStackCount - 1) * defender.UnitStats.Health + defender.CurrentHealth 
                };
            }

            // Example: 5 units of health 10 with the top unit at 4 and damage 27 leave 17. That
            // gives stackCost 2 survivors and damageActual 7, so StackDead is 3 and Damage is 3.
            var stackCost = (int) (fullHealth / defender.UnitStats.Health)+1;

            var damageActual = (int) fullHealth - (stackCost - 1) * defender.UnitStats.Health;

            // An exact multiple, for example 20 left, first gives 3 survivors and then 2, with the
            // top unit at full health.
            if (damageActual <= 0)
            {
                stackCost--;
                damageActual = defender.UnitStats.Health + damageActual;
            }
            
            return new AttackResult
            {
                StackDead = defender.UnitStackCount - stackCost ,
                FullDamage = damage,
                Damage = defender.UnitStackCount - stackCost  == 0 ?  damage : defender.UnitStats.Health-  damageActual
            };
        }
    }

}
