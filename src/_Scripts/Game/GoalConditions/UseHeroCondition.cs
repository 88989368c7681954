/*
 * Goal condition totaling how often one configured hero was used, summing Count over every
 * HerosUsed entry whose Hero text equals that hero's Unity object name.
 */
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.Heroes;
using _Scripts.Utils;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/UseHeroCondition", fileName = nameof(UseHeroCondition))]
    public class UseHeroCondition : GoalCondition
    {
        /// <summary>
        /// Must be assigned; a renamed hero asset no longer matches entries recorded under its old
        /// name.
        /// </summary>
        public Hero Hero;
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.HerosUsed.Where(x => x.Hero == Hero.name).Sum(x => x.Count);
        }
    }
}
