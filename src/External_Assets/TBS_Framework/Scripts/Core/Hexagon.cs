using System.Collections.Generic;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A hexagonal cell. Offset coordinates (column x, row y) follow the grid's layout (HexType);
    /// cube coordinates (x + y + z = 0) give the distance: the largest of the three coordinate
    /// differences. Neighbours are the cells at distance 1.
    /// </summary>
    public abstract class Hexagon : Cell
    {
        /// <summary>
        /// Which rows or columns are shifted by half a cell; rows by default (units stand side by
        /// side along a row).
        /// </summary>
        public HexGridType HexType = HexGridType.odd_r;

        private List<Cell> neighbours;
        private List<Cell> neighboursSource;
        private int neighboursSourceCount;

        public Vector3 CubeCoord
        {
            get
            {
                int col = Mathf.RoundToInt(OffsetCoord.x);
                int row = Mathf.RoundToInt(OffsetCoord.y);
                int x;
                int z;
                switch (HexType)
                {
                    case HexGridType.odd_q:
                        x = col;
                        z = row - (col - (col & 1)) / 2;
                        break;
                    case HexGridType.even_q:
                        x = col;
                        z = row - (col + (col & 1)) / 2;
                        break;
                    case HexGridType.even_r:
                        x = col - (row + (row & 1)) / 2;
                        z = row;
                        break;
                    default:
                        x = col - (row - (row & 1)) / 2;
                        z = row;
                        break;
                }
                return new Vector3(x, -x - z, z);
            }
        }

        public override int GetDistance(Cell other)
        {
            Hexagon hex = other as Hexagon;
            if (hex == null)
            {
                return int.MaxValue;
            }
            Vector3 a = CubeCoord;
            Vector3 b = hex.CubeCoord;
            float d = Mathf.Max(Mathf.Abs(a.x - b.x), Mathf.Abs(a.y - b.y), Mathf.Abs(a.z - b.z));
            return Mathf.RoundToInt(d);
        }

        /// <summary>
        /// Kept for the list it was asked for, so repeated calls with the same grid are cheap.
        /// </summary>
        public override List<Cell> GetNeighbours(List<Cell> cells)
        {
            if (neighbours != null && ReferenceEquals(neighboursSource, cells) && neighboursSourceCount == cells.Count)
            {
                return neighbours;
            }
            var found = new List<Cell>();
            foreach (Cell cell in cells)
            {
                if (cell != null && cell != this && GetDistance(cell) == 1)
                {
                    found.Add(cell);
                }
            }
            neighbours = found;
            neighboursSource = cells;
            neighboursSourceCount = cells.Count;
            return neighbours;
        }
    }
}
