/*
 * Builds the legacy army type on BaseArmy, adding only constructors and a Clone that copies the
 * army stack by stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace _Scripts.Units
{
    /// <summary>
    /// A legacy hero's army of UnitTemplate stacks.
    /// </summary>
    [Serializable]
    public class UnitArmy : BaseArmy<UnitStack, UnitTemplate>
    {
        public UnitArmy()
        {
        }

        public UnitArmy(IEnumerable<UnitStack> collection) : base(collection)
        {
        }

        public override BaseArmy<UnitStack, UnitTemplate> Clone()
        {
            // The new army gets each stack's Clone result, not the stacks themselves.
            return new UnitArmy(Army.Select(x => x.Clone()));
        }
    }
}
