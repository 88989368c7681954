using System.Collections.Generic;
using System.Linq;
using _Scripts.Game.Progress;
using _Scripts.Players;
using _Scripts.Units;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Places the battle's obstacles and each player's stacks on the grid. Player 0 stands on the
    /// left facing right, the others on the right facing left. Each stack takes its own row: the
    /// row of its stored position (GetUnitPosition) when it has one, else the next free row; in
    /// that row the free cell nearest to the player's edge where the whole unit fits. A player's
    /// cells are its PlayerRanges entry, or the whole grid when there is none.
    /// Subclasses make the unit for a stack (SpawnUnit) and take it back (DestroyUnit).
    /// </summary>
    public abstract class HeroesUnitGeneratorBase<TUnit, TTemplate, TStack> : MonoBehaviour
        where TUnit : HeroesUnitBase<TTemplate>
        where TTemplate : IUnitTemplate
        where TStack : IUnitStack<TTemplate>
    {
        /// <summary>
        /// Cells each player's units start on, by player number.
        /// </summary>
        public List<CellRange> PlayerRanges;

        /// <summary>
        /// Parent of the spawned units; the grid's own transform when unset.
        /// </summary>
        public Transform UnitsParent;

        /// <summary>
        /// Parent of the spawned obstacles; the cells' parent when unset.
        /// </summary>
        public Transform ObstaclesParent;

        protected ICombatStateMachine Grid { get; private set; }

        protected abstract IUnit SpawnUnit(Transform parent, BasePlayerSetup<TTemplate, TStack> playerSetup, TStack stack);

        public abstract void DestroyUnit(IUnit unit);

        public void Init(ICombatStateMachine grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// Units not tied to a player are not generated.
        /// </summary>
        public List<IUnit> SpawnUnits(List<Cell> cells)
        {
            return new List<IUnit>();
        }

        public List<IUnit> SpawnPlayerUnits(List<Cell> cells, List<BasePlayerSetup<TTemplate, TStack>> players)
        {
            var units = new List<IUnit>();
            Transform parent = UnitsParent != null ? UnitsParent : transform;
            foreach (var setup in players)
            {
                int playerNumber = setup.Player.PlayerNumber;
                List<Cell> area = PlayerRanges != null && playerNumber < PlayerRanges.Count && PlayerRanges[playerNumber] != null
                    ? PlayerRanges[playerNumber].GetCellsInRange(cells)
                    : new List<Cell>(cells);
                if (area.Count == 0)
                {
                    area = new List<Cell>(cells);
                }
                List<int> rows = area.Select(c => Mathf.RoundToInt(c.OffsetCoord.y)).Distinct().OrderBy(y => y).ToList();
                var usedRows = new HashSet<int>();
                int minX = area.Min(c => Mathf.RoundToInt(c.OffsetCoord.x));
                int maxX = area.Max(c => Mathf.RoundToInt(c.OffsetCoord.x));

                // Stacks with a stored position go first so they get their rows.
                var stacks = setup.Units.Where(s => s != null && s.Count > 0)
                    .OrderBy(s => setup.GetUnitPosition(s.UnitTemplate) < 0 ? 1 : 0)
                    .ThenBy(s => setup.GetUnitPosition(s.UnitTemplate))
                    .ToList();
                foreach (var stack in stacks)
                {
                    int position = setup.GetUnitPosition(stack.UnitTemplate);
                    int row = position >= 0 && rows.Count > 0
                        ? rows[position % rows.Count]
                        : rows.Where(r => !usedRows.Contains(r)).DefaultIfEmpty(rows.FirstOrDefault()).First();

                    IUnit unit = SpawnUnit(parent, setup, stack);
                    if (unit == null)
                    {
                        continue;
                    }
                    unit.PlayerNumber = playerNumber;
                    unit.SetUnitOrientation(playerNumber == 0 ? UnitOrientation.FromLeftToRight : UnitOrientation.FromRightToLeft);

                    Cell cell = area
                        .Where(c => Fits(cells, unit, c))
                        .OrderBy(c => Mathf.Abs(Mathf.RoundToInt(c.OffsetCoord.y) - row))
                        .ThenBy(c => playerNumber == 0 ? Mathf.RoundToInt(c.OffsetCoord.x) - minX : maxX - Mathf.RoundToInt(c.OffsetCoord.x))
                        .FirstOrDefault();
                    if (cell == null)
                    {
                        Debug.LogError("No free cell for " + stack.UnitTemplate.Name);
                        DestroyUnit(unit);
                        continue;
                    }
                    usedRows.Add(Mathf.RoundToInt(cell.OffsetCoord.y));
                    Place(cells, unit, cell);
                    units.Add(unit);
                }
            }
            return units;
        }

        /// <summary>
        /// Places random obstacles of the arena, each inside its generation range on free cells.
        /// </summary>
        public List<ObstaclePrefab> SpawnObstacles(ICellHolder grid, ArenaObject arena, int numberOfObstacels)
        {
            var spawned = new List<ObstaclePrefab>();
            if (arena == null || arena.Obstacles == null || arena.Obstacles.Count == 0 || grid.Cells == null)
            {
                return spawned;
            }
            List<Cell> cells = grid.Cells;
            for (int i = 0; i < numberOfObstacels; i++)
            {
                ObstacleWithGraphic choice = arena.Obstacles[Random.Range(0, arena.Obstacles.Count)];
                Obstacle obstacle = choice.Obstacle;
                if (obstacle == null || obstacle.Prefab == null)
                {
                    continue;
                }
                List<Cell> origins = (obstacle.GenerationRange != null ? obstacle.GenerationRange.GetCellsInRange(cells) : cells)
                    .Where(c => !c.IsTaken)
                    .Where(c =>
                    {
                        var occupied = obstacle.GetOccupiedCells(cells, c);
                        return occupied.Count == obstacle.CellSize && occupied.All(x => x != null && !x.IsTaken);
                    })
                    .ToList();
                if (origins.Count == 0)
                {
                    continue;
                }
                Cell origin = origins[Random.Range(0, origins.Count)];
                Transform parent = ObstaclesParent != null ? ObstaclesParent : origin.transform.parent;
                ObstaclePrefab instance = Instantiate(obstacle.Prefab, parent);
                instance.transform.position = origin.transform.position;
                if (instance.Image != null && choice.Graphic != null)
                {
                    instance.Image.sprite = choice.Graphic;
                }
                obstacle.GetOccupiedCells(cells, origin).ForEach(c => c.IsTaken = true);
                spawned.Add(instance);
            }
            return spawned;
        }

        private static bool Fits(List<Cell> cells, IUnit unit, Cell cell)
        {
            return unit.GetCellsToOccupy(cells, cell).All(c => c != null && !c.IsTaken);
        }

        private static void Place(List<Cell> cells, IUnit unit, Cell cell)
        {
            unit.SetFrontCell(cells, cell);
            unit.OccupiedCells.ForEach(c => c.IsTaken = true);
            Transform unitTransform = unit.Instance.transform;
            unitTransform.localPosition = unitTransform.parent != null
                ? unitTransform.parent.InverseTransformPoint(cell.transform.position)
                : cell.transform.position;
        }
    }
}
