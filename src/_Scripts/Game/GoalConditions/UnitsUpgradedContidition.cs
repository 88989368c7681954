/*
 * Goal condition whose value is the tracked unit upgrade count alone, read live from GameContext;
 * CardUpgradedGoalCondition sums this counter with spell upgrades.
 */
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/UnitsUpgradedContidition", fileName = nameof(UnitsUpgradedContidition))]
    public class UnitsUpgradedContidition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.UnitsUpgraded;
        }
    }
}
