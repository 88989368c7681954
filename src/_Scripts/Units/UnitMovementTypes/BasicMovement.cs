/*
 * Ground movement on the battle grid. Query methods decide whether a unit can move, pass, end on a
 * cell or path through it. Move spends movement points, shifts cell occupancy, then either builds
 * a DOTween walk that raises the moved event per cell and at the end, or snaps the unit when
 * MovementSpeed is zero or less. Units larger than one cell are checked by their whole footprint
 * and may have their destination shifted before pathfinding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using External_Assets.TBS_Framework.Scripts.Core;
using External_Assets.TBS_Framework.Scripts.Helper;
using External_Assets.TBS_Framework.Scripts.Interfaces;
using Nordedor.Framework.Core.Logging;
using UnityEngine;

namespace _Scripts.Units.UnitMovementTypes
{
	[CreateAssetMenu(menuName = "Heroes/Units/BasicMovement")]
	public class BasicMovement : UnitMovementType
	{
		[SerializeField] protected string description = "Basic movement trought grid";
		protected static Camera mainCamera;


		public override bool CanMove(ICombatStateMachine battleGrid, IUnit myself)
		{
			// True only with points left and at least one front-cell neighbour costing no more
			// than them; with 2 points and neighbour costs 3 and 1 the result is true.
			return myself.MovementPoints > 0 && myself.FrontCell.GetNeighbours(battleGrid.Cells).Any(x => x.MovementCost <= myself.MovementPoints);
		}

		public override bool CanPass(ICombatStateMachine battleGrid, IUnit myself)
		{
			// Passing is allowed only before any movement is spent this turn, when the unit hasn't
			// passed already and the grid permits it.
			return myself.MovementPoints == myself.UnitStats.Movement && !myself.Passed && battleGrid.Passable(myself);
		}

		/// <summary>
		/// Single-cell units just need a free cell. Larger units fail if any footprint cell is off
		/// the grid (null) or the cell is already theirs. A footprint overlapping their own cells
		/// only needs its new cells free; otherwise the cell, or the one offset by orientation and
		/// one row, must fit.
		/// </summary>
		public override bool IsCellMovableTo(ICombatStateMachine battleGrid, IUnit myself, Cell cell)
		{
			if (myself.Template.UnitSize <= 1)
			{
				return !cell.IsTaken;
			}

			if (myself.GetCellsToOccupy(battleGrid.Cells, cell).Any(x => x == null) || myself.OccupiedCells.Contains(cell))
			{
				return false;
			}

			if (myself.GetCellsToOccupy(battleGrid.Cells, cell).Any(x => myself.OccupiedCells.Contains(x)))
			{
				return myself.GetCellsToOccupy(battleGrid.Cells, cell).Where(x => !myself.OccupiedCells.Contains(x)).All(x => !x.IsTaken);
			}

			return CanMoveToCell(battleGrid.Cells, myself, cell) ||
				CanMoveToCell(battleGrid.Cells, myself,
					cell.GetByOffset(battleGrid.Cells, new Vector3((int) myself.Orientation, 1, 0)));
		}

		/// <summary>
		/// Same rules as IsCellMovableTo, except the unit's own cells are not rejected and the
		/// fallback offset is always (1, 1, 0).
		/// </summary>
		public override bool IsCellTraversable(ICombatStateMachine battleGrid, IUnit myself, Cell cell)
		{
			if (myself.Template.UnitSize <= 1)
			{
				return !cell.IsTaken;
			}

			if (myself.GetCellsToOccupy(battleGrid.Cells, cell).Any(x => x == null))
			{
				return false;
			}

			if (myself.GetCellsToOccupy(battleGrid.Cells, cell).Any(x => myself.OccupiedCells.Contains(x)))
			{
				return myself.GetCellsToOccupy(battleGrid.Cells, cell).Where(x => !myself.OccupiedCells.Contains(x)).All(x => !x.IsTaken);
			}

			return CanMoveToCell(battleGrid.Cells, myself, cell) ||
				CanMoveToCell(battleGrid.Cells, myself, cell.GetByOffset(battleGrid.Cells, new Vector3(1, 1, 0)));
		}

		public override void Move(ICombatStateMachine battleGrid, IUnit myself, Cell destinationCell, List<Cell> path)
		{
			if (myself.IsMoving && !IsCellMovableTo(battleGrid, myself, destinationCell))
			{
				return;
			}
            
			var alternativePath = path.Any() ? path : FindPath(battleGrid.Cells, destinationCell, myself);

			if (!path.Any())
			{
				Nordedor.Framework.Core.Logging.Log.Error(
					$"NOT PROBLEM! Path empty please capture screen, from {myself.FrontCell} to {destinationCell} original path count {path.Count}, Alternative path destination {alternativePath.FirstOrDefault()}, count {alternativePath.Count}");
			}

			if (!alternativePath.Any())
			{
				Nordedor.Framework.Core.Logging.Log.Error($"{myself.FrontCell} to {destinationCell} original path count {path.Count}, path destination {destinationCell}, count {alternativePath.Count}");
				alternativePath = FindPath(battleGrid.Cells, destinationCell, myself);
				if (!alternativePath.Any())
				{
					throw new Exception($"even second attemt to find path to {destinationCell} failed");
				}
			}
			
			// The costs of every cell in the path are summed: costs 1, 1 and 2 give 4, and with 3
			// points the unit stays put with nothing changed.
			var pathCost = alternativePath.Sum(h => h.MovementCost);
			if (myself.MovementPoints < pathCost)
			{
				return;
			}

			myself.MovementPoints -= pathCost;

			var oldCell = myself.FrontCell;
			// Old cells are freed before the new footprint is marked, so cells shared by both end
			// up taken.
			myself.OccupiedCells.ForEach(x => x.IsTaken = false);

			// Occupy new cells
			myself.SetFrontCell(battleGrid.Cells, alternativePath[0]);
			myself.GetCellsToOccupy(battleGrid.Cells, alternativePath[0]).ForEach(x => x.IsTaken = true);

			if (MovementSpeed > 0)
			{
				// This reverses alternativePath in place; the front cell was already read from
				// index 0 above.
				var seq = Move(myself, alternativePath);
				seq.Play();
				myself.Instance.StartCoroutine(WaitForSequnce(seq));
			}
			else
			{
				// Without animation the unit snaps to destinationCell and a single moved event
				// fires with the moving flag false.
				myself.Instance.transform.localPosition =
					myself.Instance.transform.parent.InverseTransformPoint(destinationCell.transform.position);
				myself.OnUnitMoved(oldCell, alternativePath[0], alternativePath, false);
			}
		}

		public override List<Cell> FindPath(List<Cell> cells, Cell destination, IUnit myself)
		{
			// Only multi-cell units whose footprint doesn't fit the destination get an adjusted
			// target; when none is found, the original destination is searched.
			if (myself.Template.UnitSize > 1 && !CanMoveToCell(cells, myself, destination))
			{
				var bestAlternative = AdjustDestination(cells, myself, destination);

				if (bestAlternative != null)
				{
					destination = bestAlternative;
					return base.FindPath(cells, destination, myself);
				}
			}

			return base.FindPath(cells, destination, myself);
		}

		public override Sequence Move(IUnit myself, List<Cell> path, bool triggerFinis = true)
		{
			if (!path.Any())
				throw new Exception("Want to move on Empty path " + myself.Name);
			
			myself.IsMoving = true;
			path.Reverse();
			var movmentSequence = DOTween.Sequence();
			// Movement routine
			// ReSharper disable once AccessToModifiedClosure
			movmentSequence.AppendCallback(() => { myself.Animator.SetMoving(true, MovementSpeed); });

			foreach (var cell in path)
			{
				var pos = cell.transform.position;
				pos = myself.Instance.transform.parent.InverseTransformPoint(pos);
				movmentSequence.Append(myself.Instance.transform.DOLocalMove(pos, MovementSpeed)
					.SetEase(MovmentAnimationCurve));
				// Each step raises the moved event from the current front cell to the cell just
				// reached.
				movmentSequence.AppendCallback(() => myself.OnUnitMoved(myself.FrontCell, cell, path, myself.IsMoving));
			}

			// ReSharper disable once AccessToModifiedClosure
			movmentSequence.AppendCallback(() => { myself.Animator.SetMoving(false, MovementSpeed); });
			movmentSequence.AppendCallback(() => FinishedMove(myself, path, triggerFinis));

			return movmentSequence;
		}

		protected Vector2 PerpDirection(IUnit myself, Vector3 destination_pos)
		{
			var directionVector = ConvertPosition(destination_pos) - ConvertPosition(myself.Instance.transform.position);
			// Returns the perpendicular of the viewport direction, turned so its y is never
			// negative: direction (1, 0) gives (0, 1), and (-1, 0) also gives (0, 1).
			return directionVector.x > 0 ? new Vector2(-directionVector.y, directionVector.x) : new Vector2(directionVector.y, -directionVector.x);
		}

		protected Vector3 ConvertPosition(Vector3 worldPosition)
		{
			if (mainCamera == null)
			{
				mainCamera = Camera.main;
			}

			var screenPoint = mainCamera.WorldToScreenPoint(worldPosition);
			return mainCamera.ScreenToViewportPoint(screenPoint);
		}

		protected static void FinishedMove(IUnit myself, List<Cell> path, bool triggerFinis)
		{
			// The flag is cleared before the final event, so handlers see the unit as stopped and
			// receive the path's first and last cells.
			myself.IsMoving = false;
			if (triggerFinis)
				myself.OnUnitMoved(path.First(), path.Last(), path, myself.IsMoving);
		}
	}
}
