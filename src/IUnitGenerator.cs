/*
 * Unit factory: Init takes the combat grid, SpawnUnits and SpawnPlayerUnits create units on cells
 * (the latter per player setup), and DestroyUnit removes one.
 */
using System.Collections.Generic;
using _Scripts.Players;
using External_Assets.TBS_Framework.Scripts.Core;

public interface IUnitGenerator
{
    void Init(ICombatStateMachine grid);
    List<IUnit> SpawnUnits(List<Cell> cells);
    List<IUnit> SpawnPlayerUnits(List<Cell> cells, List<IPlayerSetup> players);
    void DestroyUnit(IUnit unit);
}
