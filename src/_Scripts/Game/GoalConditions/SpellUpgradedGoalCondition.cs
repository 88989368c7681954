/*
 * Goal condition whose value is the tracked number of spell upgrades alone;
 * CardUpgradedGoalCondition adds unit upgrades to this same counter.
 */
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/SpellUpgradedGoalCondition", fileName = nameof(SpellUpgradedGoalCondition))]
    public class SpellUpgradedGoalCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.SpellsUpgraded;
        }
    }
}
