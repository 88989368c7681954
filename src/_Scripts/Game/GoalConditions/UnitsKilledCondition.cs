/*
 * Goal condition whose value is the stats tracker's UnitsKilled counter; BattleProgressState also
 * has a UnitsKilled field, but this condition does not read it.
 */
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/UnitsKilledCondition", fileName = nameof(UnitsKilledCondition))]
    public class UnitsKilledCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.UnitsKilled;
        }
    }
}
