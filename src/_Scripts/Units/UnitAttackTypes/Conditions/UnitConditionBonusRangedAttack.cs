/*
 * Ranged attack ability that raises damage by Bonus percent when the target matches any of four
 * lists. These are unit type, fraction, a rarity whose Value equals the template's UnitTier, and a
 * listed template with the same Name. Blocking, projectiles and counters are inherited from
 * RangedAttack.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Fractions;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes.Conditions
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/UnitConditionBonusRangedAttack", fileName = "UnitConditionBonusRangedAttack")]
    public class UnitConditionBonusRangedAttack : RangedAttack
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

        /// <summary>
        /// This replaces RangedAttack's modifier instead of combining with it, so the range and
        /// adjacency halving is not applied. The lists are OR-ed and the bonus is added only once.
        /// Bonus 25 with any match gives 1.25, and no match gives 1.0.
        /// </summary>
        public override float GetDamageModifier(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
        {
            var modifier = 1f;
            if (UnitTypes.Contains(target.UnitType) || Fractions.Contains(target.Fraction) || Rarities.Select(x => x.Value).Contains(target.Template.UnitTier)
                ||SpecificUnits.Select(x => x.Name).Contains(target.Template.Name))
            {
                modifier += Bonus / 100f;
            }
            return modifier;
        }
    }
}
