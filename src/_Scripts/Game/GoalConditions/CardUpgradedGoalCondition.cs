/*
 * Goal condition that counts all card upgrades: the tracked spell upgrades plus the tracked unit
 * upgrades, read from the GameContext stats on each call.
 */
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/CardUpgradedGoalCondition", fileName = nameof(CardUpgradedGoalCondition))]
    public class CardUpgradedGoalCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            // Example: 3 spell upgrades and 2 unit upgrades give 5.
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.SpellsUpgraded +
                   SingletonMono<GameContext>.Instance.StatsTracker.Stats.UnitsUpgraded;
        }
    }
}
