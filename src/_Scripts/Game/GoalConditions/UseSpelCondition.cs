using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.Spells;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Goals;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/UseSpelCondition", fileName = nameof(UseSpelCondition))]
    public class UseSpelCondition : GoalCondition
    {
        public HeroSpell Spell;
        /// <summary>
        /// Number of entries whose card id matches this spell.
        /// </summary>
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.SpellsUsed
                .Count(x => x.CardId == Spell.Card.Id);
        }
    }
}
