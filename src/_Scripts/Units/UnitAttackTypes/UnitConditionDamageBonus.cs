/*
 * Basic attack ability that raises damage by Bonus percent when the target matches any configured
 * list. The lists are unit type, fraction, a rarity whose Value equals the template's UnitTier,
 * and a listed template with the same Name.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Fractions;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/UnitConditionDamageBonus", fileName = "UnitConditionDamageBonus")]
    public class UnitConditionDamageBonus : BasicAttack
    {
        
        public int Bonus;
        [BetterList] 
        public List<UnitType> UnitTypes;
        [BetterList]
        public List<UnitTemplateCard> SpecificUnits;
        [BetterList]
        public List<Fraction> Fractions;
        [BetterList]
        public List<GameCardRarity> Rarities;

        public override bool IsAbility => true;

        public override float GetDamageModifier(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
        {
            var modifier = 1f;
            // The lists are OR-ed and the bonus is added only once. Bonus 20 with a fraction match
            // gives 1.2, a negative Bonus lowers damage, and no match gives 1.0.
            if (UnitTypes.Contains(target.UnitType) || Fractions.Contains(target.Fraction) || Rarities.Select(x => x.Value).Contains(target.Template.UnitTier)
                ||SpecificUnits.Select(x => x.Name).Contains(target.Template.Name))
            {
                modifier += Bonus / 100f;
            }
            return modifier;
        }
    }
}
