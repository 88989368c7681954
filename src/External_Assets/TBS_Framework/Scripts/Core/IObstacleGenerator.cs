/*
 * Obstacle spawning: Init receives the combat grid, and SpawnObstacles takes cells, an arena and a
 * count, returning ObstaclePrefab instances.
 */
using System.Collections.Generic;
using _Scripts.Game.Progress;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IObstacleGenerator
    {
        void Init(ICombatStateMachine grid);
        List<ObstaclePrefab> SpawnObstacles(ICellHolder grid, ArenaObject arena, int numberOfObstacels);
    }
}
