/*
 * Goal condition whose value is the persistent battle win count, read live from the BattleProgress
 * held by the GameContext singleton on every call.
 */
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/BattlesWonGoalCondition", fileName = nameof(BattlesWonGoalCondition))]
    public class BattlesWonGoalCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.BattleProgress.Progress.BattlesWon;
        }
    }
}
