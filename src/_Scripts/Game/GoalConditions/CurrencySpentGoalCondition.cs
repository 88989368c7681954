/*
 * Goal condition reporting how much of one configured currency has been spent, looked up in the
 * tracked per-currency spending list.
 */
using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    [CreateAssetMenu( menuName = "Heroes/Goals/Conditions/CurrencySpentGoalCondition", fileName = nameof(CurrencySpentGoalCondition))]
    public class CurrencySpentGoalCondition : GoalCondition
    {
        /// <summary>
        /// Must be assigned in the asset; its caption is the key matched against each entry's
        /// Currency string.
        /// </summary>
        public GameCurrency Currency;
        public override int GetGoalConditionValue()
        { 
            // The first entry with that caption wins; with no matching entry the result is 0.
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.CurrencySpent
                .FirstOrDefault(x => x.Currency == Currency.GetCaption())?.ValueSpent ?? 0;
        }
    }
}
