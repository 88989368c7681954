/*
 * Goal condition type with no asset menu entry; its value is always 0.
 */
using Nordedor.Framework.Goals;

namespace _Scripts.Game.GoalConditions
{
    public class LevelsCompletedGoalCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            return 0;
        }
    }
}
