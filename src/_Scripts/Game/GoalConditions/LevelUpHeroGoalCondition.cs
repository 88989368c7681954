/*
 * Goal condition whose value is the tracked count of hero level-ups from the GameContext stats,
 * read fresh on every call.
 */
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    /// <summary>
    /// Unlike its sibling conditions, the menu entry and file name use the fixed text LevelUpHero.
    /// </summary>
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/LevelUpHero", fileName = "LevelUpHero")]
    public class LevelUpHeroGoalCondition : GoalCondition
    {
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.HeroLevelUps;
        }
    }
}
