using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core {
/// <summary>
/// Bounds are inclusive on both ends and compared per axis. If StartCell exceeds EndCell on either
/// axis, no cell matches and the result is empty.
/// </summary>
[System.Serializable]
public class CellRange {
    /// <summary>
    /// Start cell.
    /// </summary>
    public Vector2 StartCell;
    /// <summary>
    /// End cell.
    /// </summary>
    public Vector2 EndCell;
    /// <summary>
    /// Gets the cells in range.
    /// </summary>
    /// <param name="cells">List of all cells on the map.</param>
    /// <returns>The cells in range.</returns>
    public List<Cell> GetCellsInRange(List<Cell> cells) {
        return cells.Where(x => x.OffsetCoord.x >= StartCell.x && x.OffsetCoord.x <= EndCell.x).ToList().Where(x => x.OffsetCoord.y >= StartCell.y && x.OffsetCoord.y <= EndCell.y).ToList();
    }
    /// <summary>
    /// Gets the cells in range, for a given origin cell.
    /// </summary>
    /// <param name="cells">List of all cells on the map.</param>
    /// <param name="origin">The origin cell.</param>
    /// <returns>The cells in range.</returns>
    public List<Cell> GetCellsInRange(List<Cell> cells, Cell origin) {
        // StartCell and EndCell act as offsets added to the origin's coordinates. For example,
        // origin (3,4) with StartCell (-1,-1) and EndCell (1,1) selects x 2..4, y 3..5.
        return cells.Where(x => x.OffsetCoord.x >= origin.OffsetCoord.x + StartCell.x && x.OffsetCoord.x <= origin.OffsetCoord.x+EndCell.x).ToList()
            .Where(x => x.OffsetCoord.y >= origin.OffsetCoord.y+StartCell.y && x.OffsetCoord.y <= origin.OffsetCoord.y + EndCell.y).ToList();
    }
}
}
