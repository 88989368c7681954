/*
 * Unit condition that holds when the target template's name equals the name of any listed
 * template.
 */
using System.Collections.Generic;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes.Conditions
{
    [CreateAssetMenu(menuName = "Heroes/Conditions/SpecificUnitsCondition", fileName = "SpecificUnitsCondition")]
    public class SpecificUnitsCondition : UnitCondition
    {
        [BetterList]
        public List<UnitTemplateCard> SpecificUnits;
        public override bool IsConditionMet(IUnit target)
        {
            // The check compares name hash codes rather than the strings or references. An empty
            // list never matches.
            return SpecificUnits.Select(x => x.Name.GetHashCode()).Contains(target.Template.Name.GetHashCode());
        }
    }
}
