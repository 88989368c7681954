/*
 * Goal condition counting the entries in the tracked SpellsUsed list, not the total number of
 * casts.
 */
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/DifferentSpellCastGoalCondition", fileName = nameof(DifferentSpellCastGoalCondition))]
    public class DifferentSpellCastGoalCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            // Example: entries for spell A cast 3 times and spell B cast twice give 2 here, while
            // SpellCastCondition gives 5.
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.SpellsUsed.Count;
        }
    }
}
