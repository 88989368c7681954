using System;
using System.Collections.Generic;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A unit moved from OriginCell to DestinationCell along Path; StillMoving tells whether more
    /// steps follow.
    /// </summary>
    public class MovementEventArgs : EventArgs
    {
        public Cell OriginCell { get; private set; }
        public Cell DestinationCell { get; private set; }
        public List<Cell> Path { get; private set; }
        public bool StillMoving { get; private set; }

        public MovementEventArgs(Cell originCell, Cell destinationCell, List<Cell> path, bool stillMoving)
        {
            OriginCell = originCell;
            DestinationCell = destinationCell;
            Path = path;
            StillMoving = stillMoving;
        }
    }
}
