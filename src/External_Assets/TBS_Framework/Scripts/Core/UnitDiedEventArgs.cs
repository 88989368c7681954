using System;
using _Scripts.Units;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A unit's stack was destroyed by the given attack result.
    /// </summary>
    public class UnitDiedEventArgs : EventArgs
    {
        public AttackResult Result { get; private set; }

        public UnitDiedEventArgs(AttackResult result)
        {
            Result = result;
        }
    }
}
