/*
 * Asset base whose GetGoalConditionValue supplies the counter that goals measure progress against.
 */
using UnityEngine;

namespace Nordedor.Framework.Goals
{
    public abstract class GoalCondition : ScriptableObject
    {
        public abstract int GetGoalConditionValue();
    }
}
