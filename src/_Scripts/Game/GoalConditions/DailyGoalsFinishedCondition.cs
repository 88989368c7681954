/*
 * Goal condition counting how many active daily goals are finished, using a daily goal manager
 * resolved once from the GameContext container and cached in a field.
 */
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.Game.Goals;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/DailyGoalsFinishedCondition", fileName = nameof(DailyGoalsFinishedCondition))]
    public class DailyGoalsFinishedCondition : GoalCondition
    {
        private HeroesDailyGoalManager goalsManager;

        /// <summary>
        /// Resolves lazily, so the container is only queried when the value is first needed; later
        /// calls reuse the cached manager.
        /// </summary>
        private HeroesDailyGoalManager GetManager()
        {
            if (goalsManager == null)
            {
                goalsManager = SingletonMono<GameContext>.Instance.Container.Resolve<HeroesDailyGoalManager>();
            }

            return goalsManager;
        }
        
        public override int GetGoalConditionValue()
        {
            
            // Each ActiveGoals entry is a key/value pair; only entries whose goal reports
            // IsFinished are counted.
            return GetManager().ActiveGoals.Count(x => x.Value.IsFinished);
        }
    }
}
