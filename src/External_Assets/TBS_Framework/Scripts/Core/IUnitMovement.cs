/*
 * Movement contract for a unit. GetAvailableDestinations returns a set, so each reachable cell
 * appears once, FindPath yields a cell list, and Move takes a destination with its path.
 * OnUnitMoved reports the origin, destination and path, and stillMovving tells whether movement
 * continues.
 */
using System.Collections.Generic;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IUnitMovement
    {
        bool CanMove { get; }
        bool CanPass { get; }
        bool IsMoving { get; set; }
        bool Passed { get; set; }
        HashSet<Cell> GetAvailableDestinations(List<Cell> cells);
        List<Cell> FindPath(Cell destination);
        void SetFrontCell(List<Cell> grid, Cell cell);
        bool IsUnitReachableForAttack(IUnit other, Cell sourceCell, List<Cell> reachableCells);
        bool IsCellMovableTo(Cell cell);
        bool IsCellTraversable(Cell cell);
        void Move(Cell destinationCell, List<Cell> path);
        void OnUnitMoved(Cell origin, Cell destination, List<Cell> path, bool stillMovving);
    }
}
