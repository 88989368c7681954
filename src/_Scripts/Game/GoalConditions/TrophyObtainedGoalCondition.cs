/*
 * Goal condition whose value is the current Score of the GameContext player, read directly rather
 * than from the stats tracker.
 */
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/TrophyObtainedGoalCondition", fileName = nameof(TrophyObtainedGoalCondition))]
    public class TrophyObtainedGoalCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.player.Score;
        }
    }
}
