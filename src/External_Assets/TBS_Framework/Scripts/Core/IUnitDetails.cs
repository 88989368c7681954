/*
 * Read and write unit details. A unit can occupy several cells, listed in OccupiedCells with
 * FrontCell singled out, and PlayerNumber ties it to a player.
 */
using System.Collections.Generic;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IUnitDetails
    {
        string Name { get; }
        int CurrentHealth { get; set; }
        int MaxHealth { get; }
        int ActionPoints { get; set; }
        int MovementPoints { get; set; }
        Cell FrontCell { get; }
        List<Cell> OccupiedCells { get; set; }
        int PlayerNumber { get; set; }
        bool Alive { get; }
        UnitOrientation Orientation { get; }
        
    }
}
