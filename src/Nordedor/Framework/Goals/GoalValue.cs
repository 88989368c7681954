/*
 * Pairs a goal asset with its progress record, and GoalChangeArgs holds a before-and-after pair.
 */
namespace Nordedor.Framework.Goals
{
    public class GoalChangeArgs<T> where T : Goal
    {
        public GoalValue<T> From;
        public GoalValue<T> To;
    }

    public class GoalValue<T> where T : Goal
    {
        public T Goal;
        public GoalDynamicValue Value;
        /// <summary>
        /// Generic over T0, so callers get type inference from the goal argument.
        /// </summary>
        public static GoalValue<T0> Create<T0>(T0 goal, GoalDynamicValue val) where T0 : Goal
        {
            return new GoalValue<T0> { Goal = goal, Value = val };
        }
    }
}
