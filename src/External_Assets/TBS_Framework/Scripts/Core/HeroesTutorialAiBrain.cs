/*
 * AI player for the first battle. While BattlesFought is 0 it runs a scripted routine for the
 * current unit; otherwise it defers to the simple AI. The routine puts the unit in its normal
 * state and collects cells from which it could attack an enemy, preferring cells within movement
 * range. It then walks part of the shortest path and attacks the first enemy in reach, or marks
 * the unit finished. It yields a frame per candidate cell, so path searches are spread across
 * frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core.GridStates;
using External_Assets.TBS_Framework.Scripts.Core.UnitStates;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Core.Logging;
using _Scripts.Boothstrap;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public class HeroesTutorialAiBrain : HeroesSimpleAiPlayer
    {
        public override void Play(ICombatStateMachine combatStateMachine)
        {
            combatStateMachine.TransitionState(new CellGridStateAiTurn(combatStateMachine));
            CombatStateMachine = combatStateMachine;
            if (SingletonMono<GameContext>.Instance.BattleProgress.Progress.BattlesFought == 0)
            {
                PlayRoutine = CombatStateMachine.GridRoot.StartCoroutine(PlayMove());
            }
            else
            {
                base.Play(combatStateMachine);
            }
        }
        
        private IEnumerator PlayMove()
        {
            yield return new WaitForSeconds(0.35f);
            
            // The cast requires the state machine to be a GridCombatStateMachine.
            IUnit unit = ((GridCombatStateMachine)CombatStateMachine).CurrentPlayingUnit; 
            unit.OnUnitTurnToPlay();
            
            Log.Debug("AI Unit playing "+unit.Name);
            unit.TransitionState(new UnitStateNormal(unit));
            // Division to friends and enemies
            List<IUnit> friends = CombatStateMachine.Units.Where(u => u.PlayerNumber.Equals(PlayerNumber)).ToList();
            List<IUnit> enemyUnits = CombatStateMachine.Units.Except(friends).ToList();
            
            // Finding all cells that have currently selected unit able to attack at least one enemy
            List<Cell> availableCells = new List<Cell>();
            foreach (IUnit enemyUnit in enemyUnits)
            {
                // A cell is added once for each enemy it can attack, so the list can hold
                // duplicates.
                availableCells.AddRange(CombatStateMachine.Cells.FindAll(c => unit.IsCellMovableTo(c) && unit.CanAttackTargetFrom(enemyUnit, c)));
            }

            // Cells farther than MovementPoints from FrontCell, by GetDistance, count as out of
            // reach this turn.
            List<Cell> nonReachableCells = availableCells.FindAll(c => c.GetDistance(unit.FrontCell) > unit.MovementPoints);
            availableCells = availableCells.Except(nonReachableCells).ToList();
            // When no attack cell is in reach, one out-of-reach cell is picked at random so the
            // unit still heads toward an enemy.
            if (availableCells.Count == 0 && nonReachableCells.Count != 0)
            {
                availableCells.Add(nonReachableCells.ElementAt(_rnd.Next(0, nonReachableCells.Count)));
            }
            // Ordering by random keys shuffles the cells, so paths of equal cost win at random.
            availableCells = availableCells.OrderBy(h=>_rnd.Next()).ToList();

            // Finding the shortest path that leads to cell that can attack enemy
            List<Cell> shortestPath = null;
            foreach (Cell cell in availableCells)
            {
                List<Cell> path = unit.FindPath(cell);
                // Keeps the path with the lowest total MovementCost above zero; a zero-cost path
                // never wins. Since && binds tighter than ||, the first clause reads: no path yet,
                // and this one costs more than zero.
                if (shortestPath == null && path.Sum(h=>h.MovementCost) > 0 || 
                    (shortestPath != null && path.Sum(h=>h.MovementCost) < shortestPath.Sum(h=>h.MovementCost)
                    &&(path.Sum(h=>h.MovementCost) > 0)))
                {
                    shortestPath = path;
                }
                yield return 0;
            }

            // Moving the cell across shortest path untill it can attack enemy
            if (shortestPath != null)
            {
                // Candidates are the path cells reachable this turn, taken farthest from FrontCell
                // first, so the unit moves as far along the path as allowed.
                foreach (Cell cell in shortestPath.Intersect(unit.GetAvailableDestinations(CombatStateMachine.Cells)).OrderByDescending(h=>h.GetDistance(unit.FrontCell)))
                {
                    List<Cell> pathToCell = unit.FindPath(cell);
                    int cost = pathToCell.Sum(h => h.MovementCost);
                    // Only a move costing 1 or 2 is taken. A cell whose path costs 3 is skipped in
                    // favour of the next nearer one.
                    if (cost > 0 && cost <= 2)
                    {
                        Log.Debug($"AI Unit potential target found {cell}");
                        
                        unit.Move(cell, pathToCell);
                        
                        // Waits for the move animation to end before checking attacks from the new
                        // front cell.
                        while (unit.IsMoving)
                        {
                            yield return 0;
                        }

                        break;
                    }
                    yield return 0;
                }
            }

            // Trigger melee attack
            foreach (IUnit enemyUnit in enemyUnits)
            {
                Cell target = enemyUnit.FrontCell;
                // Attacks only from the unit's current front cell, whether it moved or not.
                if (unit.CanAttackTargetFrom(enemyUnit, unit.FrontCell))
                {
                    Log.Debug("AI Unit attack target found after move "+unit.Name);
                    yield return new WaitForSeconds(0.2f);
                    unit.DealDamage(enemyUnit);
                    
                    yield return new WaitForSeconds(0.5f);
                    // After an attack the routine ends without reaching OnUnitFinished below.
                    yield break;
                }
            }
            // Reached only when no enemy can be attacked from the final position.
            unit.OnUnitFinished();
        }
        
    }
}
