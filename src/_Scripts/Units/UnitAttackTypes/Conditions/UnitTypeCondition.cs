/*
 * Unit condition that holds when the target's unit type is in the configured list. It uses
 * List.Contains with default equality, and an empty list never matches.
 */
using System.Collections.Generic;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes.Conditions
{
    [CreateAssetMenu(menuName = "Heroes/Conditions/UnitType", fileName = "UnitTypeCondition")]
    public class UnitTypeCondition : UnitCondition
    {
        [BetterList] 
        public List<UnitType> UnitTypes;
        public override bool IsConditionMet(IUnit target)
        {
            return UnitTypes.Contains(target.UnitType);
        }
    }
}
