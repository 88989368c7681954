/*
 * Gives card heroes an army type on BaseArmy, with constructors and a Clone that rebuilds it as a
 * UnitCardArmy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;

namespace _Scripts.Units
{
    /// <summary>
    /// A card hero's army of unit-card stacks.
    /// </summary>
    [Serializable]
    public class UnitCardArmy : BaseArmy<CardUnitStack, UnitTemplateCard>
    {
        public UnitCardArmy()
        {
        }

        /// <summary>
        /// The given stacks are handed on to BaseArmy's constructor.
        /// </summary>
        public UnitCardArmy(IEnumerable<CardUnitStack> collection) : base(collection)
        {
        }

        public override BaseArmy<CardUnitStack, UnitTemplateCard> Clone()
        {
            // Built from each stack's Clone result rather than the stacks themselves, and typed as
            // UnitCardArmy.
            return new UnitCardArmy(Army.Select(x => x.Clone()));
        }
    }
}
