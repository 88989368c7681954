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
        /// Times this spell was cast, summed over the entries whose card id matches it.
        /// </summary>
        public override int GetGoalConditionValue()
        {
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.SpellsUsed
                .Where(x => x.CardId == Spell.Card.Id).Sum(x => x.Count);
        }
    }
}
