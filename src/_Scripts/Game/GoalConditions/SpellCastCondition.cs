/*
 * Goal condition reporting total spell casts: the Count of every SpellsUsed entry summed, so
 * repeated casts of one spell all add up.
 */
using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/SpellCastCondition", fileName = nameof(SpellCastCondition))]
    public class SpellCastCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            // An empty list sums to 0.
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.SpellsUsed.Sum(x => x.Count);
        }
    }
}
