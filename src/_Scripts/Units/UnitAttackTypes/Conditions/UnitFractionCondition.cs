/*
 * Unit condition that holds when the target's fraction is in the configured list.
 */
using System.Collections.Generic;
using _Scripts.Fractions;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes.Conditions
{
    [CreateAssetMenu(menuName = "Heroes/Conditions/UnitFractionCondition", fileName = "UnitFractionCondition")]
    public class UnitFractionCondition : UnitCondition
    {
        [BetterList] 
        public List<Fraction> Fractions;
        
        public override bool IsConditionMet(IUnit target)
        {
            // An empty list never matches. Membership uses List.Contains with the default equality
            // for Fraction.
            return Fractions.Contains(target.Fraction);
        }
    }
}
