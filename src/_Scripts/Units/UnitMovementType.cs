using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units
{
    /// <summary>
    /// How a unit moves over the grid. Paths are searched from the unit's front cell over cells the
    /// unit can pass (IsCellTraversable), each step costing the entered cell's MovementCost, cheapest
    /// first (Dijkstra). A path lists the cells from the destination back to the first step; the
    /// start cell is not in it, so its cost is the sum of its cells' costs.
    /// </summary>
    public abstract class UnitMovementType : ScriptableObject
    {
        /// <summary>
        /// Seconds per cell of the move animation; 0 or less places the unit at once.
        /// </summary>
        public float MovementSpeed = 0.2f;

        public AnimationCurve MovmentAnimationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        public abstract bool CanMove(ICombatStateMachine battleGrid, IUnit myself);
        public abstract bool CanPass(ICombatStateMachine battleGrid, IUnit myself);
        public abstract bool IsCellMovableTo(ICombatStateMachine battleGrid, IUnit myself, Cell cell);
        public abstract bool IsCellTraversable(ICombatStateMachine battleGrid, IUnit myself, Cell cell);
        public abstract void Move(ICombatStateMachine battleGrid, IUnit myself, Cell destinationCell, List<Cell> path);

        /// <summary>
        /// Animates the unit along the path; the returned sequence is not started yet.
        /// </summary>
        public abstract Sequence Move(IUnit myself, List<Cell> path, bool triggerFinis = true);

        /// <summary>
        /// Cheapest path to the destination, or an empty list when there is none.
        /// </summary>
        public virtual List<Cell> FindPath(List<Cell> cells, Cell destination, IUnit myself)
        {
            if (destination == null || myself.FrontCell == null || destination == myself.FrontCell)
            {
                return new List<Cell>();
            }
            Dictionary<Cell, Cell> previous = Search(cells, myself, int.MaxValue, destination);
            return previous.ContainsKey(destination) ? BuildPath(previous, myself.FrontCell, destination) : new List<Cell>();
        }

        /// <summary>
        /// The cheapest path to every cell reachable with the unit's movement points.
        /// </summary>
        public Dictionary<Cell, List<Cell>> cachePaths(List<Cell> cells, IUnit myself)
        {
            var paths = new Dictionary<Cell, List<Cell>>();
            if (myself.FrontCell == null)
            {
                return paths;
            }
            Dictionary<Cell, Cell> previous = Search(cells, myself, myself.MovementPoints, null);
            foreach (Cell cell in previous.Keys)
            {
                paths[cell] = BuildPath(previous, myself.FrontCell, cell);
            }
            return paths;
        }

        /// <summary>
        /// Whether the unit fits with its front at the cell: every cell it would cover exists and is
        /// free or already its own.
        /// </summary>
        protected bool CanMoveToCell(List<Cell> cells, IUnit myself, Cell cell)
        {
            if (cell == null)
            {
                return false;
            }
            List<Cell> occupied = myself.GetCellsToOccupy(cells, cell);
            return occupied.All(x => x != null && (!x.IsTaken || (myself.OccupiedCells != null && myself.OccupiedCells.Contains(x))));
        }

        /// <summary>
        /// For a unit wider than one cell: the front cell, nearest to the unit, from which it covers
        /// the destination and fits; null when there is none.
        /// </summary>
        protected Cell AdjustDestination(List<Cell> cells, IUnit myself, Cell destination)
        {
            return cells
                .Where(c => c != null && myself.GetCellsToOccupy(cells, c).Contains(destination) && CanMoveToCell(cells, myself, c))
                .OrderBy(c => myself.FrontCell != null ? c.GetDistance(myself.FrontCell) : 0)
                .FirstOrDefault();
        }

        protected IEnumerator WaitForSequnce(Sequence sequnce)
        {
            while (sequnce.IsPlaying())
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Dijkstra from the front cell; stops beyond maxCost or once the target is settled. Returns
        /// each reached cell's predecessor (the start is not a key).
        /// </summary>
        private static Dictionary<Cell, Cell> Search(List<Cell> cells, IUnit myself, int maxCost, Cell target)
        {
            Cell start = myself.FrontCell;
            var previous = new Dictionary<Cell, Cell>();
            var cost = new Dictionary<Cell, int> { { start, 0 } };
            var settled = new HashSet<Cell>();
            IPriorityQueue<Cell> frontier = new CellQueue();
            frontier.Enqueue(start, 0);
            while (frontier.Count > 0)
            {
                Cell current = frontier.Dequeue();
                if (!settled.Add(current))
                {
                    continue;
                }
                if (current == target)
                {
                    break;
                }
                foreach (Cell next in current.GetNeighbours(cells))
                {
                    if (next == start || settled.Contains(next) || !myself.IsCellTraversable(next))
                    {
                        continue;
                    }
                    long total = (long) cost[current] + next.MovementCost;
                    if (total > maxCost)
                    {
                        continue;
                    }
                    int known;
                    if (!cost.TryGetValue(next, out known) || total < known)
                    {
                        cost[next] = (int) total;
                        previous[next] = current;
                        frontier.Enqueue(next, (int) total);
                    }
                }
            }
            return previous;
        }

        private static List<Cell> BuildPath(Dictionary<Cell, Cell> previous, Cell start, Cell destination)
        {
            var path = new List<Cell>();
            Cell cell = destination;
            while (cell != null && cell != start)
            {
                path.Add(cell);
                Cell before;
                cell = previous.TryGetValue(cell, out before) ? before : null;
            }
            return path;
        }

        /// <summary>
        /// Binary min-heap of cells by cost; equal costs leave in insertion order.
        /// </summary>
        private class CellQueue : IPriorityQueue<Cell>
        {
            private readonly List<KeyValuePair<long, Cell>> heap = new List<KeyValuePair<long, Cell>>();
            private int inserted;

            public int Count => heap.Count;

            public void Enqueue(Cell item, int priority)
            {
                // Priority in the high bits, insertion order in the low ones.
                heap.Add(new KeyValuePair<long, Cell>(((long) priority << 32) | (uint) inserted++, item));
                int i = heap.Count - 1;
                while (i > 0)
                {
                    int parent = (i - 1) / 2;
                    if (heap[parent].Key <= heap[i].Key)
                    {
                        break;
                    }
                    Swap(i, parent);
                    i = parent;
                }
            }

            public Cell Dequeue()
            {
                Cell top = heap[0].Value;
                heap[0] = heap[heap.Count - 1];
                heap.RemoveAt(heap.Count - 1);
                int i = 0;
                while (true)
                {
                    int left = 2 * i + 1;
                    int right = left + 1;
                    int smallest = i;
                    if (left < heap.Count && heap[left].Key < heap[smallest].Key)
                    {
                        smallest = left;
                    }
                    if (right < heap.Count && heap[right].Key < heap[smallest].Key)
                    {
                        smallest = right;
                    }
                    if (smallest == i)
                    {
                        break;
                    }
                    Swap(i, smallest);
                    i = smallest;
                }
                return top;
            }

            private void Swap(int a, int b)
            {
                var t = heap[a];
                heap[a] = heap[b];
                heap[b] = t;
            }
        }
    }
}
