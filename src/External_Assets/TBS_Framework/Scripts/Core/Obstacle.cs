/*
 * Describes an obstacle asset whose footprint is either a CellRange around an origin cell or the
 * origin plus a list of fixed coordinate offsets, chosen by IsSizeRange, together with the prefab
 * that is placed and the range it is generated in.
 */
using System.Collections.Generic;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{

    [CreateAssetMenu(menuName = "Heroes/Grid/Obstacle", fileName = "Obstacle")]
    public class Obstacle : ScriptableObject
    {

        public CellRange GenerationRange;
        public bool IsSizeRange;
        [ConditionalHide("IsSizeRange")]
        public CellRange Size;
        public List<Vector3> ConcreteOcupiedCoordinates;

        public ObstaclePrefab Prefab;

        /// <summary>
        /// A fixed footprint counts the origin plus each offset, e.g. 2 offsets give 3. A range
        /// gives x span + y span + 1, e.g. start (0,0) and end (2,1) give 4.
        /// </summary>
        public int CellSize
        {
            get
            {
                if (!IsSizeRange)
                {
                    return ConcreteOcupiedCoordinates.Count + 1;
                }

                int x = Size.EndCell.X() - Size.StartCell.X(); //x
                int y = Size.EndCell.Y() - Size.StartCell.Y(); //y
                return x+y+1;
            }
        }



        /// <summary>
        /// Offsets that fall off the grid return null and are left out, so a fixed footprint can
        /// occupy fewer cells than CellSize.
        /// </summary>
        public List<Cell> GetOccupiedCells(List<Cell> grid, Cell origin)
        {
            if (IsSizeRange)
            {
                return Size.GetCellsInRange(grid, origin);
            }

            List<Cell> occupied = new List<Cell>();

            occupied.Add(origin);
            foreach (Vector3 v in ConcreteOcupiedCoordinates)
            {
                Cell c = origin.GetByOffset(grid, v);
                if (c != null)
                {
                    occupied.Add(c);
                }
            }

            return occupied;

        }
    }
}
