using System;
using System.Collections.Generic;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// One field of the battle grid. It knows its offset coordinates, its movement cost and whether a
    /// unit or obstacle stands on it; the grid rules (distance, neighbours) come from the subclass.
    /// A click on the cell raises CellClicked.
    /// </summary>
    public abstract class Cell : MonoBehaviour, IGraphNode, IMarkableCell
    {
        [SerializeField]
        private Vector2 offsetCoord;

        /// <summary>
        /// Column (x) and row (y) of the cell in the grid.
        /// </summary>
        public Vector2 OffsetCoord
        {
            get { return offsetCoord; }
            set { offsetCoord = value; }
        }

        /// <summary>
        /// Points a unit spends to enter this cell.
        /// </summary>
        public int MovementCost = 1;

        /// <summary>
        /// True while a unit or an obstacle occupies the cell.
        /// </summary>
        public bool IsTaken { get; set; }

        public event EventHandler CellClicked;

        protected virtual void OnMouseDown()
        {
            CellClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Number of steps between this cell and the other one.
        /// </summary>
        public abstract int GetDistance(Cell other);

        public int GetDistance(IGraphNode other)
        {
            return GetDistance(other as Cell);
        }

        /// <summary>
        /// The cells of the given list that touch this one.
        /// </summary>
        public abstract List<Cell> GetNeighbours(List<Cell> cells);

        /// <summary>
        /// The cell of the list at this cell's offset coordinates plus (offset.x, offset.y), or null
        /// when the grid has no such cell.
        /// </summary>
        public Cell GetByOffset(List<Cell> cells, Vector3 offset)
        {
            int x = Mathf.RoundToInt(OffsetCoord.x + offset.x);
            int y = Mathf.RoundToInt(OffsetCoord.y + offset.y);
            foreach (Cell cell in cells)
            {
                if (cell != null && Mathf.RoundToInt(cell.OffsetCoord.x) == x && Mathf.RoundToInt(cell.OffsetCoord.y) == y)
                {
                    return cell;
                }
            }
            return null;
        }

        public abstract Vector3 GetCellDimensions();

        public abstract void MarkAsReachable();
        public abstract void MarkAsPath();
        public abstract void MarkAsDestination();
        public abstract void MarkAsHighlighted();
        public abstract void UnMark();

        public override string ToString()
        {
            return string.Format("{0} [{1},{2}]", name, Mathf.RoundToInt(OffsetCoord.x), Mathf.RoundToInt(OffsetCoord.y));
        }
    }
}
