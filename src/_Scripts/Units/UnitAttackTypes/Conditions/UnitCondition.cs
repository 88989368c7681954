/*
 * Abstract ScriptableObject base for condition assets that test a target unit.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes.Conditions
{
    public abstract class UnitCondition : ScriptableObject
    {
        public abstract bool IsConditionMet(IUnit target);
    }
}
