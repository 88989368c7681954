/*
 * Exposes all units in combat and the one currently playing.
 */
using System.Collections.Generic;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IUnitHolder
    {
        List<IUnit> Units { get; }
        IUnit CurrentPlayingUnit { get; }
    }
}
