/*
 * Attack that strikes from its current cell if the target is within AttackRange. Otherwise it
 * walks to the closest free cell next to the target, hits, and walks back to where it started. Its
 * reach is therefore AttackRange plus remaining MovementPoints, and at least one cell beside the
 * target must be movable to. Counters use the base range check and the base attack coroutine, so
 * they never move.
 */
using System.Collections;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/ReturningAttack")]
    public class ReturningAttack : BasicAttack
    {
        public override bool AttackNeedsPositioning => false;

        protected override bool IsInAttackRange(ICombatStateMachine battleGrid,
            IUnit myself, IUnit target, Cell fromCell)
        {
            // With AttackRange 1 and 3 movement points, targets up to distance 4 from fromCell
            // qualify, provided some neighbour of the target's occupied cells is movable to.
            return fromCell.GetDistance(target.FrontCell) <= myself.UnitStats.AttackRange + myself.MovementPoints &&
                   target.OccupiedCells.SelectMany(x => x.GetNeighbours(battleGrid.Cells))
                       .Distinct()
                       .Any(x => myself.Movement.IsCellMovableTo(battleGrid, myself, x));
        }

        public override IEnumerator CounterAttack(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
        {
            // Counters are measured from the current front cell, and the unit does not move for
            // them, so only AttackRange counts.
            if (base.IsInAttackRange(battleGrid, myself, target, myself.FrontCell))
            {

                // A counter spends one defense point. It is flagged IsCounter so a retaliating
                // defense on the target will not answer it.
                myself.MarkAsAttacking(target.Instance);
                var attackResult = GetAttackResult(battleGrid, myself, target, true);
                myself.DefensePoints -= 1;
                attackResult.IsCounter = true;
                yield return base.AttackCourutine(battleGrid, myself, target, attackResult);
            }
        }

        public override IEnumerator AttackCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
            AttackResult result)
        {
            // Counter results go unchanged to the base coroutine.
            if (!result.IsCounter)
            {
                yield return BeforeAttack(battleGrid, myself, target, result);
                myself.MovementPoints = 0;
                // origin is captured before any movement so the unit can return to it afterwards.
                var origin = myself.FrontCell;
                if (myself.FrontCell.GetDistance(target.FrontCell) <= myself.UnitStats.AttackRange)
                {
                    yield return AnimateAttack(myself, target, target.DefensePoints > 0);
                    yield return target.Defend(myself, result);
                }
                else
                {
                    // Chooses the movable neighbour of the target that is closest to origin. If
                    // there is none, the coroutine ends without striking or calling
                    // AttackComplete, and movement points have already been zeroed.
                    var targetCell = target.OccupiedCells.SelectMany(x => x.GetNeighbours(battleGrid.Cells)).Distinct()
                        .Where(x => myself.Movement.IsCellMovableTo(battleGrid, myself, x))
                        .OrderBy(x => origin.GetDistance(x)).FirstOrDefault();
                    if (targetCell == null)
                    {
                        yield break;
                    }
                    var path = myself.FindPath(targetCell);
                    yield return WaitForSequnce(myself.Movement.Move(myself, path, false));
                    yield return AnimateAttack(myself, target, target.DefensePoints > 0);
                    yield return target.Defend(myself, result);
                    // The front cell moves to the approach cell and origin is marked free before
                    // the return path is searched, so the path can end on origin. After the
                    // return, the front cell and origin's taken flag are restored.
                    myself.SetFrontCell(battleGrid.Cells, targetCell);
                    origin.IsTaken = false;
                    path = myself.FindPath(origin);
                    yield return WaitForSequnce(myself.Movement.Move(myself, path, false));
                    myself.IsMoving = false;
                    myself.SetFrontCell(battleGrid.Cells, origin);
                    origin.IsTaken = true;
                }

                yield return AttackComplete(battleGrid, myself, target, result);
            }
            else
            {
                yield return base.AttackCourutine(battleGrid, myself, target, result);
            }
        }
    }
}
