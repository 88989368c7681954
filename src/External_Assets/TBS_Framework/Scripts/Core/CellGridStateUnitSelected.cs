/*
 * Runs one selected unit's turn for a human player. Clicks arrive through the CellGridState
 * overrides and are ignored while an action runs (_acting) or once Done; otherwise they retarget,
 * move or attack. A move finishes through the unit's UnitMoved event, where OnUnitMoved fires any
 * attack that MoveTo queued, and an attack finishes in a coroutine on the grid root that waits for
 * the animations. Both paths end in AfterAction, which re-marks the grid through Refresh or
 * finishes the unit, and it does nothing once OnStateExit has set _exited.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards.Spells;
using External_Assets.TBS_Framework.Scripts.Core.GridStates;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A human player's unit is selected. The cells it can reach and the enemies it can attack are
    /// marked. A click on a reachable cell moves the unit there. The first click on an enemy in
    /// range targets it (preview) and marks the cells it can be attacked from; a second click on
    /// it attacks, moving first to the nearest attack position when the attack needs one; a click
    /// on a marked attack position moves there and attacks. When the unit can neither move nor
    /// attack after an action its turn ends.
    /// </summary>
    public class CellGridStateUnitSelected : CellGridState
    {
        private readonly IUnit _unit;
        /// <summary>
        /// Cells the unit can move to now, rebuilt by each Refresh; empty when the unit cannot
        /// move.
        /// </summary>
        private HashSet<Cell> _pathsInRange = new HashSet<Cell>();
        /// <summary>
        /// Enemies marked as attackable by the last Refresh; UnMarkEnemies clears exactly these,
        /// and AfterAction ends the turn when this is empty and the unit cannot move.
        /// </summary>
        private List<IUnit> _unitsInRange = new List<IUnit>();
        /// <summary>
        /// Cells from which the current target can be attacked; filled only by SetTarget when the
        /// attack needs positioning, emptied by ClearTarget.
        /// </summary>
        private List<Cell> _attackPositions = new List<Cell>();
        private IUnit _target;
        /// <summary>
        /// Enemy to attack once the current move ends; set by MoveTo and taken by OnUnitMoved.
        /// </summary>
        private IUnit _pendingAttack;
        /// <summary>
        /// True from the start of a move or attack until it completes; while set, every click
        /// handler returns at once.
        /// </summary>
        private bool _acting;
        /// <summary>
        /// Lets OnUnitMoved handle only a move started by MoveTo, and only that move's final event.
        /// </summary>
        private bool _waitingForMove;
        /// <summary>
        /// Makes Done true after exit, so a still-running attack coroutine leaves the marks alone.
        /// </summary>
        private bool _exited;

        public CellGridStateUnitSelected(ICombatStateMachine combatStateMachine, IUnit unit) : base(combatStateMachine)
        {
            _unit = unit;
        }

        /// <summary>
        /// Every handler and AfterAction stop on this: the state was left, or the unit is missing,
        /// dead or finished.
        /// </summary>
        private bool Done => _exited || _unit == null || !_unit.Alive || _unit.State is UnitStateMarkedAsFinished;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Done)
            {
                return;
            }
            // Removed again in OnStateExit; the end of a move reaches this state only through this
            // event.
            _unit.UnitMoved += OnUnitMoved;
            // As the AI does on each play; the defence hooks guard against running twice a turn.
            _unit.OnUnitTurnToPlay();
            _unit.OnUnitSelected();
            Refresh();
        }

        public override void OnStateExit()
        {
            base.OnStateExit();
            _exited = true;
            if (_unit != null)
            {
                _unit.UnitMoved -= OnUnitMoved;
            }
            ClearTarget();
            UnMarkEnemies();
            UnMarkCells();
            if (_unit != null && _unit.Alive && !(_unit.State is UnitStateMarkedAsFinished))
            {
                _unit.OnUnitDeselected();
            }
        }

        public override void OnCellClicked(Cell cell)
        {
            if (Done || _acting || cell == null)
            {
                return;
            }
            // Checked before the reachable cells because a cell can be in both sets; the target is
            // copied first since ClearTarget sets it to null.
            if (_target != null && _attackPositions.Contains(cell))
            {
                var target = _target;
                ClearTarget();
                MoveTo(cell, target);
                return;
            }
            if (_pathsInRange.Contains(cell))
            {
                ClearTarget();
                MoveTo(cell, null);
                return;
            }
            // A click on any other cell only drops the preview and restores the plain marks.
            if (_target != null)
            {
                ClearTarget();
                Refresh();
            }
        }

        public override void OnUnitClicked(IUnit unit)
        {
            if (Done || _acting || unit == null || unit == _unit)
            {
                return;
            }
            // Friendly units and enemies out of range only cancel a preview.
            if (unit.PlayerNumber == _unit.PlayerNumber || !_unitsInRange.Contains(unit))
            {
                if (_target != null)
                {
                    ClearTarget();
                    Refresh();
                }
                return;
            }
            if (_target != unit)
            {
                SetTarget(unit);
                return;
            }
            // Second click on the targeted enemy: attack.
            ClearTarget();
            // Attack from where the unit stands when possible; otherwise walk to the cheapest
            // attack position, or just re-mark when there is none.
            if (_unit.CanAttackTarget(unit))
            {
                Attack(unit);
                return;
            }
            Cell position = NearestAttackPosition(unit);
            if (position != null)
            {
                MoveTo(position, unit);
            }
            else
            {
                Refresh();
            }
        }

        public override void OnHUDClicked()
        {
            if (Done || _acting || _target == null)
            {
                return;
            }
            ClearTarget();
            Refresh();
        }

        public override void OnSpellClicked(DynamicHeroSpell spell, IHeroesPlayer player)
        {
            if (Done || _acting || player == null || player.SpellCastThisTurn)
            {
                return;
            }
            // The spell state replaces this one, so OnStateExit runs and clears the target and
            // marks.
            CombatStateMachine.TransitionState(new CellGridSpellSelected(CombatStateMachine, spell, player));
        }

        /// <summary>
        /// Marks the reachable cells and the enemies in range again.
        /// </summary>
        private void Refresh()
        {
            UnMarkCells();
            List<Cell> cells = CombatStateMachine.Cells;
            _pathsInRange = _unit.CanMove ? _unit.GetAvailableDestinations(cells) : new HashSet<Cell>();
            foreach (Cell cell in _pathsInRange)
            {
                cell.MarkAsReachable();
            }

            List<Cell> reachable = _pathsInRange.ToList();
            _unitsInRange = new List<IUnit>();
            foreach (IUnit enemy in Enemies())
            {
                // An enemy is in range when it can be hit from here or, for an attack that needs
                // positioning while the unit can still attack, from one of the reachable cells.
                bool inRange = _unit.CanAttackTarget(enemy)
                               || (_unit.AttackNeedsPositioning && _unit.CanAttack && _unit.IsUnitReachableForAttack(enemy, _unit.FrontCell, reachable));
                if (inRange)
                {
                    _unitsInRange.Add(enemy);
                    enemy.MarkAsReachableEnemy();
                }
                else
                {
                    enemy.UnMark();
                }
            }
        }

        private IEnumerable<IUnit> Enemies()
        {
            return CombatStateMachine.Units.Where(u => u != null && u.Alive && u.PlayerNumber != _unit.PlayerNumber).ToList();
        }

        private void UnMarkEnemies()
        {
            if (_unit == null || CombatStateMachine.Units == null)
            {
                return;
            }
            foreach (IUnit enemy in _unitsInRange)
            {
                if (enemy != null && enemy.Alive)
                {
                    enemy.UnMark();
                }
            }
            // Emptied so the same enemies are not unmarked again by a later call.
            _unitsInRange = new List<IUnit>();
        }

        private void SetTarget(IUnit enemy)
        {
            // Clearing and refreshing first restores the base marks, so a previous target's attack
            // positions are overwritten before the new ones are drawn.
            ClearTarget();
            Refresh();
            _target = enemy;
            _unit.Attack.Target(CombatStateMachine, _unit, enemy);
            // No attack positions are marked when the enemy can be hit from here or the attack
            // never needs a move.
            if (_unit.CanAttackTarget(enemy) || !_unit.AttackNeedsPositioning)
            {
                return;
            }
            _attackPositions = _unit.GetAttackPositions(enemy, _pathsInRange.ToList());
            foreach (Cell cell in _attackPositions)
            {
                // Squashed hexagons draw an attack-position mark that takes the enemy's front
                // cell; other cells use the destination mark.
                var hexagon = cell as SquashedHexagon;
                if (hexagon != null)
                {
                    hexagon.MarkAsAttackingPosition(enemy.FrontCell);
                }
                else
                {
                    cell.MarkAsDestination();
                }
            }
        }

        private void ClearTarget()
        {
            if (_target != null)
            {
                _target.OnUnitUntargetted();
            }
            _target = null;
            _attackPositions = new List<Cell>();
        }

        /// <summary>
        /// The attack position with the cheapest path; ties go to the cell closest to the unit.
        /// </summary>
        private Cell NearestAttackPosition(IUnit enemy)
        {
            if (!_unit.AttackNeedsPositioning)
            {
                return null;
            }
            // For example, positions with path costs 2 and 3 give the cost-2 one; two of cost 2 at
            // distances 1 and 2 from FrontCell give the distance-1 one. FirstOrDefault yields null
            // when there is no position.
            return _unit.GetAttackPositions(enemy, _pathsInRange.ToList())
                .OrderBy(c => _unit.FindPath(c).Sum(x => x.MovementCost))
                .ThenBy(c => c.GetDistance(_unit.FrontCell))
                .FirstOrDefault();
        }

        private void MoveTo(Cell destination, IUnit attackAfter)
        {
            List<Cell> path = _unit.FindPath(destination);
            // With no path nothing moves; the marks are restored and no action starts.
            if (!path.Any())
            {
                Refresh();
                return;
            }
            // The flags are set before Move so that a UnitMoved event raised during Move is
            // already handled.
            _acting = true;
            _pendingAttack = attackAfter;
            _waitingForMove = true;
            UnMarkEnemies();
            UnMarkCells();
            _unit.Move(destination, path);
            // A refused move (too expensive, blocked) raises no event.
            if (_waitingForMove && !_unit.IsMoving)
            {
                // Undoing the flags lets clicks work again on the unmoved unit.
                _waitingForMove = false;
                _pendingAttack = null;
                _acting = false;
                Refresh();
            }
        }

        private void OnUnitMoved(object sender, MovementEventArgs e)
        {
            // Steps of a move still in progress and moves not started by MoveTo are ignored.
            if (!_waitingForMove || e.StillMoving)
            {
                return;
            }
            _waitingForMove = false;
            var target = _pendingAttack;
            _pendingAttack = null;
            // The pending attack is already cleared, so a state left during the move never
            // attacks.
            if (Done)
            {
                return;
            }
            // The attack runs only if the target is still alive and now in range; otherwise the
            // move counts as the whole action.
            if (target != null && target.Alive && _unit.CanAttackTarget(target))
            {
                Attack(target);
                return;
            }
            _acting = false;
            AfterAction();
        }

        private void Attack(IUnit target)
        {
            _acting = true;
            UnMarkEnemies();
            UnMarkCells();
            // Sum of the attacker's attack animation and, when the target has DefensePoints above
            // zero, the target's; e.g. 0.8 s and 0.6 s wait 1.4 s, while a target with no
            // DefensePoints adds nothing.
            float waitTime = _unit.Animator.GetAttackLenght() + (target.DefensePoints > 0 ? target.Animator.GetAttackLenght() : 0f);
            _unit.DealDamage(target);
            // Started on the grid root because this state is not a MonoBehaviour and cannot run a
            // coroutine itself.
            CombatStateMachine.GridRoot.StartCoroutine(AfterAttack(waitTime));
        }

        private IEnumerator AfterAttack(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            _acting = false;
            // With no action left, the attack ends the unit's turn itself once it is over, a ranged one's
            // projectile included (BasicAttack.AttackComplete).
            if (_unit.CanAttack)
            {
                AfterAction();
            }
        }

        /// <summary>
        /// Marks what is left to do, or ends the unit's turn when nothing is.
        /// </summary>
        private void AfterAction()
        {
            if (Done)
            {
                return;
            }
            Refresh();
            // The turn ends only when neither a move nor an attack is left; the marks are cleared
            // before the unit finishes.
            if (!_unit.CanMove && _unitsInRange.Count == 0)
            {
                UnMarkCells();
                _unit.OnUnitFinished();
            }
        }
    }
}
