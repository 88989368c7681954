/*
 * Flying movement: every cell counts as traversable, and the animation is one straight tween to
 * the path's final cell instead of a cell-by-cell walk, so occupied cells along the way don't
 * block it.
 */
using System;
using System.Linq;
using DG.Tweening;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitMovementTypes
{
	[CreateAssetMenu(menuName = "Heroes/Units/FlyingMovement")]
	public class FlyingMovement : BasicMovement
	{
		public override bool IsCellTraversable(ICombatStateMachine battleGrid, IUnit myself, Cell cell) => true;

		public override Sequence Move(IUnit myself, System.Collections.Generic.List<Cell> path, bool triggerFinis = true)
		{
			if (!path.Any())
				throw new Exception("Want to move on Empty path " + myself.Name);

			myself.IsMoving = true;
			path.Reverse();
			var upAndMove = DOTween.Sequence();
			// After the reversal, path[0] and the last element are the two ends. When the last
			// element's row y is higher, the moved event fires before the flight begins.
			var startCell = path[0];
			var destCell = path[path.Count - 1];
			// check if second is upper
			if (startCell.OffsetCoord.y < destCell.OffsetCoord.y && triggerFinis)
			{
				myself.OnUnitMoved(startCell, destCell, path, myself.IsMoving);
			}

			Vector3 pos = path.Last().transform.position;
			var len = Vector3.Distance(myself.Instance.transform.position, pos);
			pos = myself.Instance.transform.parent.InverseTransformPoint(pos);

			// Duration grows with distance: MovementSpeed 0.2 over 10 units gives 2, and the tween
			// lasts 0.5 longer, so 2.5.
			var timeToMove = MovementSpeed * len;
			// move in space
			var waitInPosition = DOTween.Sequence();
			waitInPosition.AppendCallback(() => myself.Animator.SetMoving(true, 1));
			waitInPosition.AppendInterval(timeToMove);
			waitInPosition.AppendCallback(() => myself.Animator.SetMoving(false, 1));

			upAndMove.Append(myself.Instance.transform.DOLocalMove(pos, .5f + timeToMove)
				.SetEase(MovmentAnimationCurve));
			upAndMove.AppendCallback(() => myself.Animator.SetMoving(false, 1));
			upAndMove.AppendCallback(() => FinishedMove(myself, path, triggerFinis));

			return upAndMove;
		}
	}
}
