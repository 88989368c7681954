/*
 * Two turn drivers for combat. The human one hands control to the unit-selected state for the
 * current unit. The AI one starts a coroutine on the grid root that disables clicks and wakes the
 * current unit, then attacks a random enemy already in reach. Failing that, it gathers cells from
 * which an enemy could be attacked and tries to walk to one within its movement points, or else
 * walks part of the cheapest path, and then attacks the first enemy in reach. A UnitDestroyed
 * subscription stops the coroutine if the unit dies mid-turn.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Players;
using _Scripts.Units;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Extensions;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public class HeroesHumanPlayer : HeroesBasePlayer
    {
        public override void Play(ICombatStateMachine combatStateMachine)
        {
            // Skips the waiting state and goes straight to selecting whichever unit the state
            // machine says is playing now.
            combatStateMachine.TransitionState(new CellGridStateUnitSelected(combatStateMachine, combatStateMachine.CurrentPlayingUnit));
        }
    }

    public class HeroesSimpleAiPlayer : HeroesBasePlayer
    {
        protected ICombatStateMachine CombatStateMachine;

        protected System.Random _rnd;
        protected Coroutine PlayRoutine;

        /// <summary>
        /// One Random per AI player, shared by target choice, fallback choice and the shuffle
        /// below.
        /// </summary>
        public HeroesSimpleAiPlayer()
        {
            _rnd = new System.Random();
        }

        public override void Play(ICombatStateMachine combatStateMachine)
        {
            combatStateMachine.TransitionState(new CellGridStateAiTurn(combatStateMachine));
            // Stored before the coroutine starts because Play() and UnitDestroyed both read it.
            CombatStateMachine = combatStateMachine;
            // The handle is kept so UnitDestroyed can stop this exact routine.
            PlayRoutine = CombatStateMachine.GridRoot.StartCoroutine(Play());
        }

        protected virtual IEnumerator Play()
        {
            // Input stays blocked for the AI turn; UnitDestroyed sets it back to true.
            CombatStateMachine.SetClickable(false);
            Log.Debug($"AI Brain playing {GetType()}");
            yield return new WaitForSeconds(0.35f);
            // Needs the concrete GridCombatStateMachine; any other implementation makes this cast
            // throw.
            var unit = ((GridCombatStateMachine)CombatStateMachine).CurrentPlayingUnit;
            // Subscribed so a death mid-turn cancels the routine; OnFinishPalying removes the
            // handler again.
            unit.UnitDestroyed += UnitDestroyed;
            unit.OnUnitTurnToPlay();
            Log.Debug($"AI Unit playing {unit.Name}");
            unit.TransitionState(new UnitStateNormal(unit));

            var myPlayerUnits = CombatStateMachine.Units.Where(u => u.PlayerNumber.Equals(PlayerNumber)).ToList();

            // Every unit not owned by this player counts as an enemy.
            var enemyUnits = CombatStateMachine.Units.Except(myPlayerUnits).ToList();

            var attackTargets = new List<IUnit>();
            foreach (var enemyUnit in enemyUnits)
            {
                if (unit.CanAttackTarget(enemyUnit))
                {
                    attackTargets.Add(enemyUnit);
                    Log.Debug($"AI Unit find target {enemyUnit.Name}");
                }
            }

            if (attackTargets.Count != 0)
            {
                // The upper bound is exclusive, so any index from 0 to Count - 1 can be picked.
                var rnd = _rnd.Next(0, attackTargets.Count);
                Log.Debug($"AI Unit attaking {attackTargets[rnd].Name}");
                yield return new WaitForSeconds(0.2f);
                var target = attackTargets[rnd];
                yield return Attack(unit, target);
                yield break;
            }
            else
            {
                Log.Debug("AI Unit no target found");
                var attackDestinations = new List<Cell>();
                foreach (var enemyUnit in enemyUnits)
                {
                    attackDestinations.AddRange(CombatStateMachine.Cells.FindAll(c => unit.IsCellMovableTo(c) && unit.CanAttackTargetFrom(enemyUnit, c)));
                }

                // A cell counts as out of range when its distance from FrontCell exceeds
                // MovementPoints, e.g. distance 5 with 3 points.
                var outOfRangeDestinations = attackDestinations.FindAll(c => (c.GetDistance(unit.FrontCell) > unit.MovementPoints));
                attackDestinations = attackDestinations.Except(outOfRangeDestinations).ToList();
                // When no attack cell is close enough, one far cell is kept so the unit still
                // heads toward an enemy.
                if (attackDestinations.Count == 0 && outOfRangeDestinations.Count != 0)
                {
                    attackDestinations.Add(outOfRangeDestinations.ElementAt(_rnd.Next(0, outOfRangeDestinations.Count - 1)));
                }

                // Ordering by fresh random keys shuffles the candidates, so ties are broken
                // differently each turn.
                attackDestinations = attackDestinations.OrderBy(h => _rnd.Next()).ToList();
                List<Cell> shortDesination = null;
                foreach (var cell in attackDestinations)
                {
                    var path = unit.FindPath(cell);
                    // Tracks the cheapest path with a positive cost seen so far, e.g. costs 4, 2,
                    // 0 leave the cost-2 path; it drives the partial move below.
                    if (shortDesination == null && path.Sum(h => h.MovementCost) > 0 || shortDesination != null && (path.Sum(h => h.MovementCost) < shortDesination.Sum(h => h.MovementCost) && path.Sum(h => h.MovementCost) > 0))
                        shortDesination = path;
                    var moveCost = path.Sum(h => h.MovementCost);
                    // Paths with no cost, or costing more than the unit's points, are skipped,
                    // waiting one frame per skip.
                    if (moveCost <= 0 || moveCost > unit.MovementPoints)
                    {
                        yield return 0;
                        continue;
                    }
                    Log.Debug($"AI Unit potential cell {cell} near target found ");
                    unit.Move(cell, path);
                    while (unit.IsMoving)
                    {
                        yield return 0;
                    }

                    // Cleared after a full move so the partial-move step below does not run.
                    shortDesination = null;
                    break;
                }

                if (shortDesination != null)
                {
                    // Only path cells the unit can reach this turn are kept, farthest from
                    // FrontCell first, so the unit gets as close as possible.
                    var destinations = shortDesination.Intersect(unit.GetAvailableDestinations(CombatStateMachine.Cells)).OrderByDescending(c => c.GetDistance(unit.FrontCell));
                    foreach (var cell in destinations)
                    {
                        var path = unit.FindPath(cell);
                        var pathCost = path.Sum(x => x.MovementCost);
                        if (pathCost <= 0 || pathCost > unit.MovementPoints)
                        {
                            yield return 0;
                            continue;
                        }
                        Log.Debug($"AI Unit potential target found {cell}");
                        unit.Move(cell, path);
                        while (unit.IsMoving)
                        {
                            yield return 0;
                        }

                        break;
                    }
                }

                // Unlike the first pass, this attacks the first enemy in reach rather than a
                // random one.
                foreach (var enemyUnit in enemyUnits)
                {
                    if (!unit.CanAttackTarget(enemyUnit)) continue;
                    Log.Debug($"AI Unit attack target found after move {unit.Name}");
                    yield return new WaitForSeconds(0.2f);
                    var target = enemyUnit;
                    yield return Attack(unit, target);
                    yield break;
                }
            }

            // Reached only when no attack happened; both attack paths exit earlier through yield
            // break.
            OnFinishPalying(unit);
            unit.OnUnitFinished();
        }

        private IEnumerator Attack(IUnit unit, IUnit target)
        {
            unit.DealDamage(target);
            // Waits for the attacker's animation, plus the target's attack animation when its
            // DefensePoints is above zero, e.g. 0.8 + 0.6 = 1.4 seconds.
            yield return new WaitForSeconds(unit.Animator.GetAttackLenght() + (target.DefensePoints > 0 ? target.Animator.GetAttackLenght() : 0));
            OnFinishPalying(unit);
        }

        private void OnFinishPalying(IUnit unit)
        {
            unit.UnitDestroyed -= UnitDestroyed;
        }

        private void UnitDestroyed(object sender, UnitDiedEventArgs e)
        {
            var unit = sender as IUnit;
            CombatStateMachine.SetClickable(true);
            // Stopping the routine abandons the rest of the turn, including any pending move or
            // attack.
            CombatStateMachine.GridRoot.StopCoroutine(PlayRoutine);
            if (unit != null)
            {
                unit.UnitDestroyed -= UnitDestroyed;
                Log.Debug($"AI Unit {unit.Name} destroyed, canceling play and moving on");
            }
        }
    }
}
